/*
 * Number type enum starting at 1, so zero matches no member.
 */
namespace SWIFT.Word
{
    public enum WdNumberType
    {
        wdNumberParagraph = 1,
        wdNumberListNum = 2,
        wdNumberAllNumbers = 3,
    }
}
