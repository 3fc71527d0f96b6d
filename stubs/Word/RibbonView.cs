// Stands in for Microsoft Word's window: the add-in's ribbon tabs (from AddinHost's evaluated
// customUI) and, when started as Word 2003, the add-in's menus and toolbars (ADX command bars).
// Plain controls: a tab page per ribbon tab, a ToolStrip per group with its label under it, menus
// as drop-down buttons. Only the elements the add-in's customUI has: tab, group, button, menu (of
// buttons), separator, labelControl.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace Word
{
    internal sealed class RibbonView : TabControl
    {
        private readonly AddinHost m_Host;
        private readonly Dictionary<RibbonItem, ToolStripItem> m_Items = new Dictionary<RibbonItem, ToolStripItem>();
        private readonly Dictionary<RibbonItem, Control> m_Containers = new Dictionary<RibbonItem, Control>();

        public RibbonView(AddinHost host)
        {
            m_Host = host;
            Dock = DockStyle.Top;
            Height = 146;
            Font = new Font(FontFamily.GenericSansSerif, 8f);
            ShowToolTips = true;
            foreach (RibbonItem tab in host.Tabs)
            {
                TabPage page = new TabPage();
                FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
                foreach (RibbonItem group in tab.Items)
                    groups.Controls.Add(BuildGroup(group));
                page.Controls.Add(groups);
                TabPages.Add(page);
                m_Containers[tab] = page;
            }
            host.RibbonChanged += delegate { Sync(); };
            Sync();
        }

        private Control BuildGroup(RibbonItem group)
        {
            Panel panel = new Panel { Width = 10, Height = 98, Margin = new Padding(2, 0, 2, 0), BorderStyle = BorderStyle.FixedSingle };
            ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Fill, AutoSize = false, LayoutStyle = ToolStripLayoutStyle.Flow, ImageScalingSize = new Size(32, 32), CanOverflow = false, RenderMode = ToolStripRenderMode.System, Font = Font };
            Label label = new Label { Dock = DockStyle.Bottom, Height = 16, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.GrayText };
            ((FlowLayoutSettings)strip.LayoutSettings).FlowDirection = FlowDirection.TopDown;
            AddItems(strip.Items, group.Items, false);
            panel.Controls.Add(strip);
            panel.Controls.Add(label);
            panel.Tag = label;
            m_Containers[group] = panel;
            return panel;
        }

        private void AddItems(ToolStripItemCollection target, List<RibbonItem> items, bool inMenu)
        {
            foreach (RibbonItem item in items)
            {
                ToolStripItem made;
                // Only separator, labelControl and menu have their own case; any other kind of
                // element falls to the default and becomes a plain button or menu item, whereas
                // Word draws a toggle button, drop-down, gallery and so on each as its own kind of
                // control.
                switch (item.Kind)
                {
                    case "separator":
                        made = new ToolStripSeparator();
                        break;
                    case "labelControl":
                        made = new ToolStripLabel();
                        break;
                    case "menu":
                        ToolStripDropDownButton drop = new ToolStripDropDownButton();
                        AddItems(drop.DropDownItems, item.Items, true);
                        made = drop;
                        break;
                    default:
                        made = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                        RibbonItem clicked = item;
                        made.Click += delegate { m_Host.Click(clicked); };
                        break;
                }
                if (!inMenu && !(made is ToolStripSeparator))
                {
                    made.ImageScaling = ToolStripItemImageScaling.None;
                    made.TextImageRelation = item.Large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
                    made.AutoSize = true;
                }
                made.ToolTipText = item.ScreenTip;
                made.Name = item.Id;
                m_Items[item] = made;
                target.Add(made);
            }
        }

        /// <summary>Shows the ribbon as last evaluated: labels, images, visibility.</summary>
        private void Sync()
        {
            foreach (KeyValuePair<RibbonItem, Control> pair in m_Containers)
            {
                RibbonItem item = pair.Key;
                TabPage page = pair.Value as TabPage;
                if (page != null)
                {
                    page.Text = item.Label;
                    // Word shows a key tip as a badge when Alt is pressed; here the key tip
                    // appears only in the tab's tooltip.
                    page.ToolTipText = item.KeyTip == null ? item.Label : "Key tip: " + item.KeyTip;
                    continue;
                }
                Panel panel = (Panel)pair.Value;
                ((Label)panel.Tag).Text = item.Label;
                panel.Visible = item.Visible;
            }
            // Only visibility, label and image are applied here, so every ribbon control stays
            // clickable, whereas Word greys out a control whose getEnabled callback returns false.
            foreach (KeyValuePair<RibbonItem, ToolStripItem> pair in m_Items)
            {
                RibbonItem item = pair.Key;
                ToolStripItem ts = pair.Value;
                ts.Visible = item.Visible;
                if (ts is ToolStripSeparator)
                    continue;
                ts.Text = item.Label;
                if (item.Image != null)
                {
                    int size = item.Large ? 32 : 16;
                    ts.Image = new Bitmap(item.Image, size, size);
                }
                else
                    ts.Image = null;
            }
            foreach (Control c in m_Containers.Values)
            {
                Panel panel = c as Panel;
                if (panel == null || panel is TabPage)
                    continue;
                ToolStrip strip = (ToolStrip)panel.Controls[0];
                panel.Width = 2000;
                strip.PerformLayout();
                int width = 0;
                foreach (ToolStripItem ts in strip.Items)
                {
                    if (ts.Available)
                        width = Math.Max(width, ts.Bounds.Right + ts.Margin.Right);
                }
                width += 6;
                panel.Width = Math.Max(((Label)panel.Tag).PreferredWidth + 8, width);
            }
        }
    }

    /// <summary>Word 2003: the add-in's main-menu controls join the menu bar; each toolbar is a ToolStrip.</summary>
    internal sealed class CommandBarView
    {
        private readonly AddinHost m_Host;
        private readonly MenuStrip m_Menu;
        private readonly int m_OwnMenuItems;
        private readonly Control m_ToolbarArea;
        private string m_Shape;

        public CommandBarView(AddinHost host, MenuStrip menu, Control toolbarArea)
        {
            m_Host = host;
            m_Menu = menu;
            m_OwnMenuItems = menu.Items.Count;
            m_ToolbarArea = toolbarArea;
        }

        /// <summary>Rebuilds the bars when any bar or control changed (caption, visible, enabled).</summary>
        public void Sync()
        {
            IList<ADXCommandBar> bars = m_Host.CommandBars;
            StringBuilder shape = new StringBuilder();
            foreach (ADXCommandBar bar in bars)
                Describe(shape.Append(bar.CommandBarName).Append('{'), bar.Controls).Append('}');
            if (shape.ToString() == m_Shape)
                return;
            m_Shape = shape.ToString();
            while (m_Menu.Items.Count > m_OwnMenuItems)
                m_Menu.Items.RemoveAt(m_OwnMenuItems);
            m_ToolbarArea.Controls.Clear();
            foreach (ADXCommandBar bar in bars)
            {
                if (bar is ADXMainMenu)
                {
                    AddControls(m_Menu.Items, bar.Controls, true);
                    continue;
                }
                ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Visible, Dock = DockStyle.Top, Text = bar.CommandBarName };
                // Each toolbar begins with a grey label holding its name, which a docked Word 2003
                // toolbar does not show, and each toolbar takes a row of its own.
                strip.Items.Add(new ToolStripLabel(bar.CommandBarName) { ForeColor = SystemColors.GrayText });
                AddControls(strip.Items, bar.Controls, false);
                m_ToolbarArea.Controls.Add(strip);
            }
            m_ToolbarArea.Height = m_ToolbarArea.Controls.Count * 27;
        }

        private static StringBuilder Describe(StringBuilder sb, ADXCommandBarControls controls)
        {
            foreach (ADXCommandBarControl c in controls)
            {
                sb.Append(c.Caption).Append(c.Visible ? 'v' : 'h').Append(c.Enabled ? 'e' : 'd');
                ADXCommandBarPopup popup = c as ADXCommandBarPopup;
                if (popup != null)
                    Describe(sb.Append('['), popup.Controls).Append(']');
                sb.Append(';');
            }
            return sb;
        }

        private void AddControls(ToolStripItemCollection target, ADXCommandBarControls controls, bool inMenu)
        {
            foreach (ADXCommandBarControl c in controls)
            {
                if (c.BeginGroup && target.Count > 0)
                    target.Add(new ToolStripSeparator { Visible = c.Visible });
                ToolStripItem made;
                ADXCommandBarPopup popup = c as ADXCommandBarPopup;
                if (popup != null)
                {
                    ToolStripDropDownItem drop = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                    AddControls(drop.DropDownItems, popup.Controls, true);
                    made = drop;
                }
                else
                {
                    ADXCommandBarButton button = (ADXCommandBarButton)c;
                    made = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                    made.ToolTipText = button.TooltipText;
                    if (button.ImageList != null && button.Image >= 0 && button.Image < button.ImageList.Images.Count)
                        made.Image = button.ImageList.Images[button.Image];
                    made.Click += delegate
                    {
                        button.PerformClick();
                        Sync();
                    };
                }
                made.Text = c.Caption;
                made.Visible = c.Visible;
                made.Enabled = c.Enabled;
                target.Add(made);
            }
        }
    }
}
