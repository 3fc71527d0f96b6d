// Stand-in for Word's object model (Microsoft.Office.Interop.Word): Styles, Style, Font and
// ParagraphFormat. Every document starts with Word's built-in styles (names, types and the default
// font and paragraph properties of a current Word, defined below in the same "key=value;..." form
// the document files use); templates and documents add or redefine styles. A style's unset
// properties come from its base style, then from the defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    internal sealed class FontProps
    {
        public string Name;
        public float? Size;
        public bool? Bold;
        public bool? Italic;
        public bool? Superscript;
        public WdUnderline? Underline;
        public WdColor? Color;

        public FontProps Clone() { return (FontProps)MemberwiseClone(); }
    }

    public class Style
    {
        internal const int MaxDepth = 32;

        internal Styles Owner;
        private readonly string m_Name;
        internal WdStyleType StyleType;
        internal bool IsBuiltIn;
        internal string BaseName;
        internal string NextName;
        internal FontProps FontP = new FontProps();
        internal ParaProps ParaP = new ParaProps();

        internal static readonly FontProps DefaultFont = new FontProps
        {
            Name = "Calibri", Size = 11, Bold = false, Italic = false, Superscript = false,
            Underline = WdUnderline.wdUnderlineNone, Color = WdColor.wdColorAutomatic,
        };

        internal static readonly ParaProps DefaultPara = new ParaProps
        {
            Alignment = WdParagraphAlignment.wdAlignParagraphLeft, KeepTogether = 0, KeepWithNext = 0, WidowControl = -1,
            LeftIndent = 0, LineSpacing = 12, SpaceBefore = 0, SpaceAfter = 0, OutlineLevel = WdOutlineLevel.wdOutlineLevelBodyText,
        };

        internal Style(Styles owner, string name, WdStyleType type, bool builtIn)
        {
            Owner = owner;
            m_Name = name;
            StyleType = type;
            IsBuiltIn = builtIn;
        }

        public string NameLocal { get { return m_Name; } }
        public WdStyleType Type { get { return StyleType; } }
        public bool BuiltIn { get { return IsBuiltIn; } }

        /// <summary>As in Word: true for every style the user made, and for a built-in style that is used or changed.</summary>
        public bool InUse
        {
            get
            {
                if (!IsBuiltIn)
                    return true;
                return Owner.Doc.UsesStyle(m_Name) || Definition() != Styles.BuiltInDefinition(m_Name);
            }
        }

        /// <summary>The base style; null for a style based on none (Word gives a style with an empty name; the Word Styles Lister takes either).</summary>
        public object BaseStyle
        {
            get { return Owner.Find(BaseName); }
        }

        /// <summary>The style of the paragraph after one in this style; the style itself when none is set (and for character styles).</summary>
        public object NextParagraphStyle
        {
            get { return NextStyle; }
        }

        internal Style NextStyle
        {
            get
            {
                if (StyleType == WdStyleType.wdStyleTypeCharacter)
                    return this;
                return Owner.Find(NextName) ?? this;
            }
        }

        public Font Font { get { return new Font(this); } }
        public ParagraphFormat ParagraphFormat { get { return new ParagraphFormat(this); } }

        /// <summary>Deletes a style the user made; built-in styles cannot be deleted.</summary>
        public void Delete() { Owner.Delete(this); }

        internal T EffPara<T>(Func<ParaProps, T> f) { return Eff(st => f(st.ParaP), f(DefaultPara)); }
        internal T EffFont<T>(Func<FontProps, T> f) { return Eff(st => f(st.FontP), f(DefaultFont)); }

        /// <summary>A property as this style sets it, else as its nearest base style does, else the default.</summary>
        private T Eff<T>(Func<Style, T> f, T dflt)
        {
            Style st = this;
            for (int i = 0; st != null && i < MaxDepth; i++)
            {
                T v = f(st);
                if (v != null)
                    return v;
                st = st.Owner.Find(st.BaseName);
            }
            return dflt;
        }

        internal Style CloneFor(Styles owner)
        {
            Style copy = new Style(owner, m_Name, StyleType, IsBuiltIn);
            copy.CopyDefinition(this);
            return copy;
        }

        internal void CopyDefinition(Style from)
        {
            StyleType = from.StyleType;
            BaseName = from.BaseName;
            NextName = from.NextName;
            FontP = from.FontP.Clone();
            ParaP = from.ParaP.Clone();
        }

        // ---- the "key=value;..." definition used by the built-in table and the files ----

        internal static string TypeName(WdStyleType type)
        {
            switch (type)
            {
                case WdStyleType.wdStyleTypeCharacter: return "character";
                case WdStyleType.wdStyleTypeTable: return "table";
                case WdStyleType.wdStyleTypeList: return "list";
                default: return "paragraph";
            }
        }

        internal static WdStyleType ParseType(string s)
        {
            switch ((s ?? "").Trim().ToLowerInvariant())
            {
                case "character": return WdStyleType.wdStyleTypeCharacter;
                case "table": return WdStyleType.wdStyleTypeTable;
                case "list": return WdStyleType.wdStyleTypeList;
                case "paragraph": return WdStyleType.wdStyleTypeParagraph;
                default: throw new FormatException("Unknown style type: " + s);
            }
        }

        internal string Definition()
        {
            List<string> kv = new List<string>();
            if (BaseName != null) kv.Add("base=" + BaseName);
            if (NextName != null) kv.Add("next=" + NextName);
            AppendFont(kv, FontP);
            AppendPara(kv, ParaP);
            return string.Join(";", kv.ToArray());
        }

        private static string F(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }
        private static string B(bool v) { return v ? "1" : "0"; }

        internal static void AppendFont(List<string> kv, FontProps p)
        {
            if (p.Name != null) kv.Add("font=" + p.Name);
            if (p.Size != null) kv.Add("size=" + F(p.Size.Value));
            if (p.Bold != null) kv.Add("bold=" + B(p.Bold.Value));
            if (p.Italic != null) kv.Add("italic=" + B(p.Italic.Value));
            if (p.Underline != null) kv.Add("underline=" + (int)p.Underline.Value);
            if (p.Superscript != null) kv.Add("superscript=" + B(p.Superscript.Value));
            if (p.Color != null) kv.Add("color=" + (int)p.Color.Value);
        }

        internal static void AppendPara(List<string> kv, ParaProps p)
        {
            if (p.Alignment != null) kv.Add("align=" + s_AlignNames[(int)p.Alignment.Value]);
            if (p.LeftIndent != null) kv.Add("indent=" + F(p.LeftIndent.Value));
            if (p.OutlineLevel != null) kv.Add("outline=" + (int)p.OutlineLevel.Value);
            if (p.LineSpacing != null) kv.Add("spacing=" + F(p.LineSpacing.Value));
            if (p.SpaceBefore != null) kv.Add("before=" + F(p.SpaceBefore.Value));
            if (p.SpaceAfter != null) kv.Add("after=" + F(p.SpaceAfter.Value));
            if (p.WidowControl != null) kv.Add("widow=" + B(p.WidowControl.Value != 0));
            if (p.KeepTogether != null) kv.Add("keeptogether=" + B(p.KeepTogether.Value != 0));
            if (p.KeepWithNext != null) kv.Add("keepnext=" + B(p.KeepWithNext.Value != 0));
        }

        /// <summary>The alignments SWIFT and the files use, by Word's value.</summary>
        private static readonly string[] s_AlignNames = { "left", "center", "right" };

        internal void ApplyDefinition(string definition)
        {
            foreach (KeyValuePair<string, string> kv in ParseKeyValues(definition))
            {
                switch (kv.Key)
                {
                    case "base": BaseName = kv.Value.Length == 0 ? null : kv.Value; break;
                    case "next": NextName = kv.Value.Length == 0 ? null : kv.Value; break;
                    default:
                        if (!ApplyFont(FontP, kv.Key, kv.Value) && !ApplyPara(ParaP, kv.Key, kv.Value))
                            throw new FormatException("Unknown style property: " + kv.Key);
                        break;
                }
            }
        }

        internal static List<KeyValuePair<string, string>> ParseKeyValues(string s)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            foreach (string part in (s ?? "").Split(';'))
            {
                if (part.Trim().Length == 0)
                    continue;
                int eq = part.IndexOf('=');
                if (eq < 0)
                    throw new FormatException("Expected key=value: " + part);
                list.Add(new KeyValuePair<string, string>(part.Substring(0, eq).Trim().ToLowerInvariant(), part.Substring(eq + 1).Trim()));
            }
            return list;
        }

        private static float PF(string v) { return float.Parse(v, CultureInfo.InvariantCulture); }
        private static int PI(string v) { return int.Parse(v, CultureInfo.InvariantCulture); }
        private static bool PB(string v) { return v == "1" || v == "-1" || v.Equals("true", StringComparison.OrdinalIgnoreCase); }

        internal static bool ApplyFont(FontProps p, string key, string v)
        {
            switch (key)
            {
                case "font": p.Name = v; return true;
                case "size": p.Size = PF(v); return true;
                case "bold": p.Bold = PB(v); return true;
                case "italic": p.Italic = PB(v); return true;
                case "underline": p.Underline = (WdUnderline)PI(v); return true;
                case "superscript": p.Superscript = PB(v); return true;
                case "color": p.Color = (WdColor)PI(v); return true;
                default: return false;
            }
        }

        internal static bool ApplyPara(ParaProps p, string key, string v)
        {
            switch (key)
            {
                case "align":
                    // Only "left", "center" and "right" (Word's values 0 to 2) are known here,
                    // unlike Word, whose paragraph alignments also include justified (3) and
                    // several more.
                    int a = Array.IndexOf(s_AlignNames, v.ToLowerInvariant());
                    if (a < 0)
                        throw new FormatException("Unknown alignment: " + v);
                    p.Alignment = (WdParagraphAlignment)a;
                    return true;
                case "indent": p.LeftIndent = PF(v); return true;
                case "outline": p.OutlineLevel = (WdOutlineLevel)PI(v); return true;
                case "spacing": p.LineSpacing = PF(v); return true;
                case "before": p.SpaceBefore = PF(v); return true;
                case "after": p.SpaceAfter = PF(v); return true;
                case "widow": p.WidowControl = PB(v) ? -1 : 0; return true;
                case "keeptogether": p.KeepTogether = PB(v) ? -1 : 0; return true;
                case "keepnext": p.KeepWithNext = PB(v) ? -1 : 0; return true;
                default: return false;
            }
        }
    }

    /// <summary>A document's styles, in the order they were defined; items by name (case-insensitive) or 1-based position.</summary>
    public class Styles : IEnumerable
    {
        internal const string NormalName = "Normal";

        /// <summary>Word's built-in styles: name|type|definition.</summary>
        private static readonly string[] s_BuiltIn =
        {
            "Normal|paragraph|font=Calibri;size=11;spacing=12.95;after=8;widow=1",
            "Heading 1|paragraph|base=Normal;next=Normal;font=Calibri Light;size=16;color=9852975;outline=1;before=12;after=0;keeptogether=1;keepnext=1",
            "Heading 2|paragraph|base=Normal;next=Normal;font=Calibri Light;size=13;color=9852975;outline=2;before=2;after=0;keeptogether=1;keepnext=1",
            "Heading 3|paragraph|base=Normal;next=Normal;font=Calibri Light;size=12;color=6502175;outline=3;before=2;after=0;keeptogether=1;keepnext=1",
            "Heading 4|paragraph|base=Normal;next=Normal;font=Calibri Light;italic=1;color=9852975;outline=4;before=2;after=0;keeptogether=1;keepnext=1",
            "Title|paragraph|base=Normal;next=Normal;font=Calibri Light;size=28;spacing=12;after=0",
            "Subtitle|paragraph|base=Normal;next=Normal;color=5855577",
            "Quote|paragraph|base=Normal;next=Normal;italic=1;color=4210752;align=center;indent=43.2;before=10",
            "List Paragraph|paragraph|base=Normal;indent=36",
            "No Spacing|paragraph|spacing=12;after=0",
            "Body Text|paragraph|base=Normal;after=6",
            "Header|paragraph|base=Normal;spacing=12;after=0",
            "Footer|paragraph|base=Normal;spacing=12;after=0",
            "Caption|paragraph|base=Normal;next=Normal;size=9;italic=1;color=6968388;spacing=12;after=10",
            "Footnote Text|paragraph|base=Normal;size=10;spacing=12;after=0",
            "TOC 1|paragraph|base=Normal;next=Normal;after=5",
            "Default Paragraph Font|character|",
            "Strong|character|base=Default Paragraph Font;bold=1",
            "Emphasis|character|base=Default Paragraph Font;italic=1",
            "Hyperlink|character|base=Default Paragraph Font;underline=1;color=12674821",
            "Page Number|character|base=Default Paragraph Font",
            "Footnote Reference|character|base=Default Paragraph Font;superscript=1",
            "Subtle Emphasis|character|base=Default Paragraph Font;italic=1;color=4210752",
            "Intense Emphasis|character|base=Default Paragraph Font;italic=1;color=12874308",
            "Book Title|character|base=Default Paragraph Font;bold=1;italic=1",
            "Normal Table|table|",
            "No List|list|",
        };

        private static Dictionary<string, string> s_BuiltInDefs;

        internal readonly Document Doc;
        private readonly List<Style> m_List = new List<Style>();
        internal readonly HashSet<string> DeletedSinceUpdate = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal Styles(Document doc)
        {
            Doc = doc;
            foreach (string line in s_BuiltIn)
            {
                string[] parts = line.Split('|');
                Style st = new Style(this, parts[0], Style.ParseType(parts[1]), true);
                st.ApplyDefinition(parts[2]);
                m_List.Add(st);
            }
        }

        internal static bool IsBuiltInName(string name)
        {
            return BuiltInDefs().ContainsKey(name);
        }

        /// <summary>A built-in style's default definition, or null for other names.</summary>
        internal static string BuiltInDefinition(string name)
        {
            string def;
            return BuiltInDefs().TryGetValue(name, out def) ? def : null;
        }

        private static Dictionary<string, string> BuiltInDefs()
        {
            if (s_BuiltInDefs == null)
            {
                Dictionary<string, string> defs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (Style st in new Styles(null).m_List)
                    defs[st.NameLocal] = st.Definition();
                s_BuiltInDefs = defs;
            }
            return s_BuiltInDefs;
        }

        public int Count { get { return m_List.Count; } }

        /// <summary>A style by name or 1-based position; a missing one throws COMException (Word's error 5941).</summary>
        public Style Item(ref object Index)
        {
            Style st = null;
            string name = Index as string;
            if (name != null)
            {
                st = Find(name);
            }
            else if (Index != null && !(Index is System.Reflection.Missing))
            {
                // A negative number, such as a WdBuiltinStyle constant like wdStyleNormal (-1),
                // finds no style in this stub and throws; Word returns that built-in style.
                int i = Convert.ToInt32(Index);
                if (i >= 1 && i <= m_List.Count)
                    st = m_List[i - 1];
            }
            if (st == null)
                throw new COMException("The requested member of the collection does not exist.", unchecked((int)0x800A1735));
            return st;
        }

        /// <summary>Adds a style the user makes (paragraph unless Type says otherwise); an existing name throws COMException.</summary>
        public Style Add(string Name, ref object Type)
        {
            if (string.IsNullOrEmpty(Name) || Name.IndexOf('|') >= 0)
                throw new COMException("Invalid style name.", unchecked((int)0x800A1435));
            if (Find(Name) != null)
                throw new COMException("This style name already exists or is reserved for a built-in style.", unchecked((int)0x800A1435));
            WdStyleType type = (WdStyleType)TextSpan.Arg(Type, (int)WdStyleType.wdStyleTypeParagraph);
            Style st = new Style(this, Name, type, false);
            if (type == WdStyleType.wdStyleTypeParagraph)
                st.BaseName = NormalName;
            else if (type == WdStyleType.wdStyleTypeCharacter)
                st.BaseName = "Default Paragraph Font";
            m_List.Add(st);
            DeletedSinceUpdate.Remove(Name);
            Doc.OnContentChanged();
            return st;
        }

        public IEnumerator GetEnumerator() { return new List<Style>(m_List).GetEnumerator(); }

        internal IList<Style> All { get { return m_List; } }

        internal Style Find(string name)
        {
            if (name == null)
                return null;
            foreach (Style st in m_List)
            {
                if (string.Equals(st.NameLocal, name, StringComparison.OrdinalIgnoreCase))
                    return st;
            }
            return null;
        }

        /// <summary>This document's style for a name or a Style (of any document); null when it has none.</summary>
        internal Style Resolve(object prop)
        {
            Style given = prop as Style;
            if (given != null)
                return given.Owner == this && m_List.Contains(given) ? given : Find(given.NameLocal);
            return Find(prop as string);
        }

        internal void Delete(Style st)
        {
            if (st.BuiltIn || !m_List.Contains(st))
                throw new COMException("This style cannot be deleted.", unchecked((int)0x800A1066));
            m_List.Remove(st);
            foreach (Style other in m_List)
            {
                if (string.Equals(other.BaseName, st.NameLocal, StringComparison.OrdinalIgnoreCase))
                    other.BaseName = st.BaseName;
                if (string.Equals(other.NextName, st.NameLocal, StringComparison.OrdinalIgnoreCase))
                    other.NextName = null;
            }
            DeletedSinceUpdate.Add(st.NameLocal);
            Doc.ForgetStyle(st.NameLocal);
            Doc.OnContentChanged();
        }

        /// <summary>For the file reader: adds a style, or redefines the one of that name.</summary>
        internal Style Define(string name, WdStyleType type, string definition)
        {
            if (name.Length == 0)
                throw new FormatException("A style needs a name");
            Style st = Find(name);
            if (st == null)
            {
                st = new Style(this, name, type, IsBuiltInName(name));
                m_List.Add(st);
            }
            st.StyleType = type;
            st.BaseName = null;
            st.NextName = null;
            st.FontP = new FontProps();
            st.ParaP = new ParaProps();
            st.ApplyDefinition(definition);
            return st;
        }

        /// <summary>Takes another sheet's style: redefines the one of that name, or adds a copy.</summary>
        internal Style Put(Style from)
        {
            Style st = Find(from.NameLocal);
            if (st != null)
            {
                st.CopyDefinition(from);
                return st;
            }
            st = from.CloneFor(this);
            st.IsBuiltIn = IsBuiltInName(st.NameLocal);
            m_List.Add(st);
            return st;
        }

        /// <summary>Takes a style and the base styles it needs from another sheet, adding only what is missing.</summary>
        internal void Import(Styles from, string name)
        {
            for (int i = 0; name != null && i < Style.MaxDepth && Find(name) == null; i++)
            {
                Style st = from == null ? null : from.Find(name);
                if (st == null)
                    return;
                Put(st);
                name = st.BaseName;
            }
        }
    }

    /// <summary>A style's font (Word's integers: -1 true, 0 false).</summary>
    public class Font
    {
        private readonly Style m_Style;

        internal Font(Style style) { m_Style = style; }

        private int Flag(Func<FontProps, bool?> f) { return m_Style.EffFont(f) == true ? -1 : 0; }

        public string Name { get { return m_Style.EffFont(p => p.Name); } }
        public float Size { get { return m_Style.EffFont(p => p.Size).Value; } }
        public int Bold { get { return Flag(p => p.Bold); } }
        public int Italic { get { return Flag(p => p.Italic); } }
        public int Superscript { get { return Flag(p => p.Superscript); } }
        /// <summary>No style here sets strike-through, hidden text or subscript.</summary>
        public int StrikeThrough { get { return 0; } }
        public int Hidden { get { return 0; } }
        public int Subscript { get { return 0; } }
        public WdUnderline Underline { get { return m_Style.EffFont(p => p.Underline).Value; } }
        public WdColor Color { get { return m_Style.EffFont(p => p.Color).Value; } }
    }

    /// <summary>
    /// Paragraph formatting of a style (read only here), or of the paragraphs of a range (the style's
    /// values, or the paragraph's own where set directly). Where the paragraphs differ Word's
    /// wdUndefined (9999999) is given.
    /// </summary>
    public class ParagraphFormat
    {
        private const int Undefined = 9999999;

        private readonly Story m_Story;
        private readonly int m_Start;
        private readonly int m_End;
        private readonly Style m_Style;

        internal ParagraphFormat(Story story, int start, int end)
        {
            m_Story = story;
            m_Start = start;
            m_End = end;
        }

        internal ParagraphFormat(Style style) { m_Style = style; }

        private T? Read<T>(Func<ParaProps, T?> f) where T : struct
        {
            if (m_Style != null)
                return m_Style.EffPara(f);
            T? result = null;
            bool first = true;
            foreach (int m in m_Story.MarksIn(m_Start, m_End))
            {
                ParaAttr a = m_Story.Cells[m].Para;
                T? v = a.Direct != null ? f(a.Direct) : null;
                if (v == null)
                {
                    Style st = m_Story.Doc.Styles.Find(a.Style);
                    v = st != null ? st.EffPara(f) : f(Style.DefaultPara);
                }
                if (first) { result = v; first = false; }
                else if (!Equals(result, v)) return null;
            }
            return result;
        }

        /// <summary>Sets the paragraphs' own formatting (a style's paragraph format is only read here).</summary>
        private void Write(Action<ParaProps> set)
        {
            foreach (int m in m_Story.MarksIn(m_Start, m_End))
            {
                ParaAttr a = m_Story.Cells[m].Para;
                if (a.Direct == null)
                    a.Direct = new ParaProps();
                set(a.Direct);
            }
            m_Story.Touch();
        }

        private int ReadInt(Func<ParaProps, int?> f) { return Read(f) ?? Undefined; }
        private float ReadFloat(Func<ParaProps, float?> f) { return Read(f) ?? Undefined; }

        public WdParagraphAlignment Alignment
        {
            get { return Read(p => p.Alignment) ?? (WdParagraphAlignment)Undefined; }
            set { Write(p => p.Alignment = value); }
        }
        public int KeepTogether { get { return ReadInt(p => p.KeepTogether); } set { Write(p => p.KeepTogether = value != 0 ? -1 : 0); } }
        public int KeepWithNext { get { return ReadInt(p => p.KeepWithNext); } set { Write(p => p.KeepWithNext = value != 0 ? -1 : 0); } }
        public int WidowControl { get { return ReadInt(p => p.WidowControl); } set { Write(p => p.WidowControl = value != 0 ? -1 : 0); } }
        public float LeftIndent { get { return ReadFloat(p => p.LeftIndent); } set { Write(p => p.LeftIndent = value); } }
        public float LineSpacing { get { return ReadFloat(p => p.LineSpacing); } set { Write(p => p.LineSpacing = value); } }
        public float SpaceBefore { get { return ReadFloat(p => p.SpaceBefore); } set { Write(p => p.SpaceBefore = value); } }
        public float SpaceAfter { get { return ReadFloat(p => p.SpaceAfter); } set { Write(p => p.SpaceAfter = value); } }
        public WdOutlineLevel OutlineLevel
        {
            get { return Read(p => p.OutlineLevel) ?? (WdOutlineLevel)Undefined; }
            set { Write(p => p.OutlineLevel = value); }
        }

        /// <summary>Sets the paragraphs' style; a style the document lacks throws COMException from here (Word's error 5834).</summary>
        public void set_Style(ref object prop)
        {
            Style style = m_Story.Doc.Styles.Resolve(prop);
            if (style == null)
                throw new COMException("Item with specified name does not exist.", unchecked((int)0x800A16CA));
            new Range(m_Story, m_Start, m_End).ApplyStyle(style);
        }
    }
}
