// Stands in for the braille translator's Word import: reads the main story's paragraphs (style and
// text) of a document the Word stand-in saved. A plain stand-in: it translates nothing.
//
// The format is the Word stand-in's (described in stubs/Office/DocumentFile.cs): a first line
// "WordStandIn 1", then one item a line; "P: <paragraph style>|<text>" starts a paragraph,
// "R: <character style>|<text>" adds a run to it, "Story: <story>" switches story (only Main is
// read here), AutoText/BuildingBlock ... End blocks are skipped, other items and '#' lines are not
// paragraphs. Text escapes: \\ \t \v \uXXXX. A file without the first line is plain text: each line
// a Normal paragraph.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Translator
{
	static class WordDocument
	{
		const string Magic = "WordStandIn 1";

		/// <summary>(paragraph style, text) of each paragraph of the main story.</summary>
		public static List<KeyValuePair<string, string>> ReadParagraphs(string path)
		{
			var paragraphs = new List<KeyValuePair<string, string>>();
			string[] lines = File.ReadAllText(path, Encoding.UTF8).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
			int count = lines.Length > 0 && lines[lines.Length - 1].Length == 0 ? lines.Length - 1 : lines.Length;
			if (count == 0 || lines[0].TrimStart('\uFEFF').Trim() != Magic)
			{
				for (int i = 0; i < count; i++)
					paragraphs.Add(new KeyValuePair<string, string>("Normal", lines[i].TrimStart('\uFEFF')));
				return paragraphs;
			}
			bool main = true, inEntry = false;
			string style = null;
			var text = new StringBuilder();
			for (int i = 1; i < count; i++)
			{
				string line = lines[i];
				if (line.Trim().Length == 0 || line.StartsWith("#"))
					continue;
				if (inEntry)
				{
					inEntry = line.Trim() != "End";
					continue;
				}
				int colon = line.IndexOf(':');
				if (colon < 0)
					continue;
				string key = line.Substring(0, colon).Trim();
				string rest = line.Substring(colon + 1);
				if (rest.StartsWith(" "))
					rest = rest.Substring(1);
				int bar = rest.IndexOf('|');
				switch (key)
				{
					case "Story":
						main = rest.Trim().Equals("Main", StringComparison.OrdinalIgnoreCase);
						break;
					case "AutoText":
					case "BuildingBlock":
						inEntry = true;
						break;
					case "P":
						if (!main || bar < 0)
							break;
						if (style != null)
							paragraphs.Add(new KeyValuePair<string, string>(style, text.ToString()));
						style = rest.Substring(0, bar).Length == 0 ? "Normal" : rest.Substring(0, bar);
						text.Clear().Append(Unescape(rest.Substring(bar + 1)));
						break;
					case "R":
						if (!main || bar < 0)
							break;
						if (style == null)
							style = "Normal";
						text.Append(Unescape(rest.Substring(bar + 1)));
						break;
				}
			}
			if (style != null)
				paragraphs.Add(new KeyValuePair<string, string>(style, text.ToString()));
			return paragraphs;
		}

		static string Unescape(string s)
		{
			var result = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 >= s.Length)
				{
					result.Append(c);
					continue;
				}
				char e = s[++i];
				if (e == 't')
					result.Append('\t');
				else if (e == 'v')
					result.Append('\v');
				else if (e == 'u' && i + 4 < s.Length)
				{
					result.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
					i += 4;
				}
				else
					result.Append(e);
			}
			return result.ToString();
		}
	}
}
