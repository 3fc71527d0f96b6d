// Stands in for the braille translator's installer: registers this program as a translator
// installation where the translator API (ObmetroInstallations) reads installations, and creates the
// writable folders. A plain stand-in.
//
// Key HKEY_LOCAL_MACHINE\SOFTWARE\Fenmeno\DBT\Installations\<NAME> (Mono keeps it under
// /etc/mono/registry), string values: ExeFile (this Translator.exe), PackageDate (the date of
// Translator.exe, or --package-date), Autobuild "0", TemplateDir (the Templates folder shipped beside
// Translator.exe), UserTemplateDir, CommonTemplateDir, UserAcronymTableDir (folders under the data
// root: --data, else $SWIFT_TRANSLATOR_DATA, else ~/.local/share/swift-translator), and
// DefaultTemplateFile.
using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using VeldeZo.SYRERIO;

namespace Translator
{
	static class Installer
	{
		public const string DefaultName = "Stand-in";
		public const string DefaultTemplateFile = "standard.dxtp";

		public static string ExeFile { get { return Path.GetFullPath(typeof(Installer).Assembly.Location); } }

		public static string TemplateDir { get { return Path.Combine(Path.GetDirectoryName(ExeFile), "Templates"); } }

		public static int Install(string[] args)
		{
			string name = Program.Option(args, "--name") ?? DefaultName;
			string data = Program.Option(args, "--data") ?? Environment.GetEnvironmentVariable("SWIFT_TRANSLATOR_DATA");
			if (string.IsNullOrEmpty(data))
				data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "swift-translator");
			data = Path.GetFullPath(data);
			string date = Program.Option(args, "--package-date")
				?? File.GetLastWriteTime(ExeFile).ToString(ObmetroInstallation.PackageDateFormat, CultureInfo.InvariantCulture);
			DateTime.ParseExact(date, ObmetroInstallation.PackageDateFormat, CultureInfo.InvariantCulture); // refuses a malformed date

			string userTemplates = Path.Combine(data, "UserTemplates");
			string commonTemplates = Path.Combine(data, "CommonTemplates");
			string acronyms = Path.Combine(data, "AcronymTables");
			foreach (string dir in new[] { userTemplates, commonTemplates, acronyms })
				Directory.CreateDirectory(dir);

			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ObmetroInstallations.InstallationsKey + "\\" + name))
			{
				key.SetValue("ExeFile", ExeFile);
				key.SetValue("PackageDate", date);
				key.SetValue("Autobuild", "0");
				key.SetValue("TemplateDir", TemplateDir);
				key.SetValue("UserTemplateDir", userTemplates);
				key.SetValue("CommonTemplateDir", commonTemplates);
				key.SetValue("UserAcronymTableDir", acronyms);
				key.SetValue("DefaultTemplateFile", DefaultTemplateFile);
			}
			Console.WriteLine("Installed translator stand-in \"{0}\": {1} (package date {2}), data in {3}", name, ExeFile, date, data);
			return 0;
		}

		/// <summary>The template folders of every installation registered for this program.</summary>
		public static string[] TemplateFolders()
		{
			var dirs = new System.Collections.Generic.List<string> { TemplateDir };
			using (RegistryKey all = Registry.LocalMachine.OpenSubKey(ObmetroInstallations.InstallationsKey))
			{
				if (all == null)
					return dirs.ToArray();
				foreach (string name in all.GetSubKeyNames())
				{
					using (RegistryKey key = all.OpenSubKey(name))
					{
						if (key == null || !string.Equals(key.GetValue("ExeFile") as string, ExeFile, StringComparison.Ordinal))
							continue;
						foreach (string value in new[] { "UserTemplateDir", "CommonTemplateDir" })
						{
							string dir = key.GetValue(value) as string;
							if (!string.IsNullOrEmpty(dir) && !dirs.Contains(dir))
								dirs.Add(dir);
						}
					}
				}
			}
			return dirs.ToArray();
		}
	}
}
