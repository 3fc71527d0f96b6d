// Stands in for the DBTDebug logging library: its handler for exceptions nothing caught.
using System;
using System.Threading;
using System.Windows.Forms;
using DBTDebug.Logger;
using DBTServer;

namespace DBTDebug
{
	/// <summary>
	/// Reports exceptions that reach the top of a thread. The report goes to the log at
	/// FATAL_ERROR (unless logging is off); the flags add the rest. This machine has no system
	/// event log and sends no mail, so those two flags only note in the report that they were
	/// asked for.
	/// </summary>
	public static class UnhandledExceptionManager
	{
		private static bool s_Added;
		private static bool s_UseMessageBox;
		private static bool s_SendEmail;
		private static bool s_OpenLogFile;
		private static bool s_Complete;
		private static bool s_WriteToEventLog;
		private static bool s_UseUserIdentity;

		/// <summary>
		/// bUseMessageBox: tell the user in a message box. bOpenLogFile: then show the log viewer
		/// (for exceptions on a window's thread). bComplete: report the whole exception with its
		/// stack, otherwise its type and message. bUseUserIdentity: name the user in the report.
		/// Calling again replaces the flags.
		/// </summary>
		public static void AddHandler(bool bUseMessageBox, bool bSendEmail, bool bOpenLogFile,
			bool bComplete, bool bWriteToEventLog, bool bUseUserIdentity)
		{
			s_UseMessageBox = bUseMessageBox;
			s_SendEmail = bSendEmail;
			s_OpenLogFile = bOpenLogFile;
			s_Complete = bComplete;
			s_WriteToEventLog = bWriteToEventLog;
			s_UseUserIdentity = bUseUserIdentity;
			if (s_Added)
				return;
			s_Added = true;
			AppDomain.CurrentDomain.UnhandledException += delegate(object sender, UnhandledExceptionEventArgs args)
			{
				Report(args.ExceptionObject as Exception, false);
			};
			Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs args)
			{
				Report(args.Exception, true);
			};
		}

		private static void Report(Exception e, bool onWindowThread)
		{
			string text = e == null ? "(unknown exception)" : (s_Complete ? e.ToString() : e.GetType().FullName + ": " + e.Message);
			string report = "Unhandled exception in " + MyLogger.Client;
			if (s_UseUserIdentity)
				report += " for user " + Environment.UserDomainName + "\\" + Environment.UserName;
			if (s_WriteToEventLog)
				report += " (no system event log here)";
			if (s_SendEmail)
				report += " (no mail is sent from this machine)";
			report += ": " + text;
			MyLogger.Write(LogLevel.FATAL_ERROR, report);
			if (s_UseMessageBox)
				MessageBox.Show(report, MyLogger.Client, MessageBoxButtons.OK, MessageBoxIcon.Error);
			if (s_OpenLogFile && onWindowThread)
			{
				LogViewer viewer = new LogViewer();
				viewer.LogLevel = MyLogger.LogLevel;
				viewer.Show();
			}
		}
	}
}
