// Stand-in for Word's object model (Microsoft.Office.Interop.Word): Document with its stories,
// one section (the primary header and footer), styles, document properties, variables and window. Documents are
// read and written by DocumentFile (its format is described there).
//
// Host surface: Document.Activate, Save, SaveAs, Close; Paragraphs and Paragraph.Runs to draw the
// text; every change raises Application.Changed (and makes Saved false).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public class Document
    {
        internal readonly _Application App;
        internal readonly Story Main;
        private readonly Dictionary<WdStoryType, Story> m_HeaderFooter = new Dictionary<WdStoryType, Story>();
        private readonly Styles m_Styles;
        private readonly DocumentPropertyCollection m_Custom;
        private readonly Variables m_Variables;
        private Template m_Template;
        private Window m_Window;
        private string m_FullName;
        private string m_Name;
        private int m_SaveFormat = (int)WdSaveFormat.wdFormatDocumentDefault;
        private bool m_Saved = true;
        private bool m_Loading;   // see Quietly

        internal static readonly WdStoryType[] HeaderFooterStories = { WdStoryType.wdPrimaryHeaderStory, WdStoryType.wdPrimaryFooterStory };

        internal Document(_Application app, string name)
        {
            App = app;
            m_Name = name;
            m_Styles = new Styles(this);
            Main = new Story(this, WdStoryType.wdMainTextStory, Styles.NormalName);
            foreach (WdStoryType t in HeaderFooterStories)
                m_HeaderFooter[t] = new Story(this, t, t == WdStoryType.wdPrimaryHeaderStory ? "Header" : "Footer");
            m_Custom = new DocumentPropertyCollection(this);
            m_Variables = new Variables(this);
        }

        internal Story GetStory(WdStoryType t)
        {
            return t == WdStoryType.wdMainTextStory ? Main : m_HeaderFooter[t];
        }

        internal DocumentPropertyCollection CustomProps { get { return m_Custom; } }

        /// <summary>Runs body without marking the document changed (file reading, copying a template).</summary>
        internal void Quietly(Action body)
        {
            bool was = m_Loading;
            m_Loading = true;
            try { body(); }
            finally { m_Loading = was; }
        }

        internal void OnContentChanged()
        {
            if (m_Loading)
                return;
            m_Saved = false;
            App.RaiseChanged(this);
        }

        internal bool UsesStyle(string name)
        {
            foreach (Story story in AllStories())
            {
                foreach (Cell c in story.Cells)
                {
                    if (string.Equals(c.CharStyle, name, StringComparison.OrdinalIgnoreCase)
                        || (c.Para != null && string.Equals(c.Para.Style, name, StringComparison.OrdinalIgnoreCase)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>Text in a deleted style: paragraphs become Normal, characters lose the style.</summary>
        internal void ForgetStyle(string name)
        {
            foreach (Story story in AllStories())
            {
                foreach (Cell c in story.Cells)
                {
                    if (string.Equals(c.CharStyle, name, StringComparison.OrdinalIgnoreCase))
                        c.CharStyle = null;
                    if (c.Para != null && string.Equals(c.Para.Style, name, StringComparison.OrdinalIgnoreCase))
                        c.Para.Style = Styles.NormalName;
                }
            }
        }

        internal IEnumerable<Story> AllStories()
        {
            yield return Main;
            foreach (WdStoryType t in HeaderFooterStories)
                yield return m_HeaderFooter[t];
        }

        /// <summary>Cells of formatted text from elsewhere, with the styles they name brought in from their document (or dropped when it has none).</summary>
        internal List<Cell> ImportFragment(Fragment f)
        {
            Styles from = f.Source == null ? null : f.Source.Styles;
            foreach (Cell c in f.Cells)
            {
                if (c.CharStyle != null)
                {
                    m_Styles.Import(from, c.CharStyle);
                    Style st = m_Styles.Find(c.CharStyle);
                    c.CharStyle = st == null ? null : st.NameLocal;
                }
                if (c.Para != null)
                {
                    m_Styles.Import(from, c.Para.Style);
                    Style st = m_Styles.Find(c.Para.Style);
                    c.Para.Style = st == null ? Styles.NormalName : st.NameLocal;
                }
            }
            return f.Cells;
        }

        /// <summary>Takes a template's body, headers, footers, styles, properties and variables (a new document from a template).</summary>
        internal void CopyFrom(Document source)
        {
            Quietly(() =>
            {
                foreach (Style st in source.Styles.All)
                    m_Styles.Put(st);
                foreach (Story story in source.AllStories())
                    GetStory(story.Type).Load(story.Copy(0, story.Length));
                m_Custom.CopyFrom(source.m_Custom);
                m_Variables.CopyFrom(source.m_Variables);
            });
        }

        // ---- Word's members ----

        public string Name { get { return m_Name; } }

        /// <summary>The file's full path; a document never saved has its name only.</summary>
        public string FullName { get { return m_FullName ?? m_Name; } }

        /// <summary>Word's WdSaveFormat value: from the file's extension, or wdFormatDocumentDefault for a new document.</summary>
        public int SaveFormat { get { return m_SaveFormat; } }

        public bool Saved { get { return m_Saved; } set { m_Saved = value; } }

        public Range Content { get { return new Range(Main, 0, Main.Length); } }
        public Characters Characters { get { return Content.Characters; } }
        public Paragraphs Paragraphs { get { return Content.Paragraphs; } }
        public StoryRanges StoryRanges { get { return new StoryRanges(this); } }
        public InlineShapes InlineShapes { get { return new InlineShapes(); } }
        public Shapes Shapes { get { return new Shapes(); } }
        public Sections Sections { get { return new Sections(this); } }
        public Styles Styles { get { return m_Styles; } }
        public Variables Variables { get { return m_Variables; } }

        /// <summary>Microsoft.Office.Core.DocumentProperties, as Word hands it out (typed object).</summary>
        public object CustomDocumentProperties { get { return m_Custom; } }
        /// <summary>Nothing reads the built-in properties here: none.</summary>
        public object BuiltInDocumentProperties { get { return null; } }

        public Window ActiveWindow
        {
            get
            {
                if (m_Window == null)
                    throw TextSpan.Error(4248, "This command is not available because the document has no window.");
                return m_Window;
            }
        }

        internal void SetWindow(Window w) { m_Window = w; }

        /// <summary>The attached template (Normal when none other is attached).</summary>
        public object get_AttachedTemplate() { return m_Template ?? App.NormalTemplate; }

        internal Template Attached { get { return m_Template ?? App.NormalTemplate; } }

        /// <summary>
        /// Attaches a template given as a Template, a full path, or a name found in the template
        /// folders; null or "" attaches Normal. An unknown template throws COMException.
        /// </summary>
        public void set_AttachedTemplate(ref object prop)
        {
            Template t = prop as Template;
            if (t == null)
            {
                string spec = prop as string;
                if (prop != null && spec == null && !(prop is Missing))
                    throw TextSpan.Error(5843, "Bad parameter");
                t = string.IsNullOrEmpty(spec) ? App.NormalTemplate : App.FindTemplate(spec);
                if (t == null)
                    throw TextSpan.Error(5174, "This file could not be found. (" + spec + ")");
            }
            m_Template = t == App.NormalTemplate ? null : t;
            OnContentChanged();
        }

        internal void AttachQuietly(Template t) { m_Template = t == App.NormalTemplate ? null : t; }

        /// <summary>
        /// Copies the attached template's styles into the document, redefining those of the same
        /// name. A style deleted from the document since the last UpdateStyles is not brought back.
        /// </summary>
        public void UpdateStyles()
        {
            Template t = Attached;
            foreach (Style st in t.Content.Styles.All)
            {
                if (m_Styles.Find(st.NameLocal) != null || !m_Styles.DeletedSinceUpdate.Contains(st.NameLocal))
                    m_Styles.Put(st);
            }
            m_Styles.DeletedSinceUpdate.Clear();
            OnContentChanged();
        }

        /// <summary>Makes this the active document (raises DocumentChange when it was not).</summary>
        public void Activate() { App.Activate(this); }

        /// <summary>Saves to the document's file (one it was opened from or saved as), raising DocumentBeforeSave first.</summary>
        public void Save()
        {
            App.OnDocumentBeforeSave(this);
            DocumentFile.Write(this, m_FullName, m_SaveFormat);
            m_Saved = true;
            App.RaiseChanged(this);
        }

        /// <summary>
        /// Saves under a new name (FileName; without an extension ".docx" is added) in the format the
        /// extension gives. Raises DocumentBeforeSave first. Only FileName is used.
        /// </summary>
        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            string path = _Application.NormalizePath((string)FileName);
            if (System.IO.Path.GetExtension(path).Length == 0)
                path += ".docx";
            int format = DocumentFile.FormatOf(path);
            App.OnDocumentBeforeSave(this);
            DocumentFile.Write(this, path, format);
            SetFile(path, format);
            m_Saved = true;
            App.RaiseChanged(this);
        }

        /// <summary>Closes the document without saving (the model asks no questions; nothing here closes with wdSaveChanges).</summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { App.CloseDocument(this); }

        internal void SetFile(string fullName, int format)
        {
            m_FullName = fullName;
            m_Name = System.IO.Path.GetFileName(fullName);
            m_SaveFormat = format;
        }
    }

    public class Window
    {
        private readonly Document m_Document;
        private readonly Selection m_Selection;
        private readonly Pane m_Pane;
        private float m_StyleAreaWidth;

        internal Window(Document document)
        {
            m_Document = document;
            m_Selection = new Selection(document.Main);
            m_Pane = new Pane(this);
        }

        public Document Document { get { return m_Document; } }
        public Selection Selection { get { return m_Selection; } }
        public Pane ActivePane { get { return m_Pane; } }

        /// <summary>Width of the style area beside the text, in points.</summary>
        public float StyleAreaWidth
        {
            get { return m_StyleAreaWidth; }
            set { m_StyleAreaWidth = Math.Max(0, value); m_Document.App.RaiseChanged(m_Document); }
        }

        public void Activate() { m_Document.App.Activate(m_Document); }

        internal void Changed() { m_Document.App.RaiseChanged(m_Document); }
    }

    public class Pane
    {
        private readonly View m_View;

        internal Pane(Window window) { m_View = new View(window); }

        public View View { get { return m_View; } }
    }

    public class View
    {
        private readonly Window m_Window;
        private WdViewType m_Type = WdViewType.wdPrintView;
        private bool m_Draft;

        internal View(Window window) { m_Window = window; }

        public WdViewType Type { get { return m_Type; } set { m_Type = value; m_Window.Changed(); } }
        public bool Draft { get { return m_Draft; } set { m_Draft = value; m_Window.Changed(); } }
    }

    /// <summary>The document's one section.</summary>
    public class Sections : IEnumerable
    {
        private readonly Document m_Document;

        internal Sections(Document document) { m_Document = document; }

        public IEnumerator GetEnumerator() { return new List<Section> { new Section(m_Document) }.GetEnumerator(); }
    }

    public class Section
    {
        private readonly Document m_Document;

        internal Section(Document document) { m_Document = document; }

        public HeadersFooters Headers { get { return new HeadersFooters(m_Document, true); } }
        public HeadersFooters Footers { get { return new HeadersFooters(m_Document, false); } }
    }

    public class HeadersFooters : IEnumerable
    {
        private readonly Document m_Document;
        private readonly bool m_Headers;

        internal HeadersFooters(Document document, bool headers)
        {
            m_Document = document;
            m_Headers = headers;
        }

        /// <summary>The primary header or footer (the model keeps no first-page or even-page ones).</summary>
        public HeaderFooter this[WdHeaderFooterIndex Index]
        {
            get
            {
                if (Index != WdHeaderFooterIndex.wdHeaderFooterPrimary)
                    throw TextSpan.Error(5941, "The requested member of the collection does not exist.");
                return new HeaderFooter(m_Document.GetStory(m_Headers ? WdStoryType.wdPrimaryHeaderStory : WdStoryType.wdPrimaryFooterStory));
            }
        }

        public IEnumerator GetEnumerator() { return new List<HeaderFooter> { this[WdHeaderFooterIndex.wdHeaderFooterPrimary] }.GetEnumerator(); }
    }

    /// <summary>A primary header or footer, which always exists.</summary>
    public class HeaderFooter
    {
        private readonly Story m_Story;

        internal HeaderFooter(Story story) { m_Story = story; }

        public WdHeaderFooterIndex Index { get { return WdHeaderFooterIndex.wdHeaderFooterPrimary; } }
        public Range Range { get { return new Range(m_Story, 0, m_Story.Length); } }
        public bool Exists { get { return true; } }
    }

    /// <summary>The main story and each header or footer story that has text.</summary>
    public class StoryRanges : IEnumerable
    {
        private readonly List<Range> m_Ranges = new List<Range>();

        internal StoryRanges(Document document)
        {
            foreach (Story story in document.AllStories())
            {
                if (story.Type == WdStoryType.wdMainTextStory || story.Length > 1)
                    m_Ranges.Add(new Range(story, 0, story.Length));
            }
        }

        public IEnumerator GetEnumerator() { return m_Ranges.GetEnumerator(); }
    }

    /// <summary>Inline pictures and objects, or floating shapes. The model's documents hold text only, so there are none.</summary>
    public abstract class NoShapes : IEnumerable
    {
        internal NoShapes() { }

        public int Count { get { return 0; } }
        public IEnumerator GetEnumerator() { return new object[0].GetEnumerator(); }
    }

    public class InlineShapes : NoShapes { internal InlineShapes() { } }
    public class Shapes : NoShapes { internal Shapes() { } }

    public class InlineShape
    {
        private InlineShape() { }

        public OLEFormat OLEFormat { get { return null; } }
        public int Creator { get { return 0; } }
    }

    public class Shape
    {
        private Shape() { }

        public OLEFormat OLEFormat { get { return null; } }
    }

    public class OLEFormat
    {
        private OLEFormat() { }

        public string ProgID { get { return ""; } }
    }

    /// <summary>Document variables: named strings kept with the document.</summary>
    public class Variables : IEnumerable
    {
        private readonly Document m_Document;
        private readonly List<Variable> m_List = new List<Variable>();

        internal Variables(Document document) { m_Document = document; }

        /// <summary>Adds a variable; one of that name already there takes the new value.</summary>
        public Variable Add(string Name, ref object Value)
        {
            string value = Value == null || Value is Missing ? "" : Convert.ToString(Value, CultureInfo.InvariantCulture);
            Variable v = Find(Name);
            if (v == null)
            {
                v = new Variable(Name);
                m_List.Add(v);
            }
            v.Value = value;
            m_Document.OnContentChanged();
            return v;
        }

        public IEnumerator GetEnumerator() { return new List<Variable>(m_List).GetEnumerator(); }

        internal Variable Find(string name)
        {
            foreach (Variable v in m_List)
            {
                if (string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase))
                    return v;
            }
            return null;
        }

        internal IList<Variable> All { get { return m_List; } }

        internal void CopyFrom(Variables other)
        {
            foreach (Variable v in other.m_List)
            {
                object value = v.Value;
                Add(v.Name, ref value);
            }
        }
    }

    public class Variable
    {
        internal Variable(string name) { Name = name; }

        public string Name { get; private set; }
        public string Value { get; internal set; }
    }

    /// <summary>
    /// Custom document properties (the Office core DocumentProperties interface): found by name
    /// (case-insensitive), added once per name (Add throws for a name already there), and hold
    /// strings of at most 255 characters (the only type SWIFT adds).
    /// </summary>
    internal sealed class DocumentPropertyCollection : Microsoft.Office.Core.DocumentProperties
    {
        internal const int MaxStringLength = 255;
        private const int StringType = (int)Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString;

        private readonly Document m_Document;
        private readonly List<DocumentPropertyItem> m_List = new List<DocumentPropertyItem>();

        internal DocumentPropertyCollection(Document document)
        {
            m_Document = document;
        }

        internal IList<DocumentPropertyItem> All { get { return m_List; } }

        public Microsoft.Office.Core.DocumentProperty this[object Index]
        {
            get
            {
                DocumentPropertyItem item = Find(Index as string);
                if (item == null)
                    throw new ArgumentException("Value does not fall within the expected range.");
                return item;
            }
        }

        public int Count { get { return m_List.Count; } }

        public Microsoft.Office.Core.DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource)
        {
            if (LinkToContent || TextSpan.Arg(Type, StringType) != StringType)
                throw new COMException("Only unlinked string properties are supported here.", unchecked((int)0x80004001));
            if (string.IsNullOrEmpty(Name) || Name.IndexOf('|') >= 0)
                throw new ArgumentException("Value does not fall within the expected range.");
            if (Find(Name) != null)
                throw new COMException("A property named " + Name + " already exists.", unchecked((int)0x80004005));
            DocumentPropertyItem item = new DocumentPropertyItem(this, Name);
            item.Value = Value;
            m_List.Add(item);
            m_Document.OnContentChanged();
            return item;
        }

        public IEnumerator GetEnumerator() { return new List<DocumentPropertyItem>(m_List).GetEnumerator(); }

        internal DocumentPropertyItem Find(string name)
        {
            foreach (DocumentPropertyItem item in m_List)
            {
                if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                    return item;
            }
            return null;
        }

        internal void Remove(DocumentPropertyItem item)
        {
            m_List.Remove(item);
            m_Document.OnContentChanged();
        }

        internal void Changed() { m_Document.OnContentChanged(); }

        /// <summary>For the file reader: a custom property, added or given a new value.</summary>
        internal void Load(string name, string value)
        {
            DocumentPropertyItem item = Find(name);
            if (item == null)
            {
                item = new DocumentPropertyItem(this, name);
                m_List.Add(item);
            }
            item.Value = value;
        }

        internal void CopyFrom(DocumentPropertyCollection other)
        {
            foreach (DocumentPropertyItem item in other.m_List)
                Load(item.Name, (string)item.Value);
        }
    }

    internal sealed class DocumentPropertyItem : Microsoft.Office.Core.DocumentProperty
    {
        private readonly DocumentPropertyCollection m_Owner;
        private readonly string m_Name;
        private string m_Value = "";

        internal DocumentPropertyItem(DocumentPropertyCollection owner, string name)
        {
            m_Owner = owner;
            m_Name = name;
        }

        public void Delete() { m_Owner.Remove(this); }

        /// <summary>Nothing renames a property here: setting Name throws.</summary>
        public string Name
        {
            get { return m_Name; }
            set { throw new NotSupportedException("Renaming a property is not supported here."); }
        }

        /// <summary>The value, a string.</summary>
        public object Value
        {
            get { return m_Value; }
            set
            {
                string s = value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
                if (s.Length > DocumentPropertyCollection.MaxStringLength)
                    throw new COMException("The value is longer than 255 characters.", unchecked((int)0x80070057));
                m_Value = s;
                m_Owner.Changed();
            }
        }
    }
}
