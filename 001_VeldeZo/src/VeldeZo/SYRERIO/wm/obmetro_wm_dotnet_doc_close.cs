using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VeldeZo.SYRERIO.wm {
	//---------- 
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[ComVisible(false)]
	public struct OBMETRO_WM_DOTNET_DOC_CLOSE {

		// 0x4 bytes. 'Constant' values do not need to be marshaled. No value is given because that would break it!
		// https://msdn.microsoft.com/en-us/library/ms180676.aspx Section Marshalling Types.
		[MarshalAs(UnmanagedType.U4)]
		uint msg;
		// 0x4
		[MarshalAs(UnmanagedType.U4)]
		uint sizeMemBuff;

			// This variables passed from window wParam and lParam upon entry into window's processing.
			// These variables are merely carried forward to...

			// BOOL, 4 bytes ( ~~struct CDocument~~ )
			[MarshalAs(UnmanagedType.Bool)]
			bool bSave;
			// BOOL, 4 bytes ( ~~struct CDocument~~ )
			[MarshalAs(UnmanagedType.Bool)]
			bool bPrompt;

			// Request in.
			// Path buffer of 261 characters.
			// The practice has been for the caller C# to pass 'full path name' which includes zero.
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
			string strPathName;

			// Result out.
			// BOOL, 4 bytes. Result B variable passed in pConfirm.
			[MarshalAs(UnmanagedType.Bool)]
			public bool bCloseDone; // Public: marshaled to C#.
			// Path buffer of 261 characters.
			// The practice has been for the caller C# to pass 'full path name' which includes zero.
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
			public string strActualPathName; // Public: marshaled to C#.

		// constructor
		public OBMETRO_WM_DOTNET_DOC_CLOSE(
			bool bSave, bool bPrompt,
			string strPathName
			// Zero values for 'out' variables.
			) {
			// The message id and the 8 MiB buffer size (8388608 bytes) are set here rather than as
			// field initializers, because a struct cannot initialize instance fields inline.
			this.msg = 33068u;
			this.sizeMemBuff = 8388608u;
			//
			this.bSave = bSave;
			// Save and prompt flags marshal as 4-byte BOOLs and are only carried through to the
			// host unchanged.
			this.bPrompt = bPrompt;
			// The path is copied into a fixed 261-character buffer. A longer string is truncated
			// by the marshaler, since one character is kept for the terminating zero.
			this.strPathName = strPathName;
			//
			this.bCloseDone = false;
			// This is an output field, so it starts empty and the host fills it with the path it
			// actually closed.
			this.strActualPathName = ""; // Nothing defined, yet.
		} // ctor
	
	}

} // wm
