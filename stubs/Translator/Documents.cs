// Stands in for the braille translator's documents: a document made from a Word document and a
// Word style map, kept open until closed. A plain stand-in: it translates nothing. Each paragraph
// keeps its text and gets the translator style its Word paragraph style is mapped to; the document
// is written as lines "[translator style] text" to <output folder>/<name>.txt when created, to
// <name>.prn when printed and to <name>.brf when embossed (<name>: the document's file name without
// its extension).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Translator
{
	class TranslatorDocument
	{
		public string PathName;
		public string TemplateShortName;
		public List<KeyValuePair<string, string>> Paragraphs = new List<KeyValuePair<string, string>>(); // translator style, text

		static readonly Dictionary<string, TranslatorDocument> open = new Dictionary<string, TranslatorDocument>(StringComparer.OrdinalIgnoreCase);

		public string Name
		{
			get
			{
				string file = PathName.Substring(PathName.LastIndexOfAny(new[] { '/', '\\' }) + 1);
				int dot = file.LastIndexOf('.');
				return dot > 0 ? file.Substring(0, dot) : file;
			}
		}

		/// <summary>
		/// Makes the document pathName from the Word document saved at copyPath, mapping its
		/// paragraph styles with the style map file styleMapPath for the template named shortName.
		/// </summary>
		public static TranslatorDocument Create(string pathName, string copyPath, string shortName, string styleMapPath)
		{
			Template template = Template.Find(shortName);
			if (template == null)
				throw new ArgumentException("no translator template is named " + shortName);
			Dictionary<string, string> map = ReadStyleMap(styleMapPath);
			var doc = new TranslatorDocument { PathName = pathName, TemplateShortName = template.ShortName };
			foreach (KeyValuePair<string, string> p in WordDocument.ReadParagraphs(copyPath))
			{
				string style;
				if (!map.TryGetValue(p.Key, out style))
					style = "para";
				// As the add-in does: a name written without its level dot gets it back when only the
				// dotted name is defined.
				if (!template.Styles.Contains(style) && template.Styles.Contains(style + "."))
					style += ".";
				doc.Paragraphs.Add(new KeyValuePair<string, string>(style, p.Value));
			}
			lock (open)
				open[pathName] = doc;
			doc.Write(".txt", null);
			return doc;
		}

		public static TranslatorDocument Find(string pathName)
		{
			lock (open)
			{
				TranslatorDocument doc;
				return open.TryGetValue(pathName ?? "", out doc) ? doc : null;
			}
		}

		public void Close()
		{
			lock (open)
				open.Remove(PathName);
		}

		/// <summary>Writes the document to the output folder; returns the file written.</summary>
		public string Write(string extension, string header)
		{
			var text = new StringBuilder();
			if (header != null)
				text.Append("# ").Append(header).Append('\n');
			foreach (KeyValuePair<string, string> p in Paragraphs)
				text.Append('[').Append(p.Key).Append("] ").Append(p.Value).Append('\n');
			string file = Path.Combine(Server.OutputFolder, Name + extension);
			File.WriteAllText(file, text.ToString(), new UTF8Encoding(false));
			Server.Log("wrote " + file);
			return file;
		}

		/// <summary>
		/// Word style name -> translator style name, from the simple entries of a .mws style map
		/// (User "name" / BuiltIn "name" / AltText, then a { } block with MappedName = "style").
		/// </summary>
		static Dictionary<string, string> ReadStyleMap(string path)
		{
			var map = new Dictionary<string, string>(StringComparer.Ordinal);
			string word = null;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.StartsWith("#") || line == "")
					continue;
				if (line.StartsWith("User"))
					word = line.Substring(4).Trim().Trim('"');
				else if (line.StartsWith("BuiltIn"))
					word = line.Substring(7).Trim().Trim('"');
				else if (line == "AltText")
					word = line;
				else if (line.StartsWith("MappedName") && word != null && line.Contains("="))
					map[word] = line.Substring(line.LastIndexOf('=') + 1).Trim().Trim('"');
				else if (line == "}")
					word = null;
			}
			return map;
		}
	}

	/// <summary>A translator template (*.dxtp): ShortName= and Style=name|start codes|R lines.</summary>
	class Template
	{
		public string ShortName;
		public HashSet<string> Styles = new HashSet<string>(StringComparer.Ordinal);

		public static Template Read(string path)
		{
			var t = new Template();
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				if (line.StartsWith("#"))
					continue;
				if (line.StartsWith("ShortName="))
					t.ShortName = line.Substring(10).Trim();
				else if (line.StartsWith("Style="))
					t.Styles.Add(line.Substring(6).Split('|')[0]);
			}
			return t;
		}

		/// <summary>The template with this short name in the installation's template folders, or null.</summary>
		public static Template Find(string shortName)
		{
			foreach (string dir in Installer.TemplateFolders().Where(Directory.Exists))
			{
				foreach (string file in Directory.GetFiles(dir, "*.dxtp"))
				{
					Template t = Read(file);
					if (t.ShortName == shortName)
						return t;
				}
			}
			return null;
		}
	}
}
