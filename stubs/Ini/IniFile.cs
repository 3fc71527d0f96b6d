// Stands in for the INI helper library (Ini.IniFile), which wraps the Windows private-profile
// functions; those don't exist here, so the file is read and written in managed code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Ini
{
	/// <summary>
	/// Reads and writes "key=value" lines under "[section]" headers of the file at path. Section
	/// and key names match without regard to case; spaces around names and values are ignored;
	/// lines starting with ';' are comments. Writing changes only the one key (adding the section or
	/// key when missing) and keeps every other line.
	/// </summary>
	public class IniFile
	{
		public string path;

		public IniFile(string INIPath)
		{
			path = INIPath;
		}

		/// <summary>
		/// Writes the value. Creates the file when missing.
		/// </summary>
		public void IniWriteValue(string Section, string Key, string Value)
		{
			List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.UTF8)) : new List<string>();
			int sectionStart = -1;
			int sectionEnd = lines.Count;
			int keyLine = -1;
			for (int i = 0; i < lines.Count; i++)
			{
				string section = SectionName(lines[i]);
				if (section != null)
				{
					if (sectionStart >= 0)
					{
						sectionEnd = i;
						break;
					}
					if (string.Equals(section, Section, StringComparison.OrdinalIgnoreCase))
						sectionStart = i;
				}
				else if (sectionStart >= 0 && keyLine < 0 && IsKey(lines[i], Key))
				{
					keyLine = i;
				}
			}

			string entry = Key + "=" + Value;
			if (keyLine >= 0)
				lines[keyLine] = entry;
			else if (sectionStart < 0)
			{
				lines.Add("[" + Section + "]");
				lines.Add(entry);
			}
			else
			{
				// After the section's last non-blank line, so blank lines before the next section stay.
				int at = sectionEnd;
				while (at > sectionStart + 1 && lines[at - 1].Trim().Length == 0)
					at--;
				lines.Insert(at, entry);
			}
			File.WriteAllLines(path, lines.ToArray(), new UTF8Encoding(false));
		}

		/// <summary>
		/// The value, or "" when the file, the section or the key is missing.
		/// </summary>
		public string IniReadValue(string Section, string Key)
		{
			if (!File.Exists(path))
				return "";
			bool inSection = false;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string section = SectionName(line);
				if (section != null)
					inSection = string.Equals(section, Section, StringComparison.OrdinalIgnoreCase);
				else if (inSection && IsKey(line, Key))
					return line.Substring(line.IndexOf('=') + 1).Trim();
			}
			return "";
		}

		private static string SectionName(string line)
		{
			string t = line.Trim();
			if (t.Length >= 2 && t[0] == '[' && t[t.Length - 1] == ']')
				return t.Substring(1, t.Length - 2).Trim();
			return null;
		}

		private static bool IsKey(string line, string key)
		{
			string t = line.TrimStart();
			int eq = t.IndexOf('=');
			if (eq < 0 || t.StartsWith(";"))
				return false;
			return string.Equals(t.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase);
		}
	}
}
