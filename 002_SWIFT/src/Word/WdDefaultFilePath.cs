namespace SWIFT.Word
{
    
    public enum WdDefaultFilePath
    {
        /// <summary>
        /// Values match Word's folder constants for Options.DefaultFilePath.
        /// </summary>
        wdUserTemplatesPath = 2,
        wdStartupPath = 8,
    }
    
}
