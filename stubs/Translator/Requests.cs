// Stands in for the braille translator's handling of the .NET API's requests (FRAME_IDENTIFY,
// FRAME_CREATE_DOC, DOC_PRINT, DOC_CLOSE). A plain stand-in: it translates nothing. FRAME_IDENTIFY
// is the API's own struct; the structs below mirror the API's request structs in VeldeZo.SYRERIO.wm
// whose input fields the API keeps private, field for field (same marshalling, so the same layout).
using System;
using System.Runtime.InteropServices;
using VeldeZo.SYRERIO;
using VeldeZo.SYRERIO.wm;

namespace Translator
{
	static class Requests
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct FrameCreateDoc
		{
			public uint msg, sizeMemBuff;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string strDocPath;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string strTmpCopyPath;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string strTemplateShortName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string strStyleMapPath;
			[MarshalAs(UnmanagedType.Bool)] public bool bCreated;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string strActualPathName;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct DocPrint
		{
			public uint msg, sizeMemBuff;
			[MarshalAs(UnmanagedType.Bool)] public bool bEmboss;
			[MarshalAs(UnmanagedType.Bool)] public bool bPrompt;
			[MarshalAs(UnmanagedType.Bool)] public bool bAsInkBraille;
			[MarshalAs(UnmanagedType.Bool)] public bool bIncludeInterline;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string strPathName;
			[MarshalAs(UnmanagedType.Bool)] public bool bPrintDone;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct DocClose
		{
			public uint msg, sizeMemBuff;
			[MarshalAs(UnmanagedType.Bool)] public bool bSave;
			[MarshalAs(UnmanagedType.Bool)] public bool bPrompt;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string strPathName;
			[MarshalAs(UnmanagedType.Bool)] public bool bCloseDone;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string strActualPathName;
		}

		delegate OBMETRO_DOTNET_ERROR Handler<T>(ref T request);

		/// <summary>Runs the decoded request in buf and leaves it there with its results.</summary>
		public static OBMETRO_DOTNET_ERROR Run(uint msg, byte[] buf)
		{
			switch ((OBMETRO_WM_DOTNET)msg)
			{
				case OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_FRAME_IDENTIFY:
					return Handle<OBMETRO_WM_DOTNET_FRAME_IDENTIFY>(buf, Identify);
				case OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_FRAME_CREATE_DOC:
					return Handle<FrameCreateDoc>(buf, CreateDoc);
				case OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_DOC_PRINT:
					return Handle<DocPrint>(buf, Print);
				case OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_DOC_CLOSE:
					return Handle<DocClose>(buf, Close);
				default:
					return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_MSG_RESERVED; // a request this stand-in does not serve
			}
		}

		static OBMETRO_DOTNET_ERROR Handle<T>(byte[] buf, Handler<T> handler) where T : struct
		{
			if (buf.Length != Marshal.SizeOf(typeof(T)) || BitConverter.ToUInt32(buf, 4) != ObmetroSharedMemory.Size)
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM_SIZE;
			GCHandle pin = GCHandle.Alloc(buf, GCHandleType.Pinned);
			try
			{
				IntPtr at = pin.AddrOfPinnedObject();
				T request = (T)Marshal.PtrToStructure(at, typeof(T));
				OBMETRO_DOTNET_ERROR result = handler(ref request);
				Marshal.StructureToPtr(request, at, false);
				return result;
			}
			finally
			{
				pin.Free();
			}
		}

		static OBMETRO_DOTNET_ERROR Identify(ref OBMETRO_WM_DOTNET_FRAME_IDENTIFY request)
		{
			request.processId = System.Diagnostics.Process.GetCurrentProcess().Id;
			return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK;
		}

		static OBMETRO_DOTNET_ERROR CreateDoc(ref FrameCreateDoc request)
		{
			if (string.IsNullOrEmpty(request.strDocPath) || string.IsNullOrEmpty(request.strTmpCopyPath) || string.IsNullOrEmpty(request.strStyleMapPath))
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM;
			TranslatorDocument doc;
			try
			{
				doc = TranslatorDocument.Create(request.strDocPath, request.strTmpCopyPath, request.strTemplateShortName, request.strStyleMapPath);
			}
			catch (Exception e)
			{
				Server.Log("create " + request.strDocPath + ": " + e.Message);
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM;
			}
			request.bCreated = true;
			request.strActualPathName = doc.PathName;
			return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK;
		}

		static OBMETRO_DOTNET_ERROR Print(ref DocPrint request)
		{
			TranslatorDocument doc = TranslatorDocument.Find(request.strPathName);
			if (doc == null)
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM;
			if (request.bEmboss)
				doc.Write(".brf", "embossed; template " + doc.TemplateShortName);
			else
				doc.Write(".prn", string.Format("printed; template {0}; as ink braille: {1}; interline: {2}",
					doc.TemplateShortName, request.bAsInkBraille ? "yes" : "no", request.bIncludeInterline ? "yes" : "no"));
			request.bPrintDone = true;
			return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK;
		}

		static OBMETRO_DOTNET_ERROR Close(ref DocClose request)
		{
			TranslatorDocument doc = TranslatorDocument.Find(request.strPathName);
			if (doc == null)
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM;
			doc.Close();
			request.bCloseDone = true;
			request.strActualPathName = doc.PathName;
			return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK;
		}
	}
}
