using System.Runtime.InteropServices;

namespace VeldeZo.SYRERIO.wm {
	//---------- 
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[ComVisible(false)]
	public struct OBMETRO_WM_DOTNET_DOC_PRINT {

		// 0x0, 0x4 bytes. The message id.
		[MarshalAs(UnmanagedType.U4)]
		uint msg;
		// 0x4
		[MarshalAs(UnmanagedType.U4)]
		uint sizeMemBuff;

			// Request in.
			// 0x8, BOOL. TRUE: emboss the braille; FALSE: print.
			[MarshalAs(UnmanagedType.Bool)]
			bool bEmboss;
			// 0xC, BOOL. TRUE: let the user confirm the print settings first.
			[MarshalAs(UnmanagedType.Bool)]
			bool bPrompt;
			// 0x10, BOOL. Print the braille as ink braille (printing only).
			[MarshalAs(UnmanagedType.Bool)]
			bool bAsInkBraille;
			// 0x14, BOOL. Include the interline print (printing only).
			[MarshalAs(UnmanagedType.Bool)]
			bool bIncludeInterline;
			// 0x18, buffer of 261 characters. The document, by the path the translator knows it by.
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
			string strPathName;

			// Result out.
			// 0x224, BOOL. TRUE (1) once the output is done.
			[MarshalAs(UnmanagedType.Bool)]
			public bool bPrintDone; // Public: marshaled to C#.

		/// <summary>
		/// Layout: the two 4-byte header fields, four BOOLs at 0x8 to 0x14, strPathName at 0x18 and
		/// bPrintDone at 0x224, 0x228 (552) bytes in all.
		/// </summary>
		public OBMETRO_WM_DOTNET_DOC_PRINT(
			bool bEmboss, bool bPrompt,
			bool bAsInkBraille, bool bIncludeInterline,
			string strPathName
			// Zero values for 'out' variables.
			) {
			this.msg = 33078u;
			this.sizeMemBuff = 8388608u;
			//
			this.bEmboss = bEmboss;
			this.bPrompt = bPrompt;
			this.bAsInkBraille = bAsInkBraille;
			this.bIncludeInterline = bIncludeInterline;
			this.strPathName = strPathName;
			//
			this.bPrintDone = false;
		} // ctor

	} // struct OBMETRO_WM_DOTNET_DOC_PRINT

} // wm
