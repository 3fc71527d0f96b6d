namespace SWIFT.Word
{
    
    public enum WdUnits
    {
        /// <summary>
        /// Values match Word's unit constants, for the moves and expansions that take a unit.
        /// </summary>
        wdCharacter = 1,
        wdWord = 2,
        wdSentence = 3,
        wdParagraph = 4,
        wdLine = 5,
        wdStory = 6,
        wdScreen = 7,
        wdSection = 8,
        wdColumn = 9,
        wdRow = 10,
        wdWindow = 11,
        wdCell = 12,
        wdCharacterFormatting = 13,
        wdParagraphFormatting = 14,
        wdTable = 15,
        wdItem = 16,
    }
    
}
