// Stand-in for Word's object model (Microsoft.Office.Interop.Word): the text store behind Range and
// Selection. A story is a list of characters; each character may carry a character style, and each
// paragraph mark ('\r') carries its paragraph's attributes (style and direct paragraph formatting),
// as Word keeps them in the mark. A story always ends with its final paragraph mark, which cannot
// be deleted. Positions are 0-based character offsets, as Word's Start and End.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>Paragraph properties; null fields are not set (inherit from the base style or the defaults).</summary>
    internal sealed class ParaProps
    {
        public WdParagraphAlignment? Alignment;
        public int? KeepTogether;
        public int? KeepWithNext;
        public int? WidowControl;
        public float? LeftIndent;
        public float? LineSpacing;
        public float? SpaceBefore;
        public float? SpaceAfter;
        public WdOutlineLevel? OutlineLevel;

        public ParaProps Clone() { return (ParaProps)MemberwiseClone(); }

        public bool IsEmpty
        {
            get
            {
                return Alignment == null && KeepTogether == null && KeepWithNext == null && WidowControl == null
                    && LeftIndent == null && LineSpacing == null && SpaceBefore == null && SpaceAfter == null
                    && OutlineLevel == null;
            }
        }
    }

    /// <summary>What a paragraph mark carries.</summary>
    internal sealed class ParaAttr
    {
        public string Style;
        public ParaProps Direct;

        public ParaAttr Clone()
        {
            return new ParaAttr { Style = Style, Direct = Direct == null ? null : Direct.Clone() };
        }
    }

    internal sealed class Cell
    {
        public char Ch;
        public string CharStyle;
        public ParaAttr Para;   // only on paragraph marks

        public bool IsMark { get { return Ch == '\r'; } }

        public Cell Clone()
        {
            return new Cell { Ch = Ch, CharStyle = CharStyle, Para = Para == null ? null : Para.Clone() };
        }

        public static Cell Mark(string style)
        {
            return new Cell { Ch = '\r', Para = new ParaAttr { Style = style } };
        }
    }

    /// <summary>Formatted text taken from a document: cells plus the document whose styles they name.</summary>
    internal sealed class Fragment
    {
        public List<Cell> Cells;
        public Document Source;
    }

    internal sealed class Story
    {
        public readonly Document Doc;
        public readonly WdStoryType Type;
        internal readonly List<Cell> Cells = new List<Cell>();
        private readonly List<WeakReference> m_Spans = new List<WeakReference>();
        private List<int> m_WordStarts;   // cached until the text changes

        public Story(Document doc, WdStoryType type, string finalStyle)
        {
            Doc = doc;
            Type = type;
            Cells.Add(Cell.Mark(finalStyle));
        }

        public int Length { get { return Cells.Count; } }

        public string GetText(int s, int e)
        {
            s = Math.Max(0, s);
            e = Math.Min(Length, e);
            StringBuilder sb = new StringBuilder();
            for (int i = s; i < e; i++)
                sb.Append(Cells[i].Ch);
            return sb.ToString();
        }

        /// <summary>Replaces the whole content (used by the file reader); the list must end with a mark.</summary>
        internal void Load(List<Cell> cells)
        {
            if (cells.Count == 0 || !cells[cells.Count - 1].IsMark)
                throw new ArgumentException("A story ends with a paragraph mark.");
            Cells.Clear();
            Cells.AddRange(cells);
            m_WordStarts = null;
            foreach (TextSpan span in LiveSpans())
                span.Clamp();
        }

        internal void Register(TextSpan span)
        {
            if (m_Spans.Count >= 256 && m_Spans.Count % 256 == 0)
                m_Spans.RemoveAll(w => !w.IsAlive);
            m_Spans.Add(new WeakReference(span));
        }

        private List<TextSpan> LiveSpans()
        {
            List<TextSpan> live = new List<TextSpan>();
            m_Spans.RemoveAll(w => !w.IsAlive);
            foreach (WeakReference w in m_Spans)
            {
                TextSpan span = w.Target as TextSpan;
                if (span != null)
                    live.Add(span);
            }
            return live;
        }

        // ---- paragraphs ----

        public int ParaStart(int pos)
        {
            int i = Math.Max(0, Math.Min(pos, Length - 1));
            while (i > 0 && !Cells[i - 1].IsMark)
                i--;
            return i;
        }

        public int ParaMark(int pos)
        {
            int i = Math.Max(0, Math.Min(pos, Length - 1));
            while (!Cells[i].IsMark)
                i++;
            return i;
        }

        public ParaAttr ParaAt(int pos) { return Cells[ParaMark(pos)].Para; }

        /// <summary>The marks of the paragraphs that [s, e) touches (the one at s when collapsed).</summary>
        public List<int> MarksIn(int s, int e)
        {
            List<int> marks = new List<int>();
            if (e <= s)
                e = s + 1;
            int m = ParaMark(s);
            while (true)
            {
                marks.Add(m);
                if (m + 1 >= e || m + 1 >= Length)
                    break;
                m = ParaMark(m + 1);
            }
            return marks;
        }

        // ---- words, as Word counts them: a word runs on through its trailing spaces; each punctuation
        // mark, tab, line break and paragraph mark is a word of its own ----

        internal static bool IsWordChar(char c) { return char.IsLetterOrDigit(c) || c == '\'' || c == '_' || c == '\u2019'; }
        internal static bool IsSpace(char c) { return c == ' ' || c == '\u00A0'; }

        public List<int> WordStarts()
        {
            if (m_WordStarts != null)
                return m_WordStarts;
            List<int> starts = new List<int>();
            int i = 0;
            while (i < Length)
            {
                starts.Add(i);
                char c = Cells[i].Ch;
                if (IsWordChar(c))
                {
                    while (i < Length && IsWordChar(Cells[i].Ch)) i++;
                    while (i < Length && IsSpace(Cells[i].Ch)) i++;
                }
                else if (IsSpace(c))
                {
                    while (i < Length && IsSpace(Cells[i].Ch)) i++;
                }
                else
                {
                    i++;
                    if (!char.IsControl(c))
                        while (i < Length && IsSpace(Cells[i].Ch)) i++;
                }
            }
            m_WordStarts = starts;
            return starts;
        }

        /// <summary>The word containing pos: [start, end).</summary>
        public void WordAt(int pos, out int start, out int end)
        {
            List<int> starts = WordStarts();
            pos = Math.Max(0, Math.Min(pos, Length - 1));
            int k = starts.BinarySearch(pos);
            if (k < 0)
                k = ~k - 1;
            start = starts[k];
            end = k + 1 < starts.Count ? starts[k + 1] : Length;
        }

        // ---- editing ----

        /// <summary>The character style typed text takes at pos: that of the character before it in the same paragraph.</summary>
        public string InheritedCharStyle(int pos)
        {
            if (pos > 0 && pos <= Length && !Cells[pos - 1].IsMark)
                return Cells[pos - 1].CharStyle;
            return null;
        }

        /// <summary>Cells for plain text typed at pos; "\r", "\n" and "\r\n" become paragraph marks.</summary>
        public List<Cell> MakeText(string text, int pos, string charStyle)
        {
            List<Cell> cells = new List<Cell>();
            ParaAttr para = ParaAt(pos);
            for (int i = 0; i < (text ?? "").Length; i++)
            {
                char c = text[i];
                if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    cells.Add(new Cell { Ch = '\r', Para = para.Clone() });
                }
                else
                {
                    cells.Add(new Cell { Ch = c, CharStyle = charStyle });
                }
            }
            return cells;
        }

        public List<Cell> Copy(int s, int e)
        {
            List<Cell> cells = new List<Cell>();
            for (int i = Math.Max(0, s); i < Math.Min(e, Length); i++)
                cells.Add(Cells[i].Clone());
            return cells;
        }

        /// <summary>
        /// Replaces [s, e) by the cells (owned by the story afterwards) and gives the span of what was
        /// inserted. The final paragraph mark stays. With mergeIntoEmpty (formatted text being put
        /// in), cells ending with a paragraph mark that go into an empty paragraph end there: their
        /// last mark's attributes go to that paragraph's mark, so whole paragraphs put into an empty
        /// document give no extra empty paragraph.
        /// </summary>
        public void Replace(int s, int e, List<Cell> cells, out int newStart, out int newEnd, bool mergeIntoEmpty = false)
        {
            s = Math.Max(0, Math.Min(s, Length));
            e = Math.Max(0, Math.Min(e, Length));
            if (s > e) { int t = s; s = e; e = t; }
            if (e > Length - 1) e = Length - 1;
            if (s > e) s = e;
            m_WordStarts = null;
            if (e > s)
            {
                Cells.RemoveRange(s, e - s);
                foreach (TextSpan span in LiveSpans())
                    span.OnDelete(s, e);
            }
            int n = cells.Count;
            bool merged = false;
            if (mergeIntoEmpty && n > 0 && cells[n - 1].IsMark && Cells[s].IsMark && ParaStart(s) == s)
            {
                Cells[s].Para = cells[n - 1].Para;
                cells.RemoveAt(n - 1);
                n--;
                merged = true;
            }
            Cells.InsertRange(s, cells);
            if (n > 0)
            {
                foreach (TextSpan span in LiveSpans())
                    span.OnInsert(s, n);
            }
            newStart = s;
            newEnd = s + n + (merged ? 1 : 0);
            Doc.OnContentChanged();
        }

        /// <summary>Formatting changed without text changing.</summary>
        public void Touch() { Doc.OnContentChanged(); }
    }
}
