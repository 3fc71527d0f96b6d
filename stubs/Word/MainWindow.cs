// Stands in for Microsoft Word's window: a File menu (new, open, save, save as, close, exit), a
// Window menu, the add-in's ribbon (RibbonView) or, as Word 2003, its menus and toolbars
// (CommandBarView); the active document's paragraphs in a read-only view, each with its paragraph
// style in brackets and its character-style runs coloured after a [style] mark; selecting text
// there sets the model's Selection; task panes beside the document; a status bar with the style at
// the selection. The model's Changed event redraws (batched).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using WordApp = Microsoft.Office.Interop.Word.Application;
using Font = System.Drawing.Font;

namespace Word
{
    internal sealed class MainWindow : Form
    {
        /// <summary>A stretch of the view: its text maps to the model from ModelStart, or not at all (-1).</summary>
        private struct Segment
        {
            public int ViewStart, Length, ModelStart;
        }

        private readonly WordApp m_App;
        private readonly AddinHost m_Host;
        private readonly MenuStrip m_Menu = new MenuStrip();
        private readonly ToolStripMenuItem m_WindowMenu = new ToolStripMenuItem("&Window");
        /// <summary>
        /// The view is read-only, so no text can be typed into the document, unlike Word's document
        /// window; only a selection made here reaches the model.
        /// </summary>
        private readonly RichTextBox m_View = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, HideSelection = false, WordWrap = true, BackColor = Color.White, Font = new Font(FontFamily.GenericSansSerif, 10f) };
        private readonly Panel m_Body = new Panel { Dock = DockStyle.Fill };
        private readonly Panel m_Toolbars = new Panel { Dock = DockStyle.Top, Height = 0 };
        private readonly ToolStripStatusLabel m_StyleLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ToolStripStatusLabel m_DocLabel = new ToolStripStatusLabel();
        private readonly Dictionary<Control, Panel> m_Panes = new Dictionary<Control, Panel>();
        private readonly List<Segment> m_Map = new List<Segment>();
        private CommandBarView m_Bars;
        private string m_Shown;
        private int m_SelStart = -1, m_SelEnd = -1;
        private bool m_Rendering, m_RedrawPending, m_RefreshPending, m_Quitting;

        public MainWindow(WordApp app)
        {
            m_App = app;
            m_Host = new AddinHost(app) { DialogOwner = this };
            Size = new Size(1280, 820);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Word";

            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            AddCommand(file, "&New", Keys.Control | Keys.N, NewDocument);
            AddCommand(file, "&Open...", Keys.Control | Keys.O, OpenDocument);
            AddCommand(file, "&Save", Keys.Control | Keys.S, () => SaveDocument(false));
            AddCommand(file, "Save &As...", Keys.F12, () => SaveDocument(true));
            AddCommand(file, "&Close", Keys.Control | Keys.W, CloseDocument);
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, delegate { Close(); }));
            m_Menu.Items.Add(file);
            m_Menu.Items.Add(m_WindowMenu);
            MainMenuStrip = m_Menu;

            StatusStrip status = new StatusStrip();
            status.Items.Add(m_StyleLabel);
            status.Items.Add(m_DocLabel);

            m_Body.Controls.Add(m_View);
            Controls.Add(m_Body);
            Controls.Add(m_Toolbars);
            Controls.Add(status);
            m_View.SelectionChanged += delegate { ViewSelectionChanged(); };
            // Mono raises no SelectionChanged for a double-click's word selection.
            m_View.MouseUp += delegate { ViewSelectionChanged(); };

            m_App.Changed += delegate { Schedule(ref m_RedrawPending, Redraw); };
            m_Host.Invalidated += delegate { Schedule(ref m_RefreshPending, Refresh); };
            m_Host.TaskPaneShown += (s, e) => ShowPane(e.Pane);
            m_Host.TaskPaneHidden += (s, e) => HidePane(e.Pane.Control);
        }

        private readonly Dictionary<Keys, Action> m_Keys = new Dictionary<Keys, Action>();

        private void AddCommand(ToolStripMenuItem menu, string text, Keys keys, Action action)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, delegate { Guard(action); });
            item.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(keys);
            menu.DropDownItems.Add(item);
            m_Keys[keys] = () => Guard(action);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Action action;
            if (m_Keys.TryGetValue(keyData, out action))
            {
                action();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>Loads the add-in (ribbon, or command bars as Word 2003), then adds the menu bar.</summary>
        public void LoadAddin()
        {
            CreateHandle();
            m_Host.Load();
            if (m_Host.Tabs.Count > 0)
                Controls.Add(new RibbonView(m_Host));
            Controls.Add(m_Menu);
            if (m_Host.Module.HostMajorVersion < 12)
            {
                m_Bars = new CommandBarView(m_Host, m_Menu, m_Toolbars);
                m_Bars.Sync();
            }
        }

        private void Schedule(ref bool pending, Action action)
        {
            if (pending || !IsHandleCreated || IsDisposed)
                return;
            pending = true;
            BeginInvoke(action);
        }

        private void Refresh()
        {
            m_RefreshPending = false;
            if (!IsDisposed)
                m_Host.Refresh();
        }

        private Document ActiveDocument
        {
            get
            {
                return m_App.Documents.Count == 0 ? null : m_App.ActiveDocument;
            }
        }

        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Word", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ---- File menu ----

        private static readonly object s_Missing = System.Reflection.Missing.Value;

        private void NewDocument()
        {
            object template = s_Missing, asTemplate = s_Missing, type = s_Missing, visible = s_Missing;
            m_App.Documents.Add(ref template, ref asTemplate, ref type, ref visible);
        }

        private void OpenDocument()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Word documents and templates|*.doc;*.docx;*.docm;*.dot;*.dotx;*.dotm;*.txt|All files|*.*";
                dialog.InitialDirectory = m_App.Options.get_DefaultFilePath(WdDefaultFilePath.wdDocumentsPath);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    m_App.Documents.Open(dialog.FileName);
            }
        }

        private void SaveDocument(bool asNew)
        {
            Document doc = ActiveDocument;
            if (doc == null)
                return;
            if (!asNew && Path.IsPathRooted(doc.FullName))
            {
                doc.Save();
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // The dialog lists five file types, fewer than Word's Save As dialog offers.
                dialog.Filter = "Word document (*.docx)|*.docx|Word 97-2003 document (*.doc)|*.doc|Word template (*.dotx)|*.dotx|Word 97-2003 template (*.dot)|*.dot|Plain text (*.txt)|*.txt";
                dialog.FileName = doc.Name;
                if (Path.IsPathRooted(doc.FullName))
                    dialog.InitialDirectory = Path.GetDirectoryName(doc.FullName);
                else
                    dialog.InitialDirectory = m_App.Options.get_DefaultFilePath(WdDefaultFilePath.wdDocumentsPath);
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                object name = dialog.FileName, m = s_Missing;
                doc.SaveAs(ref name, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m);
            }
        }

        /// <summary>Asks whether to save a changed document; false when the user cancels.</summary>
        private bool AskToSave(Document doc)
        {
            if (doc.Saved)
                return true;
            DialogResult answer = MessageBox.Show(this, "Do you want to save the changes to " + doc.Name + "?", "Word", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel)
                return false;
            if (answer == DialogResult.Yes)
            {
                doc.Activate();
                SaveDocument(false);
                return doc.Saved;
            }
            return true;
        }

        private void CloseDocument()
        {
            Document doc = ActiveDocument;
            if (doc == null || !AskToSave(doc))
                return;
            object save = WdSaveOptions.wdDoNotSaveChanges, m = s_Missing;
            doc.Close(ref save, ref m, ref m);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (m_Quitting)
                return;
            foreach (Document doc in m_App.Documents)
            {
                if (!AskToSave(doc))
                {
                    e.Cancel = true;
                    return;
                }
            }
            m_Quitting = true;
            try
            {
                m_Host.Quit();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Quit: " + ex);
            }
        }

        // ---- task panes ----

        private void ShowPane(TaskPaneInfo pane)
        {
            Panel frame;
            if (!m_Panes.TryGetValue(pane.Control, out frame))
            {
                // Every pane docks at the right, with a width of 300 when it has none of its own,
                // whereas Word lets a custom task pane also dock at the left, top or bottom, or
                // float.
                frame = new Panel { Dock = DockStyle.Right, Width = pane.Width > 0 ? pane.Width : 300, BorderStyle = BorderStyle.FixedSingle };
                Panel header = new Panel { Dock = DockStyle.Top, Height = 24, BackColor = SystemColors.ControlDark };
                Label title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = Color.White, Font = new Font(Font, FontStyle.Bold) };
                Button close = new Button { Dock = DockStyle.Right, Width = 24, Text = "x", FlatStyle = FlatStyle.Flat, ForeColor = Color.White };
                Control control = pane.Control;
                close.Click += delegate
                {
                    if (control is Form)
                        ((Form)control).Close();
                    else
                        HidePane(control);
                };
                header.Controls.Add(title);
                header.Controls.Add(close);
                control.Dock = DockStyle.Fill;
                frame.Controls.Add(control);
                frame.Controls.Add(header);
                control.Disposed += delegate
                {
                    // Mono raises Disposed again while the frame disposes its children.
                    if (m_Panes.Remove(control))
                        frame.Dispose();
                };
                if (control is Form)
                    ((Form)control).FormClosed += delegate { m_Panes.Remove(control); frame.Dispose(); };
                m_Panes[control] = frame;
                m_Body.Controls.Add(frame);
            }
            frame.Controls[1].Controls[0].Text = pane.Title;
            frame.Tag = pane;
            frame.Visible = true;
            ShowPanesOf(ActiveWindowOrNull);
        }

        /// <summary>Hides a pane until it is shown again (a hidden pane has no TaskPaneInfo tag).</summary>
        private void HidePane(Control control)
        {
            Panel frame;
            if (m_Panes.TryGetValue(control, out frame))
            {
                frame.Visible = false;
                frame.Tag = null;
            }
        }

        private Microsoft.Office.Interop.Word.Window ActiveWindowOrNull
        {
            get { return ActiveDocument == null ? null : ActiveDocument.ActiveWindow; }
        }

        /// <summary>Only the panes of the active window show (a closed pane has no TaskPaneInfo tag).</summary>
        private void ShowPanesOf(object window)
        {
            foreach (Panel frame in m_Panes.Values)
            {
                TaskPaneInfo pane = frame.Tag as TaskPaneInfo;
                frame.Visible = pane != null && pane.HostWindow == window;
            }
        }

        // ---- redraw ----

        private void Redraw()
        {
            m_RedrawPending = false;
            if (IsDisposed)
                return;
            Document doc = ActiveDocument;
            Text = (doc == null ? "" : doc.Name + " - ") + "Word" + (m_Host.Module.HostMajorVersion < 12 ? " 2003" : "");
            RenderDocument(doc);
            ShowPanesOf(ActiveWindowOrNull);
            UpdateWindowMenu(doc);
            if (m_Bars != null)
                m_Bars.Sync();
        }

        private void UpdateWindowMenu(Document active)
        {
            m_WindowMenu.DropDownItems.Clear();
            int n = 0;
            foreach (Document doc in m_App.Documents)
            {
                Document d = doc;
                ToolStripMenuItem item = new ToolStripMenuItem("&" + (++n) + " " + doc.Name, null, delegate { d.Activate(); });
                item.Checked = doc == active;
                m_WindowMenu.DropDownItems.Add(item);
            }
            m_WindowMenu.Enabled = n > 0;
        }

        private static string StyleName(object style)
        {
            Style s = style as Style;
            return s == null ? null : s.NameLocal;
        }

        private static object FindStyle(Document doc, string name)
        {
            object index = name;
            try
            {
                return doc.Styles.Item(ref index);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static FontStyle FontOf(object style)
        {
            Style s = style as Style;
            if (s == null)
                return FontStyle.Regular;
            Microsoft.Office.Interop.Word.Font f = s.Font;
            FontStyle fs = FontStyle.Regular;
            if (f.Bold != 0) fs |= FontStyle.Bold;
            if (f.Italic != 0) fs |= FontStyle.Italic;
            if (f.Underline != WdUnderline.wdUnderlineNone) fs |= FontStyle.Underline;
            return fs;
        }

        /// <summary>The view's text with its formatting: rebuilt only when the text or a style changed.</summary>
        private void RenderDocument(Document doc)
        {
            StringBuilder text = new StringBuilder();
            List<Segment> map = new List<Segment>();
            List<KeyValuePair<Segment, Tuple<Color, FontStyle>>> looks = new List<KeyValuePair<Segment, Tuple<Color, FontStyle>>>();
            Action<string, int, Color, FontStyle> add = (s, modelStart, colour, fontStyle) =>
            {
                Segment seg = new Segment { ViewStart = text.Length, Length = s.Length, ModelStart = modelStart };
                text.Append(s);
                map.Add(seg);
                looks.Add(new KeyValuePair<Segment, Tuple<Color, FontStyle>>(seg, Tuple.Create(colour, fontStyle)));
            };
            if (doc != null)
            {
                foreach (Paragraph p in doc.Paragraphs)
                {
                    object paraStyle = p.get_Style();
                    FontStyle paraFont = FontOf(paraStyle);
                    // Unlike Word's page, the view writes each paragraph's style name in brackets
                    // ahead of its text, and each character style's name ahead of the run that
                    // carries it.
                    add("[" + StyleName(paraStyle) + "] ", -1, Color.Gray, FontStyle.Regular);
                    foreach (TextRun run in p.Runs)
                    {
                        if (run.CharacterStyle == null)
                        {
                            add(Visible(run.Text), run.Start, Color.Black, paraFont);
                            continue;
                        }
                        add("[" + run.CharacterStyle + "]", -1, Color.SteelBlue, FontStyle.Regular);
                        add(Visible(run.Text), run.Start, Color.MediumBlue, paraFont | FontOf(FindStyle(doc, run.CharacterStyle)));
                    }
                    add("\n", p.Range.End - 1, Color.Black, FontStyle.Regular);
                }
            }
            StringBuilder shape = new StringBuilder(text.ToString());
            foreach (var look in looks)
                shape.Append('|').Append(look.Key.Length).Append(look.Value.Item1.Name).Append((int)look.Value.Item2);
            m_Rendering = true;
            try
            {
                if (shape.ToString() != m_Shown)
                {
                    m_Shown = shape.ToString();
                    m_Map.Clear();
                    m_Map.AddRange(map);
                    m_View.Text = text.ToString();
                    foreach (var look in looks)
                    {
                        if (look.Key.Length == 0 || (look.Value.Item1 == Color.Black && look.Value.Item2 == FontStyle.Regular))
                            continue;
                        m_View.Select(look.Key.ViewStart, look.Key.Length);
                        m_View.SelectionColor = look.Value.Item1;
                        if (look.Value.Item2 != FontStyle.Regular)
                            m_View.SelectionFont = new Font(m_View.Font, look.Value.Item2);
                    }
                    m_SelStart = m_SelEnd = -1;
                }
                ShowSelection(doc);
            }
            finally
            {
                m_Rendering = false;
            }
        }

        /// <summary>Tabs stay; manual line breaks and other control characters show as one sign each.</summary>
        private static string Visible(string s)
        {
            char[] c = s.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // A manual line break shows as one sign inside the line, whereas Word starts a new
                // line there.
                if (c[i] == '\v')
                    c[i] = '\u21B5';
                else if (c[i] < ' ' && c[i] != '\t')
                    c[i] = '\u00B7';
            }
            return new string(c);
        }

        private void ShowSelection(Document doc)
        {
            if (doc == null)
            {
                m_StyleLabel.Text = "No document";
                m_DocLabel.Text = "";
                return;
            }
            Selection sel = doc.ActiveWindow.Selection;
            if (sel.Start != m_SelStart || sel.End != m_SelEnd)
            {
                int start = ToView(sel.Start, false), end = ToView(sel.End, true);
                m_View.Select(start, Math.Max(0, end - start));
                m_SelStart = sel.Start;
                m_SelEnd = sel.End;
            }
            string style = StyleName(sel.Style);
            // The status bar gives the selection's style and its start and end offsets, which
            // Word's status bar does not show.
            m_StyleLabel.Text = "Style: " + (style ?? "(mixed)") + "    Selection: " + sel.Start + "-" + sel.End;
            m_DocLabel.Text = doc.FullName + (doc.Saved ? "" : " (changed)");
        }

        private int ToView(int model, bool isEnd)
        {
            foreach (Segment s in m_Map)
            {
                if (s.ModelStart < 0)
                    continue;
                if (model >= s.ModelStart && (isEnd ? model <= s.ModelStart + s.Length : model < s.ModelStart + s.Length))
                    return s.ViewStart + model - s.ModelStart;
            }
            return m_View.TextLength;
        }

        private int ToModel(int view, int fallback)
        {
            foreach (Segment s in m_Map)
            {
                if (s.ModelStart < 0 || view > s.ViewStart + s.Length)
                    continue;
                return view < s.ViewStart ? s.ModelStart : s.ModelStart + view - s.ViewStart;
            }
            return fallback;
        }

        private void ViewSelectionChanged()
        {
            Document doc = ActiveDocument;
            if (m_Rendering || doc == null)
                return;
            int end = doc.Content.End;
            int start = ToModel(m_View.SelectionStart, end);
            int stop = ToModel(m_View.SelectionStart + m_View.SelectionLength, end);
            Selection sel = doc.ActiveWindow.Selection;
            if (sel.Start == start && sel.End == stop)
                return;
            sel.SetRange(start, stop);
            m_SelStart = sel.Start;
            m_SelEnd = sel.End;
        }
    }
}
