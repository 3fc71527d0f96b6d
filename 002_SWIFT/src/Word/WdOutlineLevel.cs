namespace SWIFT.Word
{
    
    public enum WdOutlineLevel
    {
        /// <summary>
        /// Heading levels 1 to 9, and 10 for body text, as Word numbers them.
        /// </summary>
        wdOutlineLevel1 = 1,
        wdOutlineLevel2 = 2,
        wdOutlineLevel3 = 3,
        wdOutlineLevel4 = 4,
        wdOutlineLevel5 = 5,
        wdOutlineLevel6 = 6,
        wdOutlineLevel7 = 7,
        wdOutlineLevel8 = 8,
        wdOutlineLevel9 = 9,
        wdOutlineLevelBodyText = 10,
    }
    
}
