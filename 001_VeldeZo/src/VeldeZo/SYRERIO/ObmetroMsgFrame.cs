/*
 * Declares plain enums: codes for import methods, a document's type, which view a line is read
 * from, and the outcome of reading a line.
 */
using System.Windows.Forms;

namespace VeldeZo.SYRERIO
{
    #region enums

    /// <summary>
    /// OBMETRO_IMPORT_METHOD
    /// </summary>
    public enum OBMETRO_IMPORT_METHOD {
        /// <summary>
        /// UNSPECIFIED is -1, outside the 0 to 24 range used by the real methods.
        /// </summary>
        UNSPECIFIED = -1,
        WP = 0,
        WORD = 1,
        TXT_ANSI = 2,
        TXT_MACROMAN = 3,
        TXT_IBMPC = 4,
        BRU = 5,
        PIM_ANSI = 6,
        PIM_MACROMAN = 7,
        PIM_IBMPC = 8,
        BRF_LOCAL = 9,
        BRF = 10,
        SGML = 11 ,
        DAISY = 12,
        TEX = 13 ,
        OPENXML = 14 ,
        EXCEL2007 = 15 ,
        OPENDOCUMENT = 16 ,
        UNSUPPORTED = 17 ,
        WORDPORT = 18 ,
        LIME = 19 ,
        MIDI = 20 ,
        METHOD_EXISTING = 21 ,
        METHOD_TRANSLATED = 22 ,
        METHOD_NEW = 23 ,
        USERDEF = 24
    };

    /// <summary>
    /// OBMETRO_DOC_TYPE
    /// </summary>
    public enum OBMETRO_DOC_TYPE
    {
        /// <summary>
        /// UNKNOWN is -1, so BRAILLE takes 0 and PRINT takes 1 by implicit numbering.
        /// </summary>
        UNKNOWN = -1,
        BRAILLE,
        PRINT
    }

    public enum GETLINE_VIEW
    {
        CURRENT_VIEW = 0,
        FORMATTED_VIEW = 1,
        CODED_VIEW = 2
    }

    public enum GETLINE_RESULT
    {
        /// <summary>
        /// Zero means success; each nonzero result says whether the line or the page was out of
        /// range.
        /// </summary>
        LINE_OK = 0,
        LINE_OUTOF_RANGE = 1,
        PAGE_OUTOF_RANGE = 2
    }
    #endregion
}
