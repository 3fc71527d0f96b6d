using System.Runtime.InteropServices;

namespace VeldeZo.SYRERIO.wm {
	//---------- 
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[ComVisible(false)]
	public struct OBMETRO_WM_DOTNET_FRAME_CREATE_DOC {

		// 0x0, 0x4 bytes. The message id.
		[MarshalAs(UnmanagedType.U4)]
		uint msg;
		// 0x4
		[MarshalAs(UnmanagedType.U4)]
		uint sizeMemBuff;

			// Request in. Each path is a buffer of 261 characters ending in zero.
			// 0x8. The document as the user knows it; it names the new translator document.
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
			string strDocPath;
			// 0x212. The saved copy the translator reads the document from.
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
			string strTmpCopyPath;
			// 0x41C. The short name of the translator template the document is made with.
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
			string strTemplateShortName;
			// 0x626. The style map (.mws) that maps the document's styles to translator styles.
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
			string strStyleMapPath;

			// Result out.
			// 0x830, BOOL, 4 bytes. TRUE (1) once the document is open in the translator.
			[MarshalAs(UnmanagedType.Bool)]
			public bool bCreated; // Public: marshaled to C#.
			// 0x834, buffer of 261 characters. The path the translator knows the document by;
			// later document requests (DOC_PRINT, DOC_CLOSE) name it.
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
			public string strActualPathName; // Public: marshaled to C#.

		/// <summary>
		/// Layout: the two 4-byte header fields, four 522-byte path buffers from 0x8, bCreated at
		/// 0x830 and strActualPathName at 0x834, 0xA40 (2624) bytes in all.
		/// </summary>
		public OBMETRO_WM_DOTNET_FRAME_CREATE_DOC(
			string strDocPath, string strTmpCopyPath,
			string strTemplateShortName, string strStyleMapPath
			// Zero values for 'out' variables.
			) {
			this.msg = 32868u;
			this.sizeMemBuff = 8388608u;
			//
			this.strDocPath = strDocPath;
			this.strTmpCopyPath = strTmpCopyPath;
			this.strTemplateShortName = strTemplateShortName;
			this.strStyleMapPath = strStyleMapPath;
			//
			this.bCreated = false;
			this.strActualPathName = ""; // Nothing defined, yet.
		} // ctor

	} // struct OBMETRO_WM_DOTNET_FRAME_CREATE_DOC

} // wm
