using System;
using System.Diagnostics;
using DBTDebug;
using TorleRen;
using VeldeZo.SYRERIO.wm;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// The translator's main window, connected: on creation the shared memory is handed over with
	/// OBMETRO_WM_DOTNET_APP_OPEN_FILE_MAPPING (wParam: client process id, lParam: its size) and
	/// OBMETRO_WM_DOTNET_APP_MAP_VIEW_OF_FILE (wParam: client process id, lParam: 0), by every
	/// frame, also when another frame of this process already has the file mapped; the last frame's
	/// Close sends OBMETRO_WM_DOTNET_APP_DISCONNECT (wParam: client process id). Requests are sent
	/// and answered one at a time; a request with a completion tells it the outcome before the
	/// call returns.
	/// </summary>
	public class ObmetroFrame : ObmetroWindow
	{
		internal const string WindowClass = "DBTFrame";
		internal const string WindowTitle = "Fenmeno Braille Translator";

		private static string m_CmdLineExtras = "";

		private Process m_dbtProcess;
		private bool m_Closed;

		/// <summary>
		/// Connects to the frame window; the handshake answered with anything but OK throws, and
		/// ObmetroWindow.ExceptionIsSendMessageResultUnexpected recognises the exception.
		/// </summary>
		internal ObmetroFrame(IntPtr hWnd) : base(hWnd)
		{
			try
			{
				uint processId;
				ObmetroNativeMethods.GetWindowThreadProcessId(hWnd, out processId);
				if (processId == 0)
					throw new DBTException("The translator window " + hWnd + " no longer exists.");
				m_dbtProcess = Process.GetProcessById((int)processId);
				UIntPtr client = (UIntPtr)(uint)ClientProcessId;
				SendExpectingOk((uint)OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_APP_OPEN_FILE_MAPPING, client, (IntPtr)ObmetroSharedMemory.Size);
				SendExpectingOk((uint)OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_APP_MAP_VIEW_OF_FILE, client, IntPtr.Zero);
			}
			catch
			{
				try
				{
					Close();
				}
				catch (Exception)
				{
					// The failure that brought us here is the one to report.
				}
				throw;
			}
		}

		/// <summary>
		/// Extra command line arguments for starting the translator.
		/// </summary>
		public static string CmdLineExtras
		{
			get { return m_CmdLineExtras; }
			set { m_CmdLineExtras = value ?? ""; }
		}

		/// <summary>
		/// The translator's process.
		/// </summary>
		public Process dbtProcess
		{
			get { return m_dbtProcess; }
		}

		/// <summary>
		/// The translator's frame window, or zero when none is open.
		/// </summary>
		internal static IntPtr FindWindow()
		{
			return ObmetroNativeMethods.FindWindow(WindowClass, WindowTitle);
		}

		/// <summary>
		/// Asks the translator to open a document: it reads tmpCopyPath, styles it with the style
		/// map at styleMapPath under the template templateShortName, and names it after docPath.
		/// The completion hears OnRequestSuccess with the ObmetroDocument. Returns whether the
		/// document was opened; on any other refusal the completion hears nothing and the caller
		/// keeps the request. While the translator (or another request of this process) is busy,
		/// the completion hears arErrorBusy and then a DBTException is thrown, in which
		/// ExceptionIsSendMessageResultUnexpected finds 996.
		/// </summary>
		public bool CreateDocument(string docPath, string tmpCopyPath, string templateShortName, string styleMapPath, IAsyncRequestCompletion completion)
		{
			OBMETRO_WM_DOTNET_FRAME_CREATE_DOC request = new OBMETRO_WM_DOTNET_FRAME_CREATE_DOC(docPath, tmpCopyPath, templateShortName, styleMapPath);
			string pathName = null;
			uint result = Request(request, delegate(IntPtr at)
			{
				Type type = typeof(OBMETRO_WM_DOTNET_FRAME_CREATE_DOC);
				if (ReadResultBool(at, type, "bCreated"))
					pathName = ReadResultString(at, type, "strActualPathName");
			});
			if (result == (uint)OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK && !string.IsNullOrEmpty(pathName))
			{
				ObmetroDocument doc = new ObmetroDocument(this, pathName);
				Complete(completion, c => c.OnRequestSuccess(doc));
				return true;
			}
			if (result == (uint)AsyncRequestTags.arErrorBusy)
			{
				Complete(completion, c => c.OnRequestFailure(result, null));
				throw new DBTException("The translator is busy; try again in a moment.", new ObmetroSendMessageException((uint)OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_FRAME_CREATE_DOC, (IntPtr)result));
			}
			return false;
		}

		/// <summary>
		/// True while one of this process's requests to the translator is under way, or while the
		/// translator answers that it is busy.
		/// </summary>
		public bool IsBusy
		{
			get
			{
				if (m_Closed)
					return false;
				if (SharedMemory.InRequest)
					return true;
				int processId;
				return Identify(out processId) == (uint)OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_BUSY;
			}
		}

		/// <summary>
		/// Whether the translator's window still answers through this frame; strError says why
		/// not, and is empty when it does. It answers when it gives OK to FRAME_IDENTIFY with its
		/// process id, or any other result (busy ...), which only a live window gives: a window
		/// that cannot be reached answers 0 and writes nothing.
		/// </summary>
		public bool TestValid(out string strError)
		{
			if (m_Closed)
			{
				strError = "The connection to the translator has been closed.";
				return false;
			}
			int processId;
			uint result = Identify(out processId);
			if (result == (uint)OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK && processId != m_dbtProcess.Id)
			{
				strError = "The translator window " + hWnd + " does not answer.";
				return false;
			}
			strError = "";
			return true;
		}

		/// <summary>
		/// Ends the connection; the frame can no longer be used. Documents still open stay open in
		/// the translator.
		/// </summary>
		public void Close()
		{
			if (m_Closed)
				return;
			m_Closed = true;
			ReleaseSharedMemory();
		}

		internal bool IsClosed
		{
			get { return m_Closed; }
		}

		private uint Identify(out int processId)
		{
			int answered = 0;
			uint result = Request(OBMETRO_WM_DOTNET_FRAME_IDENTIFY.NewRequest(), delegate(IntPtr at)
			{
				answered = ReadResultInt(at, typeof(OBMETRO_WM_DOTNET_FRAME_IDENTIFY), "processId");
			});
			processId = answered;
			return result;
		}
	}
}
