// Translator template files (*.dxtp) hold a template's short name and its style definitions.
// They are plain UTF-8 text, one entry a line; blank lines and lines starting with '#' are skipped:
//
//   # BANA template, UEB with Nemeth
//   ShortName=BANA (UEB) with Nemeth
//   Style=word:mws|bana-ueb-nemeth|
//   Style=para|[pa]|R
//   Style=h1.|[h1]|R
//
// ShortName is required. Each Style line is <style name>|<start codes>|<flag>: the flag is R for a
// style the template recommends and empty otherwise; the start codes are the translator codes that
// begin the style. The "word:mws" style is special: its start codes are the base name of the style
// map (.mws) that maps word processor styles to this template's styles.
using System;
using System.IO;
using System.Text;
using DBTDebug;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// A translator template, read when it is made.
	/// </summary>
	public class ObmetroTemplateFile
	{
		/// <summary>
		/// Where a template lives, with the values of SettingsType: the installation's own
		/// templates (TemplateDir), the templates common to all users (CommonTemplateDir) and the
		/// user's (UserTemplateDir).
		/// </summary>
		public enum eLocation
		{
			MY_DBT_TEMPLATES = SettingsType.DEFAULT,
			COMMON_TEMPLATES = SettingsType.COMMON,
			USER_TEMPLATES = SettingsType.USER
		}

		private string m_FullPath;
		private string m_ShortName;
		private ObmetroStyleNames m_StyleNames = new ObmetroStyleNames();

		/// <summary>
		/// Reads the template at path, an eLocation value saying where it lives. A path that is
		/// only a file name is looked for in that location's folder of the installation.
		/// DBTException when the file is missing or not a template.
		/// </summary>
		public ObmetroTemplateFile(ObmetroInstallation installation, string path, int location)
		{
			if (Path.GetFileName(path) == path && installation != null)
				path = Path.Combine(installation.TemplateFolder((eLocation)location), path);
			m_FullPath = path;
			if (!File.Exists(path))
				throw new DBTException("The translator template " + path + " does not exist.");
			Read();
		}

		public string ShortName
		{
			get { return m_ShortName; }
		}

		public string FullPath
		{
			get { return m_FullPath; }
		}

		public ObmetroStyleNames StyleNames
		{
			get { return m_StyleNames; }
		}

		public override string ToString()
		{
			return m_ShortName;
		}

		/// <summary>
		/// Two template files are the same template when their full paths are.
		/// </summary>
		public override bool Equals(object obj)
		{
			ObmetroTemplateFile other = obj as ObmetroTemplateFile;
			return (object)other != null && other.m_FullPath == m_FullPath;
		}

		public override int GetHashCode()
		{
			return m_FullPath.GetHashCode();
		}

		public static bool operator ==(ObmetroTemplateFile a, ObmetroTemplateFile b)
		{
			return object.Equals(a, b);
		}

		public static bool operator !=(ObmetroTemplateFile a, ObmetroTemplateFile b)
		{
			return !object.Equals(a, b);
		}

		private void Read()
		{
			string[] lines = File.ReadAllLines(m_FullPath, Encoding.UTF8);
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if (line.Length == 0 || line[0] == '#')
					continue;
				int eq = line.IndexOf('=');
				string key = eq < 0 ? "" : line.Substring(0, eq).Trim();
				string value = eq < 0 ? "" : line.Substring(eq + 1).Trim();
				if (key == "ShortName" && value.Length > 0)
				{
					m_ShortName = value;
				}
				else if (key == "Style")
				{
					// Name up to the first '|', flag after the last; the start codes between may
					// hold '|' themselves.
					int first = value.IndexOf('|');
					int last = value.LastIndexOf('|');
					string flag = last < 0 ? "" : value.Substring(last + 1).Trim();
					if (first <= 0 || first == last || (flag.Length > 0 && flag != "R"))
						throw Malformed(i, lines[i]);
					m_StyleNames.Add(new ObmetroStyleDef(value.Substring(0, first).Trim(), value.Substring(first + 1, last - first - 1), flag == "R"));
				}
				else
				{
					throw Malformed(i, lines[i]);
				}
			}
			if (m_ShortName == null)
				throw new DBTException("The translator template " + m_FullPath + " has no ShortName.");
		}

		private DBTException Malformed(int index, string line)
		{
			return new DBTException(string.Format("{0}, line {1}: not a ShortName or Style entry: {2}", m_FullPath, index + 1, line));
		}
	}
}
