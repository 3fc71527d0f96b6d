// Stands in for the DBTDebug logging library: its handler for exceptions nothing caught.
using System;
using System.Threading;
using System.Windows.Forms;
using DBTDebug.Logger;

namespace DBTDebug
{
	/// <summary>
	/// Reports exceptions that reach the top of a thread to the log at FATAL_ERROR (unless logging
	/// is off), whole with their stack.
	/// </summary>
	public static class UnhandledExceptionManager
	{
		private static bool s_Added;

		/// <summary>
		/// Its one caller, the add-in, asks for a complete report and mail and for nothing else
		/// (no message box, log viewer, event log or user name); this machine sends no mail, so the
		/// report says so. Calling again adds no second handler.
		/// </summary>
		public static void AddHandler(bool bUseMessageBox, bool bSendEmail, bool bOpenLogFile,
			bool bComplete, bool bWriteToEventLog, bool bUseUserIdentity)
		{
			if (s_Added)
				return;
			s_Added = true;
			AppDomain.CurrentDomain.UnhandledException += delegate(object sender, UnhandledExceptionEventArgs args)
			{
				Report(args.ExceptionObject as Exception);
			};
			Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs args)
			{
				Report(args.Exception);
			};
		}

		private static void Report(Exception e)
		{
			MyLogger.Write(LogLevel.FATAL_ERROR, "Unhandled exception in " + MyLogger.Client + " (no mail is sent from this machine): "
				+ (e == null ? "(unknown exception)" : e.ToString()));
		}
	}
}
