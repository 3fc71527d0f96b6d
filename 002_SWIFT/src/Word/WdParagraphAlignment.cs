namespace SWIFT.Word
{
    
    public enum WdParagraphAlignment
    {
        /// <summary>
        /// Values match Word's alignment constants; 6 is not used.
        /// </summary>
        wdAlignParagraphLeft = 0,
        wdAlignParagraphCenter = 1,
        wdAlignParagraphRight = 2,
        wdAlignParagraphJustify = 3,
        wdAlignParagraphDistribute = 4,
        wdAlignParagraphJustifyMed = 5,
        wdAlignParagraphJustifyHi = 7,
        wdAlignParagraphJustifyLow = 8,
    }
    
}
