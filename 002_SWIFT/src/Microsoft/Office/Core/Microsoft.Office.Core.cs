/*
 * Declares embedded COM interop types for document properties. DocumentProperties is an enumerable
 * collection whose indexer and Add return DocumentProperty objects, each of which exposes Name and
 * Value and can Delete itself. MsoDocProperties gives integer type codes. No member has a managed
 * body, so the runtime forwards every call to the COM object, passing strings as BSTRs and objects
 * as VARIANTs.
 */
namespace Microsoft.Office.Core
{
    /// <summary>
    /// Members map to COM vtable slots in declaration order, so reordering, inserting or removing
    /// members would route calls to the wrong COM method.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("2DF8D04D-5BFA-101B-BDE5-00AA0044DE52")]
    [System.Runtime.InteropServices.TypeIdentifier()]
    public interface DocumentProperties : System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId 0 makes this the default member, and Index travels as a VARIANT, so the COM side
        /// decides which kinds of value it accepts.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0)]
        Microsoft.Office.Core.DocumentProperty this[[System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index]
        {
            // LCIDConversion(1) makes the runtime insert the current locale identifier as the
            // second unmanaged argument, right after Index, so callers never supply it.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.LCIDConversion(1)]
            get;
        }
        [System.Runtime.InteropServices.DispId(4)]
        int Count
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// LCIDConversion(5) appends the locale identifier after the five declared arguments, and
        /// Type, Value and LinkSource are Optional, so C# callers may omit them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.LCIDConversion(5)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Microsoft.Office.Core.DocumentProperty Add([System.Runtime.InteropServices.In(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.In()] bool LinkToContent, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.Optional(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Type, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.Optional(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Value, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.Optional(), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object LinkSource);
        /// <summary>
        /// The custom marshaler wraps the COM enumerator in a managed IEnumerator, and new hides
        /// IEnumerable.GetEnumerator, so foreach over a DocumentProperties reference goes through
        /// it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// DefaultMember names Value, which matches its DispId 0, so default-member access reads or
    /// writes the property's value.
    /// </summary>
    [System.Reflection.DefaultMember("Value")]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("2DF8D04E-5BFA-101B-BDE5-00AA0044DE52")]
    [System.Runtime.InteropServices.TypeIdentifier()]
    public interface DocumentProperty
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Delete();
        [System.Runtime.InteropServices.DispId(3)]
        string Name
        {
            // LCIDConversion(0) places the locale identifier first in the unmanaged getter and
            // setter signatures, ahead of any value argument.
            [System.Runtime.InteropServices.LCIDConversion(0)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.LCIDConversion(0)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        [System.Runtime.InteropServices.DispId(0)]
        object Value
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.InteropServices.LCIDConversion(0)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.LCIDConversion(0)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }

    /// <summary>
    /// The scope GUID and name let the runtime treat this embedded enum as equivalent to same-named
    /// copies in other assemblies. The values come from the explicit numbers rather than the
    /// listing order, so msoPropertyTypeString is 4.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoDocProperties")]
    public enum MsoDocProperties : int
    {
        
        msoPropertyTypeBoolean = 2,
        
        msoPropertyTypeDate = 3,
        
        msoPropertyTypeFloat = 5,
        
        msoPropertyTypeNumber = 1,
        
        msoPropertyTypeString = 4,
    }
}
