/*
 * Describes a COM-imported command bar collection: the indexer passes any Index as a VARIANT and
 * returns a CommandBar interface, and GetImageMso passes a string id with a width and height and
 * returns a picture. Neither member has a managed body, so the runtime forwards each call to the
 * COM object.
 */
namespace Microsoft.Office.Core
{
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("000C0302-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifier()]
    public interface _CommandBars : Microsoft.Office.Core._IMsoDispObj, System.Collections.IEnumerable
    {
        [System.Runtime.InteropServices.DispId(0)]
        Microsoft.Office.Core.CommandBar this[[System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index]
        {
            [System.Runtime.InteropServices.DispId(0)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// With InternalCall and no body, the runtime makes this call through the COM vtable, while
        /// the DispId serves late-bound callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispId(1610809380)]
        stdole.IPictureDisp GetImageMso([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string idMso, [System.Runtime.InteropServices.In()] int Width, [System.Runtime.InteropServices.In()] int Height);
    }
}
