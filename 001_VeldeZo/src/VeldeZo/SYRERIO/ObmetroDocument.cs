using System;
using System.Collections.Generic;
using DBTDebug.Logger;
using TorleRen;
using VeldeZo.SYRERIO.wm;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// A document open in the translator, known by the path the translator gave it. Its requests
	/// go through the frame that created it. Dispose closes it in the translator.
	/// </summary>
	public class ObmetroDocument : IDisposable
	{
		private static readonly List<ObmetroDocument> m_Open = new List<ObmetroDocument>();

		private ObmetroFrame m_Frame;
		private string m_PathName;
		private bool m_Disposed;

		internal ObmetroDocument(ObmetroFrame frame, string pathName)
		{
			m_Frame = frame;
			m_PathName = pathName;
			lock (m_Open)
			{
				m_Open.Add(this);
			}
		}

		/// <summary>
		/// The document of this process most recently opened in the translator window hWindow and
		/// not yet closed, or null.
		/// </summary>
		internal static ObmetroDocument FindOpen(long hWindow)
		{
			lock (m_Open)
			{
				for (int i = m_Open.Count - 1; i >= 0; i--)
				{
					if (m_Open[i].m_Frame.hWnd.ToInt64() == hWindow && !m_Open[i].m_Frame.IsClosed)
						return m_Open[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Sends the document's braille to the embosser. The completion hears OnRequestSuccess with
		/// this document, or OnRequestFailure with the result.
		/// </summary>
		public bool Emboss(IAsyncRequestCompletion completion)
		{
			return Output(true, false, false, false, completion);
		}

		/// <summary>
		/// Prints the document; bPrompt lets the user confirm the print settings first. The
		/// completion hears OnRequestSuccess with this document, or OnRequestFailure with the
		/// result.
		/// </summary>
		public bool Print(bool bPrompt, bool bAsInkBraille, bool bIncludeInterline, IAsyncRequestCompletion completion)
		{
			return Output(false, bPrompt, bAsInkBraille, bIncludeInterline, completion);
		}

		/// <summary>
		/// Closes the document in the translator without saving it. A translator that does not
		/// close it is only logged.
		/// </summary>
		public void Dispose()
		{
			if (m_Disposed)
				return;
			m_Disposed = true;
			lock (m_Open)
			{
				m_Open.Remove(this);
			}
			if (m_Frame.IsClosed)
				return;
			bool closed = false;
			uint result = m_Frame.Request(new OBMETRO_WM_DOTNET_DOC_CLOSE(false, false, m_PathName), delegate(IntPtr at)
			{
				closed = ObmetroWindow.ReadResultBool(at, typeof(OBMETRO_WM_DOTNET_DOC_CLOSE), "bCloseDone");
			});
			if (!closed)
				MyLogger.WriteDebugError(string.Format("The translator did not close {0}: answer {1}.", m_PathName, result));
		}

		private bool Output(bool bEmboss, bool bPrompt, bool bAsInkBraille, bool bIncludeInterline, IAsyncRequestCompletion completion)
		{
			bool done = false;
			uint result = m_Frame.Request(new OBMETRO_WM_DOTNET_DOC_PRINT(bEmboss, bPrompt, bAsInkBraille, bIncludeInterline, m_PathName), delegate(IntPtr at)
			{
				done = ObmetroWindow.ReadResultBool(at, typeof(OBMETRO_WM_DOTNET_DOC_PRINT), "bPrintDone");
			});
			if (result == (uint)OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK && done)
			{
				ObmetroWindow.Complete(completion, c => c.OnRequestSuccess(this));
				return true;
			}
			if (result == (uint)OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK)
				result = (uint)AsyncRequestTags.arErrorUnknown;
			ObmetroWindow.Complete(completion, c => c.OnRequestFailure(result, this));
			return false;
		}
	}
}
