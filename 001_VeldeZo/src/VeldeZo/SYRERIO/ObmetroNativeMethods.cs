/*
 * Declares the three user32 calls used to find the translator's frame window, send it messages and
 * learn its owning process.
 */
using System;
using System.Runtime.InteropServices;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// The Windows API calls the translator API makes.
	/// </summary>
	internal static class ObmetroNativeMethods
	{
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		/// <summary>
		/// SendMessage waits until the window has handled the message, so the results in shared
		/// memory can be read once it returns.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
	}
}
