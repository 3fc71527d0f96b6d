namespace SWIFT.Word
{
    
    public enum WdUnits
    {
        /// <summary>
        /// Values match Word's unit constants, for the moves and expansions that take a unit.
        /// </summary>
        wdCharacter = 1,
        wdWord = 2,
        wdStory = 6,
    }
    
}
