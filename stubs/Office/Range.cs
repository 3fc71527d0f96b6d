// Stand-in for Word's object model (Microsoft.Office.Interop.Word): Range and Selection over a story's
// text, with Characters, Words, Paragraphs, ParagraphFormat and ListFormat. TextSpan holds what the
// two share (Word's Range and Selection have these members each); live spans follow edits made
// elsewhere in their story, as Word's do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public abstract class TextSpan
    {
        internal readonly Story Story;
        private int m_Start;
        private int m_End;

        internal TextSpan(Story story, int start, int end)
        {
            Story = story;
            m_Start = start;
            m_End = end;
            Clamp();
            story.Register(this);
        }

        internal static int Arg(object o, int dflt)
        {
            return (o == null || o is Missing) ? dflt : Convert.ToInt32(o);
        }

        internal static COMException Error(int number, string message)
        {
            return new COMException(message, unchecked((int)0x800A0000) | number);
        }

        // ---- span bookkeeping ----

        /// <summary>An insertion point of a selection stays before the final paragraph mark.</summary>
        internal virtual bool KeepBeforeFinalMark { get { return false; } }

        internal void Clamp()
        {
            m_Start = Math.Max(0, Math.Min(m_Start, Story.Length));
            m_End = Math.Max(m_Start, Math.Min(m_End, Story.Length));
            if (KeepBeforeFinalMark && m_Start == m_End && m_Start >= Story.Length)
                m_Start = m_End = Story.Length - 1;
        }

        internal void OnInsert(int pos, int n)
        {
            bool collapsed = m_Start == m_End;
            if (m_Start >= pos) m_Start += n;
            if (m_End > pos || (collapsed && m_End == pos)) m_End += n;
            Clamp();
        }

        internal void OnDelete(int s, int e)
        {
            m_Start = m_Start <= s ? m_Start : (m_Start >= e ? m_Start - (e - s) : s);
            m_End = m_End <= s ? m_End : (m_End >= e ? m_End - (e - s) : s);
            Clamp();
        }

        internal void SetSpan(int start, int end)
        {
            if (start > end) { int t = start; start = end; end = t; }
            m_Start = start;
            m_End = end;
            Clamp();
            OnMoved();
        }

        internal virtual void OnMoved() { }

        internal bool Collapsed { get { return m_Start == m_End; } }

        // ---- Word's members ----

        public int Start { get { return m_Start; } }
        public int End { get { return m_End; } }

        public void SetRange(int Start, int End) { SetSpan(Start, End); }

        public string Text
        {
            get { return ReadText(); }
            set
            {
                int s, e;
                Story.Replace(m_Start, m_End, Story.MakeText(value, m_Start, Story.InheritedCharStyle(m_Start)), out s, out e);
                SetSpan(s, e);
            }
        }

        internal virtual string ReadText() { return Story.GetText(m_Start, m_End); }

        public Characters Characters { get { return new Characters(Story, m_Start, m_End); } }
        public Words Words { get { return new Words(Story, m_Start, m_End); } }
        public Paragraphs Paragraphs { get { return new Paragraphs(Story, m_Start, m_End); } }
        public ListFormat ListFormat { get { return new ListFormat(); } }

        public ParagraphFormat ParagraphFormat { get { return new ParagraphFormat(Story, m_Start, m_End); } }

        /// <summary>The same text with its formatting; setting it puts a copy of another range here.</summary>
        public Range FormattedText
        {
            get { return new Range(Story, m_Start, m_End); }
            set { PutFragment(value.TakeFragment()); }
        }

        internal Fragment TakeFragment()
        {
            return new Fragment { Cells = Story.Copy(m_Start, m_End), Source = Story.Doc };
        }

        /// <summary>Inserts formatted cells in place of the span, which then covers them.</summary>
        internal void PutFragment(Fragment f)
        {
            int s, e;
            Story.Replace(m_Start, m_End, Story.Doc.ImportFragment(f), out s, out e, true);
            SetSpan(s, e);
        }

        /// <summary>
        /// The character style when one covers the whole span, else the paragraph style when the
        /// paragraphs share one, else null. An insertion point reports the style of the character
        /// after it.
        /// </summary>
        public object get_Style()
        {
            Styles styles = Story.Doc.Styles;
            if (Collapsed)
            {
                Cell c = Story.Cells[Math.Min(m_Start, Story.Length - 1)];
                if (!c.IsMark && c.CharStyle != null)
                    return styles.Find(c.CharStyle);
                return styles.Find(Story.ParaAt(m_Start).Style);
            }
            string charStyle = null;
            bool any = false, mixed = false;
            for (int i = m_Start; i < m_End; i++)
            {
                Cell c = Story.Cells[i];
                if (c.IsMark)
                    continue;
                if (!any) { charStyle = c.CharStyle; any = true; }
                else if (c.CharStyle != charStyle) { mixed = true; break; }
            }
            if (mixed)
                return null;
            if (charStyle != null)
                return styles.Find(charStyle);
            string paraStyle = null;
            foreach (int m in Story.MarksIn(m_Start, m_End))
            {
                string st = Story.Cells[m].Para.Style;
                if (paraStyle == null) paraStyle = st;
                else if (paraStyle != st) return null;
            }
            return styles.Find(paraStyle);
        }

        /// <summary>
        /// Applies a style given by name or as a Style. A style the document lacks throws
        /// COMException from here (Word's error 5834).
        /// </summary>
        public void set_Style(ref object prop)
        {
            Style style = Story.Doc.Styles.Resolve(prop);
            if (style == null)
                throw new COMException("Item with specified name does not exist.", unchecked((int)0x800A16CA));
            ApplyStyle(style);
        }

        /// <summary>
        /// A character style at an insertion point goes to the word around it; outside a word it
        /// changes nothing (Word keeps it for the text typed next; nothing here types after it).
        /// </summary>
        internal void ApplyStyle(Style style)
        {
            if (style.Type == WdStyleType.wdStyleTypeCharacter)
            {
                int s = m_Start, e = m_End;
                if (Collapsed && !InsideWord(out s, out e))
                    return;
                for (int i = s; i < e; i++)
                {
                    if (!Story.Cells[i].IsMark)
                        Story.Cells[i].CharStyle = style.NameLocal;
                }
            }
            else if (style.Type == WdStyleType.wdStyleTypeParagraph)
            {
                foreach (int m in Story.MarksIn(m_Start, m_End))
                {
                    Story.Cells[m].Para.Style = style.NameLocal;
                    Story.Cells[m].Para.Direct = null;
                }
            }
            else
            {
                return;   // table and list styles do not apply to text here
            }
            Story.Touch();
        }

        /// <summary>When the insertion point is inside a word: the word's letters (without its trailing spaces).</summary>
        private bool InsideWord(out int s, out int e)
        {
            Story.WordAt(m_Start, out s, out e);
            while (e > s && !Story.IsWordChar(Story.Cells[e - 1].Ch))
                e--;
            return e > s && s < m_Start && m_Start < e && Story.IsWordChar(Story.Cells[s].Ch);
        }

        /// <summary>Removes character styles (at an insertion point: from the word around it, as ApplyStyle).</summary>
        public void ClearCharacterStyle()
        {
            int s = m_Start, e = m_End;
            if (Collapsed && !InsideWord(out s, out e))
                return;
            for (int i = s; i < e; i++)
                Story.Cells[i].CharStyle = null;
            Story.Touch();
        }

        /// <summary>Word's Clear Formatting: the paragraphs become Normal without direct formatting, the characters lose their character styles.</summary>
        public void ClearFormatting()
        {
            foreach (int m in Story.MarksIn(m_Start, m_End))
            {
                Story.Cells[m].Para.Style = Styles.NormalName;
                Story.Cells[m].Para.Direct = null;
            }
            ClearCharacterStyle();
            Story.Touch();
        }

        /// <summary>Widens the span to whole words (wdWord, the unit SWIFT expands by); gives the number of characters added.</summary>
        public int Expand(ref object Unit)
        {
            if (Arg(Unit, (int)WdUnits.wdWord) != (int)WdUnits.wdWord)
                throw Error(5843, "Bad parameter");
            int s, e, ws, we;
            Story.WordAt(m_Start, out s, out we);
            Story.WordAt(Math.Max(m_Start, m_End - 1), out ws, out e);
            e = Math.Max(m_End, e);
            int added = (m_Start - s) + (e - m_End);
            SetSpan(s, e);
            return added;
        }

        /// <summary>Appends text at the end of the span (before the final paragraph mark) and extends the span over it.</summary>
        public void InsertAfter(string Text)
        {
            int pos = Math.Min(m_End, Story.Length - 1);
            int start = m_Start;
            int s, e;
            Story.Replace(pos, pos, Story.MakeText(Text, pos, Story.InheritedCharStyle(pos)), out s, out e);
            SetSpan(Math.Min(start, s), e);
        }

        /// <summary>
        /// Deletes the span (SWIFT deletes what WholeStory selected) and gives 1; the final paragraph
        /// mark is never deleted. Unit and Count are not used: an insertion point deletes nothing here.
        /// </summary>
        public int Delete(ref object Unit, ref object Count)
        {
            if (Collapsed)
                return 0;
            int s, e;
            Story.Replace(m_Start, m_End, new List<Cell>(), out s, out e);
            SetSpan(s, s);
            return 1;
        }

        public void WholeStory() { SetSpan(0, Story.Length); }

        /// <summary>Puts the span's formatted text on the application's clipboard (the model's own, not the system's).</summary>
        public void Copy()
        {
            Story.Doc.App.Clipboard = TakeFragment();
        }

        /// <summary>Replaces the span by the clipboard's content; the span collapses after it.</summary>
        public void Paste()
        {
            Fragment f = Story.Doc.App.Clipboard;
            if (f == null)
                throw Error(4605, "This method or property is not available because the Clipboard is empty or not valid.");
            Fragment copy = new Fragment { Source = f.Source, Cells = new List<Cell>() };
            foreach (Cell c in f.Cells)
                copy.Cells.Add(c.Clone());
            PutFragment(copy);
            SetSpan(m_End, m_End);
        }

        /// <summary>Makes the span the selection of its document's window (main story only).</summary>
        public void Select()
        {
            if (Story.Type != WdStoryType.wdMainTextStory)
                throw Error(4605, "This method or property is not available because the object refers to a header or footer.");
            Story.Doc.ActiveWindow.Selection.SetSpan(m_Start, m_End);
        }
    }

    public class Range : TextSpan
    {
        internal Range(Story story, int start, int end) : base(story, start, end) { }
    }

    /// <summary>
    /// A window's selection in the document's main story. An insertion point stays before the final
    /// paragraph mark; the selection may extend over it.
    /// </summary>
    public class Selection : TextSpan
    {
        internal Selection(Story story) : base(story, 0, 0) { }

        internal override bool KeepBeforeFinalMark { get { return true; } }

        /// <summary>As in Word, an insertion point's Text is the character after it.</summary>
        internal override string ReadText()
        {
            return Collapsed ? Story.GetText(Start, Start + 1) : base.ReadText();
        }

        internal override void OnMoved() { Story.Doc.App.RaiseChanged(Story.Doc); }

        public object Style { get { return get_Style(); } }

        public Range Range { get { return new Range(Story, Start, End); } }

        /// <summary>Moves right by characters or words (Unit), or extends the selection (Extend = wdExtend); gives the units moved.</summary>
        public int MoveRight(ref object Unit, ref object Count, ref object Extend)
        {
            int unit = Arg(Unit, (int)WdUnits.wdCharacter);
            int count = Arg(Count, 1);
            bool extend = Arg(Extend, (int)WdMovementType.wdMove) == (int)WdMovementType.wdExtend;
            if (unit != (int)WdUnits.wdCharacter && unit != (int)WdUnits.wdWord)
                throw Error(5843, "Bad parameter");
            int limit = extend ? Story.Length : Story.Length - 1;
            int pos = End;
            int moved = 0;
            List<int> starts = unit == (int)WdUnits.wdWord ? Story.WordStarts() : null;
            for (int i = 0; i < count; i++)
            {
                int next;
                if (unit == (int)WdUnits.wdCharacter)
                {
                    next = pos + 1;
                }
                else
                {
                    int k = starts.BinarySearch(pos + 1);
                    if (k < 0) k = ~k;
                    next = k < starts.Count ? starts[k] : Story.Length;
                }
                if (next > limit)
                    break;
                pos = next;
                moved++;
            }
            if (extend)
                SetSpan(Start, pos);
            else
                SetSpan(pos, pos);
            return moved;
        }

        /// <summary>Moves to (or extends to) the start of the story (wdStory, the unit SWIFT uses); gives the characters moved.</summary>
        public int HomeKey(ref object Unit, ref object Extend)
        {
            if (Arg(Unit, 0) != (int)WdUnits.wdStory)
                throw Error(5843, "Bad parameter");
            bool extend = Arg(Extend, (int)WdMovementType.wdMove) == (int)WdMovementType.wdExtend;
            int moved = Start;
            SetSpan(0, extend ? End : 0);
            return moved;
        }

        /// <summary>Types text in place of the selection; typing carries on the character style before it.</summary>
        public void TypeText(string Text)
        {
            int s, e;
            Story.Replace(Start, End, Story.MakeText(Text, Start, Story.InheritedCharStyle(Start)), out s, out e);
            SetSpan(e, e);
        }

        /// <summary>
        /// Starts a new paragraph at the selection. At the end of a paragraph the new one takes the
        /// style's next paragraph style.
        /// </summary>
        public void TypeParagraph()
        {
            int s, e;
            Story.Replace(Start, End, new List<Cell>(), out s, out e);
            int pos = s;
            int mark = Story.ParaMark(pos);
            ParaAttr attr = Story.Cells[mark].Para;
            Story.Replace(pos, pos, new List<Cell> { new Cell { Ch = '\r', Para = attr.Clone() } }, out s, out e);
            if (pos == mark)
            {
                // The original mark now ends the new, empty paragraph after the one typed in.
                Style st = Story.Doc.Styles.Find(attr.Style);
                Style next = st == null ? null : st.NextStyle;
                if (next != null && next != st)
                {
                    attr.Style = next.NameLocal;
                    attr.Direct = null;
                }
            }
            SetSpan(e, e);
        }
    }

    /// <summary>Characters of a range, 1-based; an insertion point has one (the character after it).</summary>
    public class Characters
    {
        private readonly Story m_Story;
        private readonly int m_Start;
        private readonly int m_End;

        internal Characters(Story story, int start, int end)
        {
            m_Story = story;
            m_Start = start;
            m_End = end > start ? end : Math.Min(start + 1, story.Length);
        }

        public int Count { get { return m_End - m_Start; } }

        public Range this[int Index]
        {
            get
            {
                if (Index < 1 || Index > Count)
                    throw TextSpan.Error(5941, "The requested member of the collection does not exist.");
                return new Range(m_Story, m_Start + Index - 1, m_Start + Index);
            }
        }
    }

    /// <summary>The whole words a range touches, 1-based; an insertion point has the word it is in.</summary>
    public class Words
    {
        private readonly Story m_Story;
        private readonly List<int[]> m_Words = new List<int[]>();

        internal Words(Story story, int start, int end)
        {
            m_Story = story;
            List<int> starts = story.WordStarts();
            if (end <= start)
                end = start + 1;
            for (int k = 0; k < starts.Count; k++)
            {
                int ws = starts[k];
                int we = k + 1 < starts.Count ? starts[k + 1] : story.Length;
                if (we > start && ws < end)
                    m_Words.Add(new[] { ws, we });
            }
        }

        public Range this[int Index]
        {
            get
            {
                if (Index < 1 || Index > m_Words.Count)
                    throw TextSpan.Error(5941, "The requested member of the collection does not exist.");
                return new Range(m_Story, m_Words[Index - 1][0], m_Words[Index - 1][1]);
            }
        }
    }

    /// <summary>The paragraphs a range touches, 1-based.</summary>
    public class Paragraphs : IEnumerable
    {
        private readonly Story m_Story;
        private readonly List<int> m_Marks;

        internal Paragraphs(Story story, int start, int end)
        {
            m_Story = story;
            m_Marks = story.MarksIn(start, end);
        }

        public Paragraph this[int Index]
        {
            get
            {
                if (Index < 1 || Index > m_Marks.Count)
                    throw TextSpan.Error(5941, "The requested member of the collection does not exist.");
                int mark = m_Marks[Index - 1];
                return new Paragraph(m_Story, m_Story.ParaStart(mark), mark);
            }
        }

        public IEnumerator GetEnumerator()
        {
            List<Paragraph> list = new List<Paragraph>();
            for (int i = 1; i <= m_Marks.Count; i++)
                list.Add(this[i]);
            return list.GetEnumerator();
        }
    }

    /// <summary>A run of a paragraph's text with one character style (stand-in addition for a host window).</summary>
    public class TextRun
    {
        internal TextRun(int start, string text, string characterStyle)
        {
            Start = start;
            Text = text;
            CharacterStyle = characterStyle;
        }

        public int Start { get; private set; }
        public string Text { get; private set; }
        /// <summary>The character style's name, or null for none.</summary>
        public string CharacterStyle { get; private set; }
    }

    public class Paragraph
    {
        private readonly Story m_Story;
        private readonly int m_Start;
        private readonly int m_Mark;

        internal Paragraph(Story story, int start, int mark)
        {
            m_Story = story;
            m_Start = start;
            m_Mark = mark;
        }

        /// <summary>The paragraph with its mark.</summary>
        public Range Range { get { return new Range(m_Story, m_Start, m_Mark + 1); } }
        public object get_Style() { return m_Story.Doc.Styles.Find(m_Story.Cells[m_Mark].Para.Style); }

        /// <summary>The paragraph's text (without its mark) in runs of one character style each (stand-in addition).</summary>
        public IList<TextRun> Runs
        {
            get
            {
                List<TextRun> runs = new List<TextRun>();
                int i = m_Start;
                while (i < m_Mark)
                {
                    int j = i;
                    string cs = m_Story.Cells[i].CharStyle;
                    while (j < m_Mark && m_Story.Cells[j].CharStyle == cs)
                        j++;
                    runs.Add(new TextRun(i, m_Story.GetText(i, j), cs));
                    i = j;
                }
                return runs;
            }
        }
    }

    /// <summary>Numbering of paragraphs. The model keeps no list numbering, so there is none to remove.</summary>
    public class ListFormat
    {
        internal ListFormat() { }

        public void RemoveNumbers(ref object NumberType) { }
    }
}
