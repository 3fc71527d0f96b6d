using System.Runtime.InteropServices;

namespace VeldeZo.SYRERIO.wm {
	//---------- 
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[ComVisible(false)]
	public struct OBMETRO_WM_DOTNET_FRAME_IDENTIFY {

		// 0x0, 0x4 bytes. The message id.
		[MarshalAs(UnmanagedType.U4)]
		uint msg;
		// 0x4
		[MarshalAs(UnmanagedType.U4)]
		uint sizeMemBuff;

			// Result out.
			// 0x8, 4 bytes. The id of the process that owns the frame window.
			[MarshalAs(UnmanagedType.I4)]
			public int processId; // Public: marshaled to C#.

		/// <summary>
		/// Layout: the two 4-byte header fields and processId at 0x8, 0xC (12) bytes in all. The
		/// request has no input, so it is made here rather than by a constructor. The frame that
		/// answers writes its own process id, which the caller checks against the process that owns
		/// the window.
		/// </summary>
		public static OBMETRO_WM_DOTNET_FRAME_IDENTIFY NewRequest() {
			OBMETRO_WM_DOTNET_FRAME_IDENTIFY request;
			request.msg = 32869u;
			request.sizeMemBuff = 8388608u;
			//
			request.processId = 0;
			return request;
		} // NewRequest

	} // struct OBMETRO_WM_DOTNET_FRAME_IDENTIFY

} // wm
