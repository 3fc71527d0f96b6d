using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using DBTDebug;
using Microsoft.Win32;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// One registered translator installation, read from its registry key's string values:
	/// ExeFile, PackageDate ("yyyy-MM-dd HH:mm:ss"), Autobuild ("0" or "1"), TemplateDir,
	/// UserTemplateDir, CommonTemplateDir, UserAcronymTableDir and DefaultTemplateFile (a file name
	/// in TemplateDir). It is valid when its ExeFile exists.
	/// </summary>
	public class ObmetroInstallation
	{
		public const string PackageDateFormat = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// How long Connect waits for a translator it started to open its window.
		/// </summary>
		private const int StartTimeoutMilliseconds = 20000;

		private string m_Name;
		private string m_ExeFile;
		private string m_PackageDate;
		private bool m_IsAutobuild;
		private string m_TemplateDir;
		private string m_UserTemplateDir;
		private string m_CommonTemplateDir;
		private string m_UserAcronymTableDir;
		private string m_DefaultTemplateFile;

		internal ObmetroInstallation(RegistryKey key)
		{
			m_Name = key.Name;
			m_ExeFile = Value(key, "ExeFile");
			m_PackageDate = Value(key, "PackageDate");
			m_IsAutobuild = Value(key, "Autobuild") == "1";
			m_TemplateDir = Value(key, "TemplateDir");
			m_UserTemplateDir = Value(key, "UserTemplateDir");
			m_CommonTemplateDir = Value(key, "CommonTemplateDir");
			m_UserAcronymTableDir = Value(key, "UserAcronymTableDir");
			m_DefaultTemplateFile = Value(key, "DefaultTemplateFile");
		}

		public string ExeFile
		{
			get { return m_ExeFile; }
		}

		/// <summary>
		/// When the installation was built; DBTException when the registry holds no readable date.
		/// </summary>
		public DateTime PackageDate
		{
			get
			{
				DateTime date;
				if (!TryParsePackageDate(out date))
					throw new DBTException(string.Format("The installation {0} has no package date of the form {1}: \"{2}\".", m_Name, PackageDateFormat, m_PackageDate));
				return date;
			}
		}

		internal bool HasPackageDate
		{
			get
			{
				DateTime date;
				return TryParsePackageDate(out date);
			}
		}

		public bool IsValid
		{
			get { return m_ExeFile.Length > 0 && File.Exists(m_ExeFile); }
		}

		public bool IsAutobuild
		{
			get { return m_IsAutobuild; }
		}

		public string TemplateDir
		{
			get { return m_TemplateDir; }
		}

		public string UserTemplateDir
		{
			get { return m_UserTemplateDir; }
		}

		public string CommonTemplateDir
		{
			get { return m_CommonTemplateDir; }
		}

		public string UserAcronymTableDir
		{
			get { return m_UserAcronymTableDir; }
		}

		/// <summary>
		/// The template new documents get, read from TemplateDir.
		/// </summary>
		public ObmetroTemplateFile DefaultTemplateFile
		{
			get
			{
				if (m_DefaultTemplateFile.Length == 0)
					throw new DBTException("The installation " + m_Name + " names no default template.");
				return new ObmetroTemplateFile(this, m_DefaultTemplateFile, (int)ObmetroTemplateFile.eLocation.MY_DBT_TEMPLATES);
			}
		}

		/// <summary>
		/// The templates in TemplateDir, CommonTemplateDir and UserTemplateDir, read now.
		/// </summary>
		public ObmetroTemplateFiles TemplateFiles
		{
			get { return new ObmetroTemplateFiles(this); }
		}

		/// <summary>
		/// The folder of a template location.
		/// </summary>
		internal string TemplateFolder(ObmetroTemplateFile.eLocation location)
		{
			switch (location)
			{
				case ObmetroTemplateFile.eLocation.USER_TEMPLATES:
					return m_UserTemplateDir;
				case ObmetroTemplateFile.eLocation.COMMON_TEMPLATES:
					return m_CommonTemplateDir;
				default:
					return m_TemplateDir;
			}
		}

		/// <summary>
		/// Connects to the running translator's frame window, or starts ExeFile (with
		/// ObmetroFrame.CmdLineExtras) and waits up to 20 seconds for its window. DBTException when
		/// the translator cannot be started or opens no window.
		/// </summary>
		public ObmetroFrame Connect()
		{
			IntPtr hWnd = ObmetroFrame.FindWindow();
			if (hWnd == IntPtr.Zero)
				hWnd = Start();
			return new ObmetroFrame(hWnd);
		}

		private IntPtr Start()
		{
			if (!IsValid)
				throw new DBTException("The translator program \"" + m_ExeFile + "\" does not exist.");
			ProcessStartInfo start = new ProcessStartInfo(m_ExeFile, ObmetroFrame.CmdLineExtras);
			start.UseShellExecute = false;
			start.WorkingDirectory = Path.GetDirectoryName(m_ExeFile);
			Process translator = Process.Start(start);
			Stopwatch waited = Stopwatch.StartNew();
			while (waited.ElapsedMilliseconds < StartTimeoutMilliseconds)
			{
				IntPtr hWnd = ObmetroFrame.FindWindow();
				if (hWnd != IntPtr.Zero)
					return hWnd;
				if (translator.HasExited)
					throw new DBTException(string.Format("The translator \"{0}\" ended (exit code {1}) before it opened its window.", m_ExeFile, translator.ExitCode));
				Thread.Sleep(100);
			}
			throw new DBTException(string.Format("The translator \"{0}\" opened no window within {1} seconds.", m_ExeFile, StartTimeoutMilliseconds / 1000));
		}

		private bool TryParsePackageDate(out DateTime date)
		{
			return DateTime.TryParseExact(m_PackageDate, PackageDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
		}

		private static string Value(RegistryKey key, string name)
		{
			object value = key.GetValue(name);
			return value == null ? "" : value.ToString();
		}
	}
}
