#define DEBUG
using System.Runtime.InteropServices;

namespace VeldeZo.SYRERIO.str {
	//---------- 
	//
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	[ComVisible(false)]
	public struct OBMETRO_STR_MARSH_512KB {
		/// <summary>
		/// The buffer counts characters, not bytes: 262144 UTF-16 characters take 524288 bytes,
		/// which is the 512 KB in the type name.
		/// </summary>
		public const int BuffSize = 262144;

		// size of upcoming array. Unmanaged recipient can validate count of characters.
		// 0x0
		[MarshalAs(UnmanagedType.I4)]
		public int length;
		// 0x4
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = BuffSize)]
		string strContent;

		// constructor
		public OBMETRO_STR_MARSH_512KB(string strContent
			) {
			// The host reads this count to check the content, and it must match the characters
			// placed in the fixed buffer.
			this.length =				strContent.Length; // Make the length value known to unmanaged.
			System.Diagnostics.Debug.Assert(this.length < OBMETRO_STR_MARSH_512KB.BuffSize);
			this.strContent =			strContent; // Content to be passed!
		} // ctor

	} // struct

} // str
