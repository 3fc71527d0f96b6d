// Stands in for the braille translator's documents: a document made from a Word document and a
// Word style map, kept open until closed. A plain stand-in: it translates nothing. The Word document
// is read with the Word stand-in (stubs/Office). Each paragraph of its main story keeps its text and
// gets the translator style its Word paragraph style is mapped to; a run in a Word character style
// that is mapped shows inline as {<translator style>|<text>} (unmapped runs stay plain). The document
// is written as lines "[translator style] text" to <output folder>/<name>.txt when created, to
// <name>.prn when printed and to <name>.brf when embossed (<name>: the document's file name without
// its extension).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Word;
using VeldeZo.SYRERIO;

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
		/// paragraph and character styles with the style map file styleMapPath for the template
		/// named shortName.
		/// </summary>
		public static TranslatorDocument Create(string pathName, string copyPath, string shortName, string styleMapPath)
		{
			ObmetroTemplateFile template = FindTemplate(shortName);
			if (template == null)
				throw new ArgumentException("no translator template is named " + shortName);
			Dictionary<string, string> map = ReadStyleMap(styleMapPath);
			var doc = new TranslatorDocument { PathName = pathName, TemplateShortName = template.ShortName };
			_Application word = new Application();
			try
			{
				foreach (Paragraph p in word.Documents.Open(copyPath).Paragraphs)
				{
					var text = new StringBuilder();
					foreach (TextRun run in p.Runs)
					{
						string style = run.CharacterStyle == null ? null : Mapped(map, template, run.CharacterStyle, null);
						text.Append(style == null ? run.Text : "{" + style + "|" + run.Text + "}");
					}
					doc.Paragraphs.Add(new KeyValuePair<string, string>(Mapped(map, template, ((Style)p.get_Style()).NameLocal, "para"), text.ToString()));
				}
			}
			finally
			{
				word.Quit();
			}
			lock (open)
				open[pathName] = doc;
			doc.Write(".txt", null);
			return doc;
		}

		/// <summary>The translator style wordStyle is mapped to, or otherwise.</summary>
		static string Mapped(Dictionary<string, string> map, ObmetroTemplateFile template, string wordStyle, string otherwise)
		{
			string style;
			if (!map.TryGetValue(wordStyle, out style))
				style = otherwise;
			// As the add-in does: a name written without its level dot gets it back when only the
			// dotted name is defined.
			if (style != null && template.StyleNames.Def(style) == null && template.StyleNames.Def(style + ".") != null)
				style += ".";
			return style;
		}

		/// <summary>The template with this short name in the installation's template folders, or null.</summary>
		static ObmetroTemplateFile FindTemplate(string shortName)
		{
			foreach (string dir in Installer.TemplateFolders().Where(Directory.Exists))
			{
				foreach (string file in Directory.GetFiles(dir, "*.dxtp"))
				{
					ObmetroTemplateFile t = new ObmetroTemplateFile(null, file, (int)ObmetroTemplateFile.eLocation.MY_DBT_TEMPLATES);
					if (t.ShortName == shortName)
						return t;
				}
			}
			return null;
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
}
