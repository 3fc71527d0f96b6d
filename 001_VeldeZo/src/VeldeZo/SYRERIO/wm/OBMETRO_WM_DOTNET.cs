using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VeldeZo.SYRERIO.wm
{
    #region enums
    /// <summary>
    /// Fenmeno windows messages used in dotnet
    /// </summary>
    [ComVisible(false)]
    public enum OBMETRO_WM_DOTNET
    {
        /// <summary>
        /// WM_APP is the Windows base for private application messages, and every value below is an
        /// offset from it. For example, 0x8014 is WM_APP + 20, 0x8064 is WM_APP + 100 and 0x812C is
        /// WM_APP + 300.
        /// </summary>
        WM_APP =                                    0x8000,
        OBMETRO_WM_DOTNET_APP_OPEN_FILE_MAPPING =       0x8014,
        OBMETRO_WM_DOTNET_APP_MAP_VIEW_OF_FILE =        0x8015,
        OBMETRO_WM_DOTNET_APP_DISCONNECT =              0x8016,
        OBMETRO_WM_DOTNET_FRAME_CREATE_DOC =            0x8064,
        OBMETRO_WM_DOTNET_FRAME_IDENTIFY =              0x8065,
        OBMETRO_WM_DOTNET_FRAME_CREATE_DOC_EX =         0x8066,
        /// <summary>
        /// Reserves the range for document API calls
        /// </summary>
        OBMETRO_WM_DOTNET_DOC_CLOSE =                   0x812C,
        /// <summary>
        /// Document calls take numbers from 0x812C (WM_APP + 300) upward. New document messages
        /// must stay below OBMETRO_WM_DOTNET__END (0x83E8, WM_APP + 1000).
        /// </summary>
        OBMETRO_WM_DOTNET_DOC_GET_LINE =                0x812D,
        OBMETRO_WM_DOTNET_DOC_GET_TYPE =                0x812E,
        OBMETRO_WM_DOTNET_DOC_INSERT_IMPORTED_XML_STRING =     0x812F,
        OBMETRO_WM_DOTNET_DOC_SET_CONTRACTION_LEVEL =   0x8130,
        OBMETRO_WM_DOTNET_DOC_TRANSLATE =               0x8131,
        OBMETRO_WM_DOTNET_DOC_TRANSLATE_STRING =        0x8132,
        OBMETRO_WM_DOTNET_DOC_SET_PAGE_LAYOUT =         0x8133,
        OBMETRO_WM_DOTNET_DOC_GET_PAGE_LAYOUT =         0x8134,
        OBMETRO_WM_DOTNET_DOC_GET_CURSOR_LOC =          0x8135,
        OBMETRO_WM_DOTNET_DOC_PRINT =                   0x8136,

        /// <summary>
        /// Reserves this range for further document API calls
        /// </summary>
        OBMETRO_WM_DOTNET__END =                        0x83E8,
    }
    #endregion
}
