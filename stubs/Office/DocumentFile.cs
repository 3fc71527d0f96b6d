// Stand-in for Word's object model (Microsoft.Office.Interop.Word): reading and writing documents and
// templates. Word's own file formats are not used; every format (.doc, .docx, .dot, .dotx ...) is
// this plain text format, except the text formats (.txt), which hold the main story's paragraphs
// only, one a line.
//
// THE FORMAT (UTF-8; one item a line; blank lines and lines starting with '#' are ignored):
//   WordStandIn 1                        first line (a file without it is read as plain text)
//   Template: <name or full path>        the attached template (documents); a name is looked up in
//                                        the user templates folder, then the startup folder;
//                                        none or not found: Normal
//   Property: <name>|String|<value>      a custom property (a string, the only type SWIFT adds)
//   Variable: <name>|<value>             a document variable
//   Style: <name>|<type>|<definition>    a style, added or (for one already there, e.g. a built-in
//                                        one) redefined; type paragraph, character, table or list;
//                                        definition "key=value;..." with keys base, next (style
//                                        names), font, size, bold, italic, underline (a WdUnderline
//                                        number), superscript, color (a WdColor number), align (left,
//                                        center, right), indent, spacing (line spacing), before, after
//                                        (points), outline (1-9, 10 body text), widow, keeptogether,
//                                        keepnext (flags are 1 or 0)
//   Story: <story>                       the following paragraphs go to this story: Main (where they
//                                        go first), PrimaryHeader, PrimaryFooter
//   P: <paragraph style>|<text>          starts a paragraph; the text is its first run, without a
//                                        character style
//   R: <character style>|<text>          another run of the paragraph (an empty style: none)
//   Format: <key=value;...>              the paragraph's direct formatting (the paragraph keys above)
//   AutoText: <name>                     templates: the lines up to "End" are an AutoText entry's
//   BuildingBlock: <name>                content (likewise a building block's). Every paragraph but
//   End                                  the last ends with a paragraph mark; the last gives only its
//                                        runs (end with an empty "P: |" to end with a mark); R lines
//                                        before any P line are such runs
// Each story's last paragraph ends with the story's final paragraph mark. Styles come before the
// paragraphs that use them; a paragraph style the document lacks reads as Normal, a character
// style it lacks as none. Names contain no '|'. In text and values a backslash escapes: \\ is a
// backslash, \t a tab, \v a manual line break (Word's character 11), \uXXXX any other character.
// Written files list the styles that are not built-in or differ from Word's built-in definition.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    internal static class DocumentFile
    {
        internal const string Magic = "WordStandIn 1";

        private static readonly Dictionary<string, WdStoryType> s_Stories = new Dictionary<string, WdStoryType>(StringComparer.OrdinalIgnoreCase)
        {
            { "Main", WdStoryType.wdMainTextStory },
            { "PrimaryHeader", WdStoryType.wdPrimaryHeaderStory },
            { "PrimaryFooter", WdStoryType.wdPrimaryFooterStory },
        };

        /// <summary>Word's WdSaveFormat for a file name's extension.</summary>
        internal static int FormatOf(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".dot": return (int)WdSaveFormat.wdFormatTemplate;
                case ".txt": return (int)WdSaveFormat.wdFormatText;
                case ".docx": return (int)WdSaveFormat.wdFormatXMLDocument;
                case ".dotx": return (int)WdSaveFormat.wdFormatXMLTemplate;
                default: return (int)WdSaveFormat.wdFormatDocument;
            }
        }

        private static bool IsPlainText(int format)
        {
            return format == (int)WdSaveFormat.wdFormatText;
        }

        // ---- reading ----

        private sealed class PPara
        {
            public string Style;
            public ParaProps Direct;
            public readonly List<Cell> Runs = new List<Cell>();
        }

        internal static void ReadDocument(Document doc, string path)
        {
            doc.Quietly(() => Read(doc, null, path));
        }

        internal static void ReadTemplate(Template template, string path)
        {
            template.Content.Quietly(() => Read(template.Content, template, path));
        }

        private static void Read(Document doc, Template template, string path)
        {
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            if (lines.Length == 0 || lines[0].TrimStart('\uFEFF').Trim() != Magic)
            {
                ReadPlain(doc, lines);
                return;
            }
            Dictionary<WdStoryType, List<PPara>> stories = new Dictionary<WdStoryType, List<PPara>>();
            List<PPara> target = stories[WdStoryType.wdMainTextStory] = new List<PPara>();
            List<PPara> entry = null;
            string entryName = null;
            bool entryIsBlock = false;
            for (int n = 1; n < lines.Length; n++)
            {
                string line = lines[n];
                if (line.Trim().Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    continue;
                try
                {
                    if (line.Trim() == "End")
                    {
                        if (entry == null)
                            throw new FormatException("End without AutoText or BuildingBlock");
                        template.AddEntry(entryIsBlock, entryName, EntryCells(entry));
                        entry = null;
                        continue;
                    }
                    int colon = line.IndexOf(':');
                    if (colon < 0)
                        throw new FormatException("Expected 'Key: value'");
                    string key = line.Substring(0, colon).Trim();
                    string rest = line.Substring(colon + 1);
                    if (rest.StartsWith(" ", StringComparison.Ordinal))
                        rest = rest.Substring(1);
                    List<PPara> paras = entry ?? target;
                    switch (key)
                    {
                        case "P":
                            {
                                string[] f = Split(rest, 2);
                                PPara p = new PPara { Style = f[0] };
                                AddRun(p, null, Unescape(f[1]));
                                paras.Add(p);
                                break;
                            }
                        case "R":
                            {
                                string[] f = Split(rest, 2);
                                if (paras.Count == 0)
                                    paras.Add(new PPara { Style = Styles.NormalName });
                                AddRun(paras[paras.Count - 1], f[0].Length == 0 ? null : f[0], Unescape(f[1]));
                                break;
                            }
                        case "Format":
                            {
                                if (paras.Count == 0)
                                    throw new FormatException("Format before any paragraph");
                                PPara p = paras[paras.Count - 1];
                                if (p.Direct == null)
                                    p.Direct = new ParaProps();
                                foreach (KeyValuePair<string, string> kv in Style.ParseKeyValues(rest))
                                {
                                    if (!Style.ApplyPara(p.Direct, kv.Key, kv.Value))
                                        throw new FormatException("Unknown paragraph property: " + kv.Key);
                                }
                                break;
                            }
                        case "Story":
                            {
                                WdStoryType t;
                                if (entry != null || !s_Stories.TryGetValue(rest.Trim(), out t))
                                    throw new FormatException("Unknown story: " + rest);
                                if (!stories.TryGetValue(t, out target))
                                    target = stories[t] = new List<PPara>();
                                break;
                            }
                        case "Style":
                            {
                                string[] f = Split(rest, 3);
                                doc.Styles.Define(f[0].Trim(), Style.ParseType(f[1]), f[2]);
                                break;
                            }
                        case "Property":
                            {
                                string[] f = Split(rest, 3);
                                if (!f[1].Trim().Equals("String", StringComparison.OrdinalIgnoreCase))
                                    throw new FormatException("Unknown property type: " + f[1]);
                                doc.CustomProps.Load(f[0], Unescape(f[2]));
                                break;
                            }
                        case "Variable":
                            {
                                string[] f = Split(rest, 2);
                                object value = Unescape(f[1]);
                                doc.Variables.Add(f[0], ref value);
                                break;
                            }
                        case "Template":
                            if (template == null && rest.Trim().Length > 0)
                                doc.AttachQuietly(doc.App.FindTemplate(rest.Trim()) ?? doc.App.NormalTemplate);
                            break;
                        case "AutoText":
                        case "BuildingBlock":
                            if (template == null)
                                throw new FormatException(key + " entries belong in templates");
                            if (entry != null)
                                throw new FormatException("Missing End");
                            entry = new List<PPara>();
                            entryName = rest.Trim();
                            entryIsBlock = key == "BuildingBlock";
                            break;
                        default:
                            throw new FormatException("Unknown key: " + key);
                    }
                }
                catch (FormatException e)
                {
                    throw new FormatException(string.Format("{0}({1}): {2}", path, n + 1, e.Message), e);
                }
            }
            if (entry != null)
                throw new FormatException(path + ": missing End");
            foreach (KeyValuePair<WdStoryType, List<PPara>> kv in stories)
            {
                if (kv.Value.Count > 0)
                    doc.GetStory(kv.Key).Load(StoryCells(kv.Value));
            }
            CheckStyles(doc);
        }

        private static void ReadPlain(Document doc, string[] lines)
        {
            List<PPara> paras = new List<PPara>();
            foreach (string line in lines)
            {
                PPara p = new PPara { Style = Styles.NormalName };
                AddRun(p, null, line.TrimStart('\uFEFF'));
                paras.Add(p);
            }
            if (paras.Count > 0)
                doc.Main.Load(StoryCells(paras));
        }

        private static string[] Split(string s, int parts)
        {
            string[] f = s.Split(new[] { '|' }, parts);
            if (f.Length != parts)
                throw new FormatException("Expected " + parts + " fields separated by '|'");
            return f;
        }

        private static void AddRun(PPara p, string charStyle, string text)
        {
            foreach (char c in text)
            {
                if (c == '\r' || c == '\n')
                    throw new FormatException("A paragraph mark inside a run");
                p.Runs.Add(new Cell { Ch = c, CharStyle = charStyle });
            }
        }

        private static Cell MarkOf(PPara p)
        {
            return new Cell { Ch = '\r', Para = new ParaAttr { Style = p.Style.Length == 0 ? Styles.NormalName : p.Style, Direct = p.Direct } };
        }

        private static List<Cell> StoryCells(List<PPara> paras)
        {
            List<Cell> cells = new List<Cell>();
            foreach (PPara p in paras)
            {
                cells.AddRange(p.Runs);
                cells.Add(MarkOf(p));
            }
            return cells;
        }

        private static List<Cell> EntryCells(List<PPara> paras)
        {
            List<Cell> cells = new List<Cell>();
            for (int i = 0; i < paras.Count; i++)
            {
                cells.AddRange(paras[i].Runs);
                if (i < paras.Count - 1)
                    cells.Add(MarkOf(paras[i]));
            }
            return cells;
        }

        /// <summary>Styles the document lacks: paragraphs read as Normal, characters as none.</summary>
        private static void CheckStyles(Document doc)
        {
            foreach (Story story in doc.AllStories())
            {
                foreach (Cell c in story.Cells)
                {
                    if (c.CharStyle != null)
                    {
                        Style st = doc.Styles.Find(c.CharStyle);
                        c.CharStyle = st == null ? null : st.NameLocal;
                    }
                    if (c.Para != null)
                    {
                        Style st = doc.Styles.Find(c.Para.Style);
                        c.Para.Style = st == null ? Styles.NormalName : st.NameLocal;
                    }
                }
            }
        }

        internal static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0)
                return s;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (i + 1 >= s.Length)
                    throw new FormatException("A lone backslash at the end of the text");
                char e = s[++i];
                switch (e)
                {
                    case '\\': sb.Append('\\'); break;
                    case 't': sb.Append('\t'); break;
                    case 'v': sb.Append('\v'); break;
                    case 'u':
                        if (i + 4 >= s.Length)
                            throw new FormatException("\\u needs four hex digits");
                        sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        i += 4;
                        break;
                    default: throw new FormatException("Unknown escape \\" + e);
                }
            }
            return sb.ToString();
        }

        internal static string Escape(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == '\\') sb.Append("\\\\");
                else if (c == '\t') sb.Append("\\t");
                else if (c == '\v') sb.Append("\\v");
                else if (char.IsControl(c) || c == '\u2028' || c == '\u2029') sb.Append("\\u").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
                else sb.Append(c);
            }
            return sb.ToString();
        }

        // ---- writing ----

        internal static void Write(Document doc, string path, int format)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                throw TextSpan.Error(5174, "This file could not be found. (" + path + ")");
            if (IsPlainText(format))
            {
                StringBuilder text = new StringBuilder();
                foreach (Cell c in doc.Main.Cells)
                    text.Append(c.IsMark ? "\r\n" : c.Ch.ToString());
                File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
                return;
            }
            List<string> lines = new List<string> { Magic, "# A document of the Word stand-in; its format is described in the stand-in's DocumentFile." };
            Template t = doc.Attached;
            if (t != doc.App.NormalTemplate)
                lines.Add("Template: " + TemplateReference(doc.App, t));
            foreach (DocumentPropertyItem p in doc.CustomProps.All)
                lines.Add("Property: " + p.Name + "|String|" + Escape((string)p.Value));
            foreach (Variable v in doc.Variables.All)
                lines.Add("Variable: " + v.Name + "|" + Escape(v.Value));
            foreach (Style st in doc.Styles.All)
            {
                string def = st.Definition();
                if (!st.BuiltIn || def != Styles.BuiltInDefinition(st.NameLocal))
                    lines.Add("Style: " + st.NameLocal + "|" + Style.TypeName(st.Type) + "|" + def);
            }
            foreach (Story story in doc.AllStories())
            {
                if (story.Type != WdStoryType.wdMainTextStory)
                {
                    if (story.Length <= 1)
                        continue;
                    foreach (KeyValuePair<string, WdStoryType> kv in s_Stories)
                    {
                        if (kv.Value == story.Type)
                            lines.Add("Story: " + kv.Key);
                    }
                }
                WriteStory(lines, story);
            }
            File.WriteAllLines(path, lines.ToArray(), new UTF8Encoding(false));
        }

        private static string TemplateReference(_Application app, Template t)
        {
            string dir = Path.GetDirectoryName(t.FullName);
            foreach (WdDefaultFilePath where in new[] { WdDefaultFilePath.wdUserTemplatesPath, WdDefaultFilePath.wdStartupPath })
            {
                if (string.Equals(dir, app.OptionsInternal.PathOf(where), StringComparison.OrdinalIgnoreCase))
                    return t.Name;
            }
            return t.FullName;
        }

        private static void WriteStory(List<string> lines, Story story)
        {
            int start = 0;
            for (int i = 0; i < story.Length; i++)
            {
                Cell mark = story.Cells[i];
                if (!mark.IsMark)
                    continue;
                int j = start;
                StringBuilder first = new StringBuilder();
                while (j < i && story.Cells[j].CharStyle == null)
                    first.Append(story.Cells[j++].Ch);
                lines.Add("P: " + mark.Para.Style + "|" + Escape(first.ToString()));
                if (mark.Para.Direct != null && !mark.Para.Direct.IsEmpty)
                {
                    List<string> kv = new List<string>();
                    Style.AppendPara(kv, mark.Para.Direct);
                    lines.Add("Format: " + string.Join(";", kv.ToArray()));
                }
                while (j < i)
                {
                    string cs = story.Cells[j].CharStyle;
                    StringBuilder run = new StringBuilder();
                    while (j < i && story.Cells[j].CharStyle == cs)
                        run.Append(story.Cells[j++].Ch);
                    lines.Add("R: " + (cs ?? "") + "|" + Escape(run.ToString()));
                }
                start = i + 1;
            }
        }
    }
}
