/*
 * Style kind enum starting at 1, so zero matches no member.
 */
namespace SWIFT.Styles
{
    
    public enum StyleMapStyleType
    {
        STYLE_TYPE_UNKNOWN = 1,
        STYLE_TYPE_PARA,
        STYLE_TYPE_CHAR
    }
    
}
