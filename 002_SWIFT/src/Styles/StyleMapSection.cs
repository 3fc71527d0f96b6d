namespace SWIFT.Styles
{
    
    public static class StyleMapSection
    {
        /// <summary>
        /// Sections of a style map as bits of StyleMap.DataDescription. The style mappings are the
        /// bit StyleMap.Modified sets when mappings change and are not yet saved.
        /// </summary>
        public const int STYLE_MAP_SECTION_NONE = 0;
        public const int STYLE_MAP_SECTION_STYLE_MAPPINGS = StyleMap.Modified;
    }
    
}
