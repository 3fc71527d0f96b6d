/*
 * Two-member movement enum, where zero, the default value, is wdMove.
 */
namespace SWIFT.Word
{
    
    public enum WdMovementType
    {
        wdMove = 0,
        wdExtend = 1,
    }
    
}
