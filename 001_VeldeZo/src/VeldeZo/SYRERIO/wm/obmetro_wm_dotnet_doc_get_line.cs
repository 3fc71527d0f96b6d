using System.Runtime.InteropServices;

namespace VeldeZo.SYRERIO.wm {
	//*--------
	//
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	[ComVisible(false)]
	public struct OBMETRO_WM_DOTNET_DOC_GET_LINE {

		// 0x4 bytes. 'Constant' values do not need to be marshaled. No value is given because that would break it!
		// https://msdn.microsoft.com/en-us/library/ms180676.aspx Section Marshalling Types.
		[MarshalAs(UnmanagedType.U4)]
		uint msg;
		// 0x4
		[MarshalAs(UnmanagedType.U4)]
		uint sizeMemBuff;

			// 0x8..0xB ( ~~struct PAGE_TEXT~~ )
			[MarshalAs(UnmanagedType.I4)]
			public int pageNum;
			// 0xC..0xF ( 'Line' from 'GET_LINE' )
			[MarshalAs(UnmanagedType.I4)]
			public int lineNum;

			//0x10 0x4 bytes.
			[MarshalAs(UnmanagedType.U4)]
			GETLINE_VIEW lineView;
			
			// 0x14 ( ~~struct PAGE_TEXT~~ ) This state population terminates the loop that calculates load percentage for UX.
			[MarshalAs(UnmanagedType.U4)]
			public GETLINE_RESULT lineStatus;
		/// <summary>
		/// Layout: two 4-byte header fields, then the page, line, view and status fields at offsets
		/// 0x8 to 0x14, 0x18 bytes in all.
		/// </summary>
		public OBMETRO_WM_DOTNET_DOC_GET_LINE(int pageNum, int lineNum,
			GETLINE_VIEW lineView)
		{
			this.msg =				33069u;
			this.sizeMemBuff =		8388608u;
			//
			this.pageNum =			pageNum;
			this.lineNum =			lineNum;
			this.lineView =			lineView;
			// Status starts as out of range, so the host must overwrite it before the caller's
			// loading loop can end.
			this.lineStatus =		GETLINE_RESULT.PAGE_OUTOF_RANGE;
		} // ctor

	} // struct OBMETRO_WM_DOTNET_DOC_GET_LINE

} // wm
