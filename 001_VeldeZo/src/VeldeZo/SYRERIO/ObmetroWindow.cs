using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using VeldeZo.SYRERIO.wm;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// A translator window this client talks to, and the shared memory that carries its requests.
	/// A request is a struct laid out like OBMETRO_WM_DOTNET_DOC_CLOSE (message id, buffer size,
	/// then its fields) written at offset 0 of the shared memory; the message is then sent with
	/// wParam = the struct's size and lParam = this process's id, through the messenger that
	/// CreateMessengerDelegate makes. The window answers with an OBMETRO_DOTNET_ERROR value and
	/// writes the request's result fields back into the shared memory.
	/// </summary>
	public class ObmetroWindow
	{
		/// <summary>
		/// The base of the translator's messages (OBMETRO_WM_DOTNET.WM_APP).
		/// </summary>
		public const uint WM_APP = (uint)OBMETRO_WM_DOTNET.WM_APP;

		private static readonly int m_ClientProcessId = Process.GetCurrentProcess().Id;

		private IntPtr m_hWnd;
		private ObmetroSharedMemory m_SharedMemory;
		private ObmetroMessengerFactory m_CreateMessenger;

		protected ObmetroWindow(IntPtr hWnd)
		{
			m_hWnd = hWnd;
			m_SharedMemory = ObmetroSharedMemory.Attach(hWnd, m_ClientProcessId);
		}

		public IntPtr hWnd
		{
			get { return m_hWnd; }
		}

		public ObmetroSharedMemory SharedMemory
		{
			get { return m_SharedMemory; }
		}

		/// <summary>
		/// Makes the messenger for every message sent to this window. Unset, the message is sent
		/// as it is.
		/// </summary>
		public ObmetroMessengerFactory CreateMessengerDelegate
		{
			get { return m_CreateMessenger; }
			set { m_CreateMessenger = value; }
		}

		internal static int ClientProcessId
		{
			get { return m_ClientProcessId; }
		}

		/// <summary>
		/// True when e, or an exception inside it, says a translator window answered a message with
		/// something other than OBMETRO_DOTNET_OK; result is that answer (996 when busy).
		/// </summary>
		public static bool ExceptionIsSendMessageResultUnexpected(Exception e, out IntPtr result)
		{
			for (Exception inner = e; inner != null; inner = inner.InnerException)
			{
				ObmetroSendMessageException unexpected = inner as ObmetroSendMessageException;
				if (unexpected != null)
				{
					result = unexpected.Result;
					return true;
				}
			}
			result = IntPtr.Zero;
			return false;
		}

		internal IntPtr Send(uint msg, UIntPtr wParam, IntPtr lParam)
		{
			ObmetroMessengerFactory create = m_CreateMessenger;
			ObmetroMessenger messenger = create != null ? create(this, msg, wParam, lParam) : new ObmetroMessenger(m_hWnd, msg, wParam, lParam);
			return messenger.Send();
		}

		/// <summary>
		/// Sends a message that needs no shared memory; any answer but OK throws.
		/// </summary>
		internal void SendExpectingOk(uint msg, UIntPtr wParam, IntPtr lParam)
		{
			IntPtr result = Send(msg, wParam, lParam);
			if (result != IntPtr.Zero)
				throw new ObmetroSendMessageException(msg, result);
		}

		/// <summary>
		/// Writes the request into the shared memory, sends it and, when the answer is OK, lets
		/// readResults read the result fields (at the request's address) before the memory is
		/// free for the next request. Returns the answer; OBMETRO_DOTNET_ERROR_BUSY without sending
		/// while another request of this process has the memory.
		/// </summary>
		internal uint Request<T>(T request, Action<IntPtr> readResults) where T : struct
		{
			if (!m_SharedMemory.TryBeginRequest())
				return (uint)OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_BUSY;
			try
			{
				IntPtr at = m_SharedMemory.InternalAtOffset(0);
				Marshal.StructureToPtr(request, at, false);
				uint msg = (uint)Marshal.ReadInt32(at);
				IntPtr result = Send(msg, (UIntPtr)(uint)Marshal.SizeOf(typeof(T)), (IntPtr)m_ClientProcessId);
				if (result == IntPtr.Zero && readResults != null)
					readResults(at);
				return (uint)result.ToInt64();
			}
			finally
			{
				m_SharedMemory.EndRequest();
			}
		}

		/// <summary>
		/// A BOOL result field. Only TRUE as the window writes it (1) counts, so a field the window
		/// never wrote (still encoded by the messenger) does not read as TRUE.
		/// </summary>
		internal static bool ReadResultBool(IntPtr request, Type requestType, string field)
		{
			return Marshal.ReadInt32(request, Marshal.OffsetOf(requestType, field).ToInt32()) == 1;
		}

		internal static int ReadResultInt(IntPtr request, Type requestType, string field)
		{
			return Marshal.ReadInt32(request, Marshal.OffsetOf(requestType, field).ToInt32());
		}

		/// <summary>
		/// A string result field of 261 characters, up to its terminating zero.
		/// </summary>
		internal static string ReadResultString(IntPtr request, Type requestType, string field)
		{
			IntPtr at = new IntPtr(request.ToInt64() + Marshal.OffsetOf(requestType, field).ToInt64());
			string text = Marshal.PtrToStringUni(at, 261);
			int end = text.IndexOf('\0');
			return end < 0 ? text : text.Substring(0, end);
		}

		/// <summary>
		/// Tells the completion the outcome; an exception from the completion goes to its
		/// OnRequestCompletionException.
		/// </summary>
		internal static void Complete(TorleRen.IAsyncRequestCompletion completion, Action<TorleRen.IAsyncRequestCompletion> outcome)
		{
			if (completion == null)
				return;
			try
			{
				outcome(completion);
			}
			catch (Exception e)
			{
				completion.OnRequestCompletionException(e);
			}
		}

		/// <summary>
		/// Stops using the shared memory; the last user tells the window with
		/// OBMETRO_WM_DOTNET_APP_DISCONNECT before it is removed.
		/// </summary>
		protected void ReleaseSharedMemory()
		{
			m_SharedMemory.Detach(delegate
			{
				Send((uint)OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_APP_DISCONNECT, (UIntPtr)(uint)m_ClientProcessId, IntPtr.Zero);
			});
		}
	}
}
