// Stands in for the braille translator's Word import: reads the paragraphs of a document saved by
// the Word stand-in. A plain stand-in: it translates nothing.
using System.Collections.Generic;

namespace Translator
{
	static class WordDocument
	{
		/// <summary>(paragraph style, text) of each paragraph.</summary>
		public static List<KeyValuePair<string, string>> ReadParagraphs(string path)
		{
			var paragraphs = new List<KeyValuePair<string, string>>();
			foreach (string line in System.IO.File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				paragraphs.Add(tab < 0 ? new KeyValuePair<string, string>("Normal", line) : new KeyValuePair<string, string>(line.Substring(0, tab), line.Substring(tab + 1)));
			}
			return paragraphs;
		}
	}
}
