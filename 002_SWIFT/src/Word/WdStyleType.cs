/*
 * Style type enum with explicit values one through six, so zero, the default, matches no member.
 */
namespace SWIFT.Word
{
    
    public enum WdStyleType
    {
        wdStyleTypeParagraph = 1,
        wdStyleTypeCharacter = 2,
        wdStyleTypeTable = 3,
        wdStyleTypeList = 4,
        wdStyleTypeParagraphOnly = 5,
        wdStyleTypeLinked = 6,
    }
    
}
