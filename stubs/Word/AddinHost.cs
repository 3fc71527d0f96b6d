// Stands in for Microsoft Word's window: how Word loads a COM add-in and serves its ribbon, without
// any UI of its own (the window, MainWindow.cs, and the tests use it).
//
//   AddinHost host = new AddinHost(application);  // a Microsoft.Office.Interop.Word.Application,
//                                                 // Version already set ("11.0" for Word 2003)
//   host.Load();       // becomes ADXAddinModule.HostUI, creates the add-in (AddinTypeName, from
//                      // the folder of this program), connects it (AddinInitialize); from Version 12
//                      // on asks for the ribbon RibbonId, calls customUI onLoad with an IRibbonUI,
//                      // loadImage for each image="" name, and evaluates every control
//   host.Tabs, host.Find(id)   the ribbon's tabs and controls as last evaluated (RibbonItem)
//   host.Click(id)     onAction(IRibbonControl: the control's id and tag, the active Word Window)
//   host.Refresh()     evaluates getVisible, getLabel and getImage again, then raises
//                      RibbonChanged. IRibbonUI.Invalidate ends here, or raises Invalidated instead
//                      when a window handles that event (to refresh later, on its own thread)
//   host.CommandBars   Word 2003: the add-in's menus (ADXMainMenu) and toolbars (ADXCommandBar)
//   host.TaskPanes     the task panes the add-in asked to show; TaskPaneShown tells a window
//                      (TaskPaneHidden: the add-in hid one)
//   host.DialogOwner   the window that owns the add-in's error dialog (null: none)
//   host.Quit()        quits the Application (its Quit event reaches the add-in)
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using AddinExpress.MSO;
using WordApp = Microsoft.Office.Interop.Word.Application;

namespace Word
{
    /// <summary>A ribbon element (tab, group, button, menu, separator, labelControl ...) as evaluated.</summary>
    public sealed class RibbonItem
    {
        internal RibbonItem(XElement element, RibbonItem parent)
        {
            Element = element;
            Parent = parent;
            Kind = element.Name.LocalName;
            Id = Attr("id") ?? "";
            Items = new List<RibbonItem>();
            Visible = true;
        }

        public XElement Element { get; private set; }
        public RibbonItem Parent { get; private set; }
        public List<RibbonItem> Items { get; private set; }
        /// <summary>The element's name: tab, group, button, menu, separator, labelControl ...</summary>
        public string Kind { get; private set; }
        public string Id { get; private set; }
        public string Tag { get { return Attr("tag"); } }
        public string KeyTip { get { return Attr("keytip"); } }
        public string ScreenTip { get { return Attr("screentip"); } }
        public bool Large { get { return Attr("size") == "large"; } }

        public string Label { get; internal set; }
        public bool Visible { get; internal set; }
        public Image Image { get; internal set; }
        /// <summary>Visible, and so is every element it is in.</summary>
        public bool Shown { get { return Visible && (Parent == null || Parent.Shown); } }

        public string Attr(string name)
        {
            XAttribute a = Element.Attribute(name);
            return a == null ? null : a.Value;
        }

        public override string ToString() { return Kind + " " + Id; }
    }

    /// <summary>A task pane the add-in asked to show beside the document of a Word window.</summary>
    public sealed class TaskPaneInfo
    {
        public object HostWindow { get; internal set; }
        public Control Control { get; internal set; }
        public string Title { get; internal set; }
        public int Width { get; internal set; }
    }

    public sealed class AddinHost : IADXHostUI
    {
        public const string AddinTypeName = "SWIFT.AddinModule, SWIFT";
        public const string RibbonId = "Microsoft.Word.Document";

        private readonly Dictionary<string, Image> m_LoadedImages = new Dictionary<string, Image>();
        private readonly List<TaskPaneInfo> m_TaskPanes = new List<TaskPaneInfo>();
        private XElement m_CustomUI;

        public AddinHost(WordApp application)
        {
            Application = application;
            Tabs = new List<RibbonItem>();
        }

        public WordApp Application { get; private set; }
        public ADXAddinModule Module { get; private set; }
        /// <summary>The ribbon XML the add-in gave ("" when none, or started as Word 2003).</summary>
        public string RibbonXml { get; private set; }
        public List<RibbonItem> Tabs { get; private set; }
        public IList<TaskPaneInfo> TaskPanes { get { return m_TaskPanes; } }
        public IWin32Window DialogOwner { get; set; }

        public event EventHandler RibbonChanged;
        public event EventHandler Invalidated;
        public event EventHandler<TaskPaneEventArgs> TaskPaneShown;
        public event EventHandler<TaskPaneEventArgs> TaskPaneHidden;

        public void Load()
        {
            ADXAddinModule.HostUI = this;
            Module = (ADXAddinModule)Activator.CreateInstance(Type.GetType(AddinTypeName, true));
            Module.ConnectToHost(Application);
            RibbonXml = "";
            if (Module.HostMajorVersion < 12)
                return;
            RibbonXml = Module.GetRibbonXml(RibbonId);
            if (RibbonXml.Length == 0)
                return;
            m_CustomUI = XElement.Parse(RibbonXml);
            foreach (XElement tabs in m_CustomUI.Descendants())
            {
                if (tabs.Name.LocalName == "tabs" && tabs.Parent != null && tabs.Parent.Name.LocalName == "ribbon")
                {
                    foreach (XElement tab in tabs.Elements())
                        Tabs.Add(Build(tab, null));
                }
            }
            string onLoad = Root("onLoad");
            if (onLoad != null)
                Module.InvokeRibbonCallback(onLoad, new ADXRibbonUI());
            Refresh();
        }

        private string Root(string name)
        {
            XAttribute a = m_CustomUI.Attribute(name);
            return a == null ? null : a.Value;
        }

        private RibbonItem Build(XElement e, RibbonItem parent)
        {
            RibbonItem item = new RibbonItem(e, parent);
            string image = item.Attr("image");
            string loadImage = Root("loadImage");
            if (image != null && loadImage != null && !m_LoadedImages.ContainsKey(image))
                m_LoadedImages[image] = ToImage(Module.InvokeRibbonCallback(loadImage, image));
            foreach (XElement child in e.Elements())
                item.Items.Add(Build(child, item));
            return item;
        }

        public IEnumerable<RibbonItem> All
        {
            get
            {
                Stack<RibbonItem> todo = new Stack<RibbonItem>();
                for (int i = Tabs.Count - 1; i >= 0; i--)
                    todo.Push(Tabs[i]);
                while (todo.Count > 0)
                {
                    RibbonItem item = todo.Pop();
                    yield return item;
                    for (int i = item.Items.Count - 1; i >= 0; i--)
                        todo.Push(item.Items[i]);
                }
            }
        }

        /// <summary>The ribbon element with this id; null when there is none.</summary>
        public RibbonItem Find(string id)
        {
            foreach (RibbonItem item in All)
            {
                if (item.Id == id)
                    return item;
            }
            return null;
        }

        /// <summary>The control as a callback receives it: id, tag and the active Word window.</summary>
        public IRibbonControl ControlFor(RibbonItem item)
        {
            object window = null;
            try
            {
                window = ((Microsoft.Office.Interop.Word._Application)Application).ActiveWindow;
            }
            catch (Exception)
            {
            }
            return new ADXRibbonControl(item.Id, item.Tag, window);
        }

        private object Call(RibbonItem item, string attribute)
        {
            string callback = item.Attr(attribute);
            return callback == null ? null : Module.InvokeRibbonCallback(callback, ControlFor(item));
        }

        public void Refresh()
        {
            foreach (RibbonItem item in All)
            {
                object label = Call(item, "getLabel");
                item.Label = label as string ?? item.Attr("label") ?? "";
                item.Visible = Call(item, "getVisible") as bool? ?? true;
                Image image = null;
                if (item.Attr("getImage") != null)
                    image = ToImage(Call(item, "getImage"));
                else if (item.Attr("image") != null)
                    m_LoadedImages.TryGetValue(item.Attr("image"), out image);
                item.Image = image;
            }
            if (RibbonChanged != null)
                RibbonChanged(this, EventArgs.Empty);
        }

        /// <summary>Clicks the control (onAction). A control not shown can't be clicked.</summary>
        public void Click(RibbonItem item)
        {
            string onAction = item.Attr("onAction");
            if (!item.Shown || onAction == null)
                throw new InvalidOperationException(item + " can't be clicked (hidden or no onAction).");
            Module.InvokeRibbonCallback(onAction, ControlFor(item));
        }

        public void Click(string id)
        {
            RibbonItem item = Find(id);
            if (item == null)
                throw new ArgumentException("The ribbon has no control '" + id + "'.");
            Click(item);
        }

        /// <summary>Word 2003: the add-in's menus and toolbars for Word, as they stand.</summary>
        public IList<ADXCommandBar> CommandBars
        {
            get
            {
                List<ADXCommandBar> bars = new List<ADXCommandBar>();
                if (Module != null)
                {
                    foreach (IComponent c in Module.GetContainer().Components)
                    {
                        ADXCommandBar bar = c as ADXCommandBar;
                        if (bar != null && (bar.SupportedApps & ADXOfficeHostApp.ohaWord) != 0)
                            bars.Add(bar);
                    }
                }
                return bars;
            }
        }

        public void Quit()
        {
            ((Microsoft.Office.Interop.Word._Application)Application).Quit();
            if (ADXAddinModule.HostUI == this)
                ADXAddinModule.HostUI = null;
        }

        /// <summary>The picture a callback gave (an IPictureDisp over a bitmap); null when none.</summary>
        public static Image ToImage(object picture)
        {
            if (picture == null)
                return null;
            foreach (string name in new[] { "Image", "Bitmap" })
            {
                System.Reflection.PropertyInfo p = picture.GetType().GetProperty(name);
                if (p != null && typeof(Image).IsAssignableFrom(p.PropertyType))
                    return (Image)p.GetValue(picture, null);
            }
            return null;
        }

        void IADXHostUI.ShowTaskPane(object hostWindow, Control control, string title, int width)
        {
            TaskPaneInfo pane = m_TaskPanes.Find(p => p.Control == control);
            if (pane == null)
            {
                pane = new TaskPaneInfo { HostWindow = hostWindow, Control = control };
                m_TaskPanes.Add(pane);
            }
            pane.Title = title;
            pane.Width = width;
            if (TaskPaneShown != null)
                TaskPaneShown(this, new TaskPaneEventArgs(pane));
        }

        void IADXHostUI.HideTaskPane(Control control)
        {
            TaskPaneInfo pane = m_TaskPanes.Find(p => p.Control == control);
            if (pane != null && TaskPaneHidden != null)
                TaskPaneHidden(this, new TaskPaneEventArgs(pane));
        }

        void IADXHostUI.InvalidateRibbon()
        {
            if (Invalidated != null)
                Invalidated(this, EventArgs.Empty);
            else if (m_CustomUI != null)
                Refresh();
        }
    }

    public sealed class TaskPaneEventArgs : EventArgs
    {
        public TaskPaneEventArgs(TaskPaneInfo pane) { Pane = pane; }
        public TaskPaneInfo Pane { get; private set; }
    }
}
