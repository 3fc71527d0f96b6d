// Stand-in for Word's object model (Microsoft.Office.Interop.Word): the application with its documents,
// options, templates, global templates (AddIns), command bars (none) and events. Everything is in memory;
// documents and templates are files in DocumentFile's format.
//
// Host surface (what a window uses; everything else is Word's own members):
//   new Application()                  data folder "data" beside this assembly; new Application(folder)
//   Version (settable)                 "16.0"; "11.0" for an older Word
//   Documents.Open(path)               opens a file, makes it active, raises DocumentOpen then DocumentChange
//   Documents.Add(ref template, ...)   a new document from a template (path, or name in the template folders)
//   Document.Activate / Window.Activate   makes a document active, raises DocumentChange
//   Document.Save / SaveAs             raise DocumentBeforeSave then write the file
//   Document.Close(ref SaveChanges, ...)  closes it (raises DocumentChange when the active one changes)
//   Quit()                             raises Quit, then closes every document without saving (as in
//                                      Word's interop, call it through _Application: on Application
//                                      the name is the event)
//   Changed (event)                    raised after any change to documents, selections, windows,
//                                      or the document list, unless ScreenUpdating is
//                                      off (one Changed follows when it is turned back on); sender is
//                                      the Document changed, or the Application
// Data folder: Templates (user templates, Normal.dotm), Startup (global templates), Samples
// (documents folder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();
    public delegate void ApplicationEvents4_QuitEventHandler();

    public abstract class _Application
    {
        private readonly List<Document> m_Documents = new List<Document>();
        private readonly Dictionary<string, Template> m_Templates = new Dictionary<string, Template>(StringComparer.OrdinalIgnoreCase);
        private readonly List<AddIn> m_AddIns = new List<AddIn>();
        private readonly Options m_Options;
        private readonly Microsoft.Office.Core.CommandBars m_CommandBars;
        private Document m_Active;
        private Template m_Normal;
        private bool m_ScreenUpdating = true;
        private bool m_ChangedWhileOff;
        private int m_NewCount;
        private string m_Version = "16.0";
        internal Fragment Clipboard;

        internal _Application(string dataFolder)
        {
            if (dataFolder == null)
                dataFolder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(_Application).Assembly.Location), "data");
            m_Options = new Options(System.IO.Path.GetFullPath(dataFolder));
            m_CommandBars = new Microsoft.Office.Core.CommandBars();
            LoadNormalAndGlobals();
        }

        /// <summary>Loads Normal.dotm from the user templates folder (built-in styles only when absent) and installs the startup folder's templates.</summary>
        private void LoadNormalAndGlobals()
        {
            string normal = System.IO.Path.Combine(m_Options.PathOf(WdDefaultFilePath.wdUserTemplatesPath), "Normal.dotm");
            m_Normal = File.Exists(normal) ? LoadTemplate(normal) : new Template(this, normal);
            m_Templates[normal] = m_Normal;
            string startup = m_Options.PathOf(WdDefaultFilePath.wdStartupPath);
            if (Directory.Exists(startup))
            {
                List<string> files = new List<string>(Directory.GetFiles(startup));
                files.Sort(StringComparer.OrdinalIgnoreCase);
                foreach (string file in files)
                {
                    if (IsTemplateFile(file))
                        m_AddIns.Add(new AddIn(GetTemplate(file)));
                }
            }
        }

        internal static bool IsTemplateFile(string path)
        {
            string ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
            return ext == ".dot" || ext == ".dotx" || ext == ".dotm";
        }

        /// <summary>Backslashes in paths given to the model are taken as separators on this system.</summary>
        internal static string NormalizePath(string path)
        {
            if (System.IO.Path.DirectorySeparatorChar == '/')
                path = path.Replace('\\', '/');
            return System.IO.Path.GetFullPath(path);
        }

        internal Options OptionsInternal { get { return m_Options; } }

        internal Template NormalTemplate { get { return m_Normal; } }

        private Template LoadTemplate(string fullName)
        {
            Template t = new Template(this, fullName);
            DocumentFile.ReadTemplate(t, fullName);
            return t;
        }

        private Template GetTemplate(string fullName)
        {
            Template t;
            if (!m_Templates.TryGetValue(fullName, out t))
            {
                t = LoadTemplate(fullName);
                m_Templates[fullName] = t;
            }
            return t;
        }

        /// <summary>
        /// A template by full path, or by name: one already loaded, else a file in the user
        /// templates folder, then the startup folder. Null when there is none.
        /// </summary>
        internal Template FindTemplate(string spec)
        {
            if (string.IsNullOrEmpty(spec))
                return m_Normal;
            string norm = NormalizePath(spec);
            if (m_Templates.ContainsKey(norm))
                return m_Templates[norm];
            string name = System.IO.Path.GetFileName(norm);
            bool bare = spec.IndexOf('/') < 0 && spec.IndexOf('\\') < 0;
            if (bare)
            {
                foreach (Template t in m_Templates.Values)
                {
                    if (string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase))
                        return t;
                }
                foreach (WdDefaultFilePath where in new[] { WdDefaultFilePath.wdUserTemplatesPath, WdDefaultFilePath.wdStartupPath })
                {
                    string candidate = System.IO.Path.Combine(m_Options.PathOf(where), name);
                    if (File.Exists(candidate))
                        return GetTemplate(candidate);
                }
            }
            if (File.Exists(norm))
                return GetTemplate(norm);
            return null;
        }

        // ---- events (raised through these hooks; Application carries the events) ----

        internal abstract void OnDocumentOpen(Document doc);
        internal abstract void OnDocumentBeforeSave(Document doc);
        internal abstract void OnDocumentChange();
        internal abstract void OnQuit();

        /// <summary>Raised after a change (see the file's header); a window redraws on it.</summary>
        public event EventHandler Changed;

        internal void RaiseChanged(object sender)
        {
            if (!m_ScreenUpdating)
            {
                m_ChangedWhileOff = true;
                return;
            }
            EventHandler changed = Changed;
            if (changed != null)
                changed(sender, EventArgs.Empty);
        }

        internal void Activate(Document doc)
        {
            if (m_Active == doc)
                return;
            m_Active = doc;
            OnDocumentChange();
            RaiseChanged(this);
        }

        internal Document AddDocument(object template)
        {
            string spec = template == null || template is Missing ? null : Convert.ToString(template);
            Template t = FindTemplate(spec);
            if (t == null)
                throw TextSpan.Error(5174, "This file could not be found. (" + spec + ")");
            Document doc = new Document(this, "Document" + (++m_NewCount));
            doc.CopyFrom(t.Content);
            doc.AttachQuietly(t);
            doc.SetWindow(new Window(doc));
            m_Documents.Add(doc);
            Activate(doc);
            return doc;
        }

        internal Document OpenDocument(string path)
        {
            string full = NormalizePath(path);
            foreach (Document open in m_Documents)
            {
                if (string.Equals(open.FullName, full, StringComparison.OrdinalIgnoreCase))
                {
                    Activate(open);
                    return open;
                }
            }
            if (!File.Exists(full))
                throw TextSpan.Error(5174, "This file could not be found. (" + full + ")");
            Document doc = new Document(this, System.IO.Path.GetFileName(full));
            DocumentFile.ReadDocument(doc, full);
            doc.SetFile(full, DocumentFile.FormatOf(full));
            doc.SetWindow(new Window(doc));
            m_Documents.Add(doc);
            m_Active = doc;
            OnDocumentOpen(doc);
            OnDocumentChange();
            RaiseChanged(this);
            return doc;
        }

        internal void CloseDocument(Document doc)
        {
            if (!m_Documents.Remove(doc))
                return;
            doc.SetWindow(null);
            if (m_Active == doc)
            {
                m_Active = m_Documents.Count == 0 ? null : m_Documents[m_Documents.Count - 1];
                OnDocumentChange();
            }
            RaiseChanged(this);
        }

        internal IList<Document> DocumentList { get { return m_Documents; } }

        // ---- Word's members ----

        /// <summary>"16.0" unless set (e.g. "11.0" for an older Word).</summary>
        public string Version { get { return m_Version; } set { m_Version = value; } }

        public bool ScreenUpdating
        {
            get { return m_ScreenUpdating; }
            set
            {
                m_ScreenUpdating = value;
                if (value && m_ChangedWhileOff)
                {
                    m_ChangedWhileOff = false;
                    RaiseChanged(this);
                }
            }
        }

        /// <summary>The active document; throws COMException when no document is open.</summary>
        public Document ActiveDocument
        {
            get
            {
                if (m_Active == null)
                    throw TextSpan.Error(4248, "This command is not available because no document is open.");
                return m_Active;
            }
        }

        public Window ActiveWindow { get { return ActiveDocument.ActiveWindow; } }

        public Documents Documents { get { return new Documents(this); } }
        public Options Options { get { return m_Options; } }

        public Templates Templates
        {
            get
            {
                List<Template> list = new List<Template> { m_Normal };
                foreach (AddIn a in m_AddIns)
                {
                    if (a.Installed && !list.Contains(a.Template))
                        list.Add(a.Template);
                }
                foreach (Document d in m_Documents)
                {
                    Template t = d.Attached;
                    if (!list.Contains(t))
                        list.Add(t);
                }
                return new Templates(list);
            }
        }

        public AddIns AddIns { get { return new AddIns(m_AddIns); } }
        public Microsoft.Office.Core.CommandBars CommandBars { get { return m_CommandBars; } }

        /// <summary>Ends the application: raises Quit, then closes every document without saving.</summary>
        public void Quit()
        {
            OnQuit();
            foreach (Document doc in new List<Document>(m_Documents))
                CloseDocument(doc);
        }
    }

    /// <summary>The application object a host creates; Word's application events are here.</summary>
    public class Application : _Application
    {
        public Application() : base(null) { }

        /// <summary>With a data folder of its own (holding Templates, Startup and Samples).</summary>
        public Application(string dataFolder) : base(dataFolder) { }

        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        public event ApplicationEvents4_QuitEventHandler Quit;

        internal override void OnDocumentOpen(Document doc)
        {
            ApplicationEvents4_DocumentOpenEventHandler h = DocumentOpen;
            if (h != null)
                h(doc);
        }

        /// <summary>Nothing here cancels a save: what a handler leaves in Cancel is not read.</summary>
        internal override void OnDocumentBeforeSave(Document doc)
        {
            bool saveAsUI = false, cancel = false;
            ApplicationEvents4_DocumentBeforeSaveEventHandler h = DocumentBeforeSave;
            if (h != null)
                h(doc, ref saveAsUI, ref cancel);
        }

        internal override void OnDocumentChange()
        {
            ApplicationEvents4_DocumentChangeEventHandler h = DocumentChange;
            if (h != null)
                h();
        }

        internal override void OnQuit()
        {
            ApplicationEvents4_QuitEventHandler h = Quit;
            if (h != null)
                h();
        }
    }

    public class Documents : IEnumerable
    {
        private readonly _Application m_App;

        internal Documents(_Application app) { m_App = app; }

        public int Count { get { return m_App.DocumentList.Count; } }

        /// <summary>
        /// A new document from Template (a full path, or a name found in the template folders;
        /// missing or "" is Normal), made the active one. NewTemplate, DocumentType and Visible are
        /// not used: every caller asks for a visible document.
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            return m_App.AddDocument(Template);
        }

        /// <summary>Opens a file (already open: just activates it). Raises DocumentOpen, then DocumentChange.</summary>
        public Document Open(string FileName) { return m_App.OpenDocument(FileName); }

        public IEnumerator GetEnumerator() { return new List<Document>(m_App.DocumentList).GetEnumerator(); }
    }

    public class Options
    {
        private readonly Dictionary<WdDefaultFilePath, string> m_Paths = new Dictionary<WdDefaultFilePath, string>();

        internal Options(string dataFolder)
        {
            m_Paths[WdDefaultFilePath.wdUserTemplatesPath] = Path.Combine(dataFolder, "Templates");
            m_Paths[WdDefaultFilePath.wdStartupPath] = Path.Combine(dataFolder, "Startup");
            m_Paths[WdDefaultFilePath.wdDocumentsPath] = Path.Combine(dataFolder, "Samples");
            MeasurementUnit = WdMeasurementUnits.wdInches;
            AutoWordSelection = true;
        }

        internal string PathOf(WdDefaultFilePath which) { return m_Paths[which]; }

        /// <summary>A folder Word uses: the user templates, startup or documents folder.</summary>
        public string get_DefaultFilePath(WdDefaultFilePath Path) { return PathOf(Path); }

        public WdMeasurementUnits MeasurementUnit { get; set; }
        public bool AutoWordSelection { get; set; }
        public bool SavePropertiesPrompt { get; set; }
        public bool SaveNormalPrompt { get; set; }
    }
}
