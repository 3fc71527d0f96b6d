using System;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// One message to a translator window, sent with SendMessage.
	/// </summary>
	public class ObmetroMessenger
	{
		private IntPtr m_hWnd;
		private uint m_Msg;
		private UIntPtr m_wParam;
		private IntPtr m_lParam;

		public ObmetroMessenger(IntPtr hWnd, uint msg, UIntPtr wparam, IntPtr lparam)
		{
			m_hWnd = hWnd;
			m_Msg = msg;
			m_wParam = wparam;
			m_lParam = lparam;
		}

		/// <summary>
		/// Sends the message and returns the window's answer, an OBMETRO_DOTNET_ERROR value for the
		/// translator's messages.
		/// </summary>
		internal IntPtr Send()
		{
			return ObmetroNativeMethods.SendMessage(m_hWnd, m_Msg, m_wParam, m_lParam);
		}
	}
}
