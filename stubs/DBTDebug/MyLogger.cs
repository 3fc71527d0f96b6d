// Stands in for the DBTDebug logging library: the log writer.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace DBTDebug.Logger
{
	/// <summary>
	/// Appends entries to the log file &lt;ApplicationData&gt;/DBTDebug/&lt;Client&gt;.log, one line
	/// an entry (exceptions continue on the lines after):
	///   2024-05-01 14:03:12.345 [VERBOSE] (1) About to create ObmetroFrame
	/// Only entries at or below LogLevel are written; LogNone, the start value, writes nothing.
	/// Writing never throws: a log that cannot be written is skipped.
	/// </summary>
	public static class MyLogger
	{
		private static readonly object s_Lock = new object();
		private static readonly Regex s_EntryHead = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} \[([A-Z_]+)\]");

		public static LogLevel LogLevel { get; set; }

		/// <summary>
		/// The program the log belongs to; it names the log file. Unset, the program's own name does.
		/// </summary>
		public static string Client { get; set; }

		internal static string LogFilePath
		{
			get
			{
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DBTDebug");
				return Path.Combine(folder, (Client ?? Assembly.GetEntryAssembly().GetName().Name) + ".log");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WriteDebugTraceEntry()
		{
			if (IsOn(LogLevel.TRACE))
				Write(LogLevel.TRACE, "Enter " + Caller());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WriteDebugTraceExit()
		{
			if (IsOn(LogLevel.TRACE))
				Write(LogLevel.TRACE, "Exit " + Caller());
		}

		public static void WriteMutexTrace(string message)
		{
			Write(LogLevel.TRACE, message);
		}

		public static void WriteDebugVerbose(string message)
		{
			Write(LogLevel.VERBOSE, message);
		}

		public static void WriteDebugInformational(string message)
		{
			Write(LogLevel.INFORMATIONAL, message);
		}

		public static void WriteDebugError(string message)
		{
			Write(LogLevel.ERROR, message);
		}

		/// <summary>
		/// An exception a routine expects now and then (a missing optional file ...).
		/// </summary>
		public static void WriteRoutineException(Exception e)
		{
			Write(LogLevel.ERROR, Describe(e));
		}

		/// <summary>
		/// An exception that stopped what the program was doing.
		/// </summary>
		public static void WriteDebugException(Exception e)
		{
			Write(LogLevel.FATAL_ERROR, Describe(e));
		}

		public static void LogException(Exception e)
		{
			Write(LogLevel.FATAL_ERROR, Describe(e));
		}

		internal static bool IsOn(LogLevel level)
		{
			return level != LogLevel.LogNone && level <= LogLevel;
		}

		internal static void Write(LogLevel level, string message)
		{
			if (!IsOn(level))
				return;
			string entry = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] ({2}) {3}{4}",
				DateTime.Now, level, Thread.CurrentThread.ManagedThreadId, message, Environment.NewLine);
			lock (s_Lock)
			{
				try
				{
					string path = LogFilePath;
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					File.AppendAllText(path, entry);
				}
				catch (Exception)
				{
					// A log that cannot be written must not break the program that logs.
				}
			}
		}

		/// <summary>
		/// The level of a line that starts an entry; false for the continuation lines of an entry.
		/// </summary>
		internal static bool TryParseEntryLevel(string line, out LogLevel level)
		{
			level = LogLevel.LogNone;
			Match m = s_EntryHead.Match(line);
			return m.Success && Enum.TryParse(m.Groups[1].Value, out level);
		}

		private static string Describe(Exception e)
		{
			return e == null ? "(no exception)" : e.ToString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string Caller()
		{
			// Frame 0 is this method, 1 the Write method, 2 the method that logs.
			MethodBase method = new StackFrame(2).GetMethod();
			if (method == null)
				return "(unknown)";
			return (method.DeclaringType != null ? method.DeclaringType.FullName + "." : "") + method.Name;
		}
	}
}
