using System.Runtime.InteropServices;

namespace VeldeZo.SYRERIO
{
    #region enums

    /// <summary>
    /// OBMETRO_DOTNET_ERROR lists the error codes reported by the .NET layer.
    /// </summary>
    public enum OBMETRO_DOTNET_ERROR
    {
        /// <summary>
        /// no error at all
        /// </summary>
        OBMETRO_DOTNET_OK = 0,
        /// <summary>
        /// A parameter was not the expected format
        /// </summary>
        OBMETRO_DOTNET_ERROR_PARAM_FORMAT = 1,
        /// <summary>
        /// The message number provided was part of a reserved message series.
        /// </summary>
        OBMETRO_DOTNET_ERROR_MSG_RESERVED = 2,
        /// <summary>
        /// The message number provided was part of an obsolete message series.
        /// </summary>
        OBMETRO_DOTNET_ERROR_MSG_OBSOLETE = 3,
        /// <summary>
        /// A parameter was not the expected size
        /// </summary>
        OBMETRO_DOTNET_ERROR_PARAM_SIZE = 4,
        /// <summary>
        /// A parameter was not valid
        /// </summary>
        OBMETRO_DOTNET_ERROR_PARAM = 5,
        /// <summary>
        /// A parameter was sent but it is reserved
        /// </summary>
        OBMETRO_DOTNET_ERROR_PARAM_RESERVED = 6,
        /// <summary>
        /// An output parameter was not valid
        /// </summary>
        OBMETRO_DOTNET_ERROR_PARAM_OUTPUT = 7,
        /// <summary>
        /// The server is busy with another transaction.
        /// </summary>
        OBMETRO_DOTNET_ERROR_BUSY = 996,
        /// <summary>
        /// The server reports that an unknown error occurred.
        /// </summary>
        OBMETRO_DOTNET_ERROR_UNKNOWN = 997,
        /// <summary>
        /// The server reports that that it is out of memory.
        /// </summary>
        OBMETRO_DOTNET_ERROR_MEMORY = 998,
        /// <summary>
        /// The server reported an exception.
        /// </summary>
        OBMETRO_DOTNET_ERROR_EXCEPTION = 999
    }
    #endregion
    #region interfaces

    /// <summary>
    /// IObmetroInstallations model description
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IObmetroInstallations
    {
        /// <summary>
        /// Picks one installation from those found; the flag says whether autobuild installations
        /// may be chosen.
        /// </summary>
        ObmetroInstallation Best(bool bInclAutobuilds);

        /// <summary>
        /// Looks up the open document by its window handle. The long and int overloads let callers
        /// pass the handle at either width.
        /// </summary>
        ObmetroDocument FindDocument(long hWindow);

        /// <summary>
        /// The int overload takes the same window handle for callers that hold it as a 32-bit
        /// value; both overloads return a ObmetroDocument.
        /// </summary>
        ObmetroDocument FindDocument(int hWindow);

    };
    #endregion

}
