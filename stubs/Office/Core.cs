// Stand-in for the Office core object model (Microsoft.Office.Core): the command bar types and the
// DocProperties enumeration that the first commit's declarations and SWIFT name but do not declare,
// and a blank picture for GetImageMso. The first commit's _CommandBars, DocumentProperties and
// DocumentProperty interfaces compile into this assembly beside this file.
//
// Host surface (for the Add-in Express stand-in and the Word window): CommandBars.Add makes a bar,
// CommandBar.Controls.Add puts buttons and popups on it, CommandBarButton.Click is raised by Execute,
// and every such change raises Application.Changed so a window can redraw its bars.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Office.Core
{
    /// <summary>The base of Office's dispatch objects.</summary>
    public interface _IMsoDispObj
    {
        object Application { get; }
        int Creator { get; }
    }

    public enum DocProperties
    {
        offPropertyTypeNumber = 1,
        offPropertyTypeBoolean = 2,
        offPropertyTypeDate = 3,
        offPropertyTypeString = 4,
        offPropertyTypeFloat = 5,
    }

    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlPopup = 10,
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    /// <summary>
    /// The application's command bars. A bar is found by name (case-insensitive) or by 1-based
    /// position; any other name throws ArgumentException, as Office does.
    /// </summary>
    public class CommandBars : _CommandBars
    {
        private readonly object m_Application;
        private readonly Action m_Changed;
        private readonly List<CommandBar> m_Bars = new List<CommandBar>();

        internal CommandBars(object application, Action changed)
        {
            m_Application = application;
            m_Changed = changed;
        }

        public object Application { get { return m_Application; } }
        public int Creator { get { return 0x4D535744; } }
        public int Count { get { return m_Bars.Count; } }

        public CommandBar this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name != null)
                {
                    foreach (CommandBar bar in m_Bars)
                    {
                        if (string.Equals(bar.Name, name, StringComparison.OrdinalIgnoreCase))
                            return bar;
                    }
                }
                else if (Index != null && !(Index is System.Reflection.Missing))
                {
                    int i = Convert.ToInt32(Index);
                    if (i >= 1 && i <= m_Bars.Count)
                        return m_Bars[i - 1];
                }
                throw new ArgumentException("Value does not fall within the expected range.");
            }
        }

        /// <summary>Adds a bar; Position, MenuBar and Temporary are accepted and ignored.</summary>
        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            string name = Name as string;
            if (string.IsNullOrEmpty(name))
                name = "Custom " + (m_Bars.Count + 1);
            foreach (CommandBar bar in m_Bars)
            {
                if (string.Equals(bar.Name, name, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("A command bar named " + name + " already exists.");
            }
            CommandBar added = new CommandBar(this, name);
            m_Bars.Add(added);
            OnChanged();
            return added;
        }

        internal void OnChanged()
        {
            if (m_Changed != null)
                m_Changed();
        }

        /// <summary>A blank (fully transparent) picture of the size asked, in pixels.</summary>
        public stdole.IPictureDisp GetImageMso(string idMso, int Width, int Height)
        {
            if (Width <= 0 || Height <= 0)
                throw new ArgumentException("Value does not fall within the expected range.");
            return new PictureDisp(new Bitmap(Width, Height));
        }

        public IEnumerator GetEnumerator() { return new List<CommandBar>(m_Bars).GetEnumerator(); }
    }

    public class CommandBar
    {
        private readonly CommandBars m_Bars;
        private bool m_Visible = true;

        internal CommandBar(CommandBars bars, string name)
        {
            m_Bars = bars;
            Name = name;
            Controls = new CommandBarControls(bars);
        }

        public string Name { get; private set; }
        public CommandBarControls Controls { get; private set; }
        public bool Visible { get { return m_Visible; } set { m_Visible = value; m_Bars.OnChanged(); } }
    }

    /// <summary>The controls of a bar or a popup; items are 1-based.</summary>
    public class CommandBarControls : IEnumerable
    {
        private readonly CommandBars m_Bars;
        private readonly List<CommandBarControl> m_Controls = new List<CommandBarControl>();

        internal CommandBarControls(CommandBars bars) { m_Bars = bars; }

        public int Count { get { return m_Controls.Count; } }

        public CommandBarControl this[object Index]
        {
            get
            {
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > m_Controls.Count)
                    throw new ArgumentException("Value does not fall within the expected range.");
                return m_Controls[i - 1];
            }
        }

        /// <summary>
        /// Adds a button (Type missing or msoControlButton) or a popup (msoControlPopup) before the
        /// 1-based position Before, or at the end. Id and Temporary are accepted and ignored.
        /// </summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            int type = Arg(Type, (int)MsoControlType.msoControlButton);
            CommandBarControl control;
            if (type == (int)MsoControlType.msoControlPopup)
                control = new CommandBarPopup(m_Bars);
            else if (type == (int)MsoControlType.msoControlButton)
                control = new CommandBarButton(m_Bars);
            else
                throw new ArgumentException("Value does not fall within the expected range.");
            control.Parameter = Parameter as string ?? "";
            int before = Arg(Before, 0);
            if (before >= 1 && before <= m_Controls.Count)
                m_Controls.Insert(before - 1, control);
            else
                m_Controls.Add(control);
            m_Bars.OnChanged();
            return control;
        }

        public IEnumerator GetEnumerator() { return new List<CommandBarControl>(m_Controls).GetEnumerator(); }

        private static int Arg(object o, int dflt)
        {
            return (o == null || o is System.Reflection.Missing) ? dflt : Convert.ToInt32(o);
        }
    }

    public abstract class CommandBarControl
    {
        private readonly CommandBars m_Bars;
        private string m_Caption = "";
        private bool m_Visible = true;
        private bool m_Enabled = true;

        internal CommandBarControl(CommandBars bars)
        {
            m_Bars = bars;
            Tag = "";
        }

        public string Caption { get { return m_Caption; } set { m_Caption = value ?? ""; m_Bars.OnChanged(); } }
        public string Tag { get; set; }
        public string Parameter { get; set; }
        public bool Visible { get { return m_Visible; } set { m_Visible = value; m_Bars.OnChanged(); } }
        public bool Enabled { get { return m_Enabled; } set { m_Enabled = value; m_Bars.OnChanged(); } }

        /// <summary>Runs the control's action, as a click does.</summary>
        public abstract void Execute();
    }

    public class CommandBarButton : CommandBarControl
    {
        internal CommandBarButton(CommandBars bars) : base(bars) { }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public override void Execute()
        {
            if (!Enabled)
                return;
            bool cancelDefault = false;
            _CommandBarButtonEvents_ClickEventHandler click = Click;
            if (click != null)
                click(this, ref cancelDefault);
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        internal CommandBarPopup(CommandBars bars) : base(bars)
        {
            Controls = new CommandBarControls(bars);
        }

        public CommandBarControls Controls { get; private set; }

        /// <summary>A popup only opens its menu; it has no action of its own.</summary>
        public override void Execute() { }
    }

    /// <summary>
    /// A picture handed out as stdole.IPictureDisp. There is no GDI handle here (Handle is 0); a
    /// host draws <see cref="Image"/> instead. Width and Height are in HIMETRIC units, as OLE
    /// pictures report them.
    /// </summary>
    public class PictureDisp : stdole.IPictureDisp
    {
        public PictureDisp(Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            Image = image;
        }

        public Image Image { get; private set; }
        public int Handle { get { return 0; } }
        public int hPal { get { return 0; } set { } }
        public short Type { get { return 1; } }
        public int Width { get { return (int)Math.Round(Image.Width * 2540.0 / 96.0); } }
        public int Height { get { return (int)Math.Round(Image.Height * 2540.0 / 96.0); } }

        public void Render(int hdc, int x, int y, int cx, int cy, int xSrc, int ySrc, int cxSrc, int cySrc, IntPtr prcWBounds)
        {
            throw new NotSupportedException("There are no device contexts here; draw Image instead.");
        }
    }
}
