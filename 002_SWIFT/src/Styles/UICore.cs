/*
 * Shows one StyleMap at a time in two grids, one for paragraph styles and one for character
 * styles, each with a combo column of translator styles. Setting StyleMap registers the pane with
 * that map and fills the template list, the grids and the status label. OnTemplateChanging,
 * OnTemplateChanged and OnDataDescriptionChanged refresh the pane when the template or the map's
 * status changes. An edit goes from the grid through a DataView into the map's DataTable, where
 * Table_ColumnChanging sets the Modified bit. Any step that reads or replaces the map's data calls
 * EndEdit first, so a pending cell edit is not lost.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DBTDebug.Logger;
using SWIFT.Localization;
using VeldeZo.SYRERIO;

namespace SWIFT.Styles
{
	/// <summary>
	/// The contents of the style map pane: the custom task pane creates it by the ProgId below, and
	/// the Word 2003 TaskPane holds one. It shows the StyleMap of a document: the target translator
	/// template (choosing one reverts to that template's map), the map status, and the document's
	/// paragraph and character styles with the translator style each is mapped to, which can be
	/// changed. It registers with the StyleMap it shows, which then tells it of template and data
	/// changes; the scanner keeps the styles' in-use flags current.
	/// </summary>
	[ComVisible(true), ProgId("SWIFT.Styles.UICore")]
	public class UICore : UserControl
	{
		public const string StyleMapTitle = "Style Map";

		/// <summary>
		/// Null until a map is set and again after Dispose; the handlers that can run without a map
		/// check for null.
		/// </summary>
		private StyleMap m_StyleMap;
		/// <summary>
		/// True while FillTemplates selects items in code, so that
		/// comboBoxTemplate_SelectedIndexChanged does not treat those selections as a template
		/// change.
		/// </summary>
		private bool m_Filling;
		/// <summary>
		/// The table whose ColumnChanging event is hooked, kept so the handler can be moved when
		/// the views come from another table.
		/// </summary>
		private DataTable m_Table;

		private Panel panelTop;
		private Label labelTemplate;
		private ComboBox comboBoxTemplate;
		private Label labelStatusCaption;
		private Label labelStatus;
		private CheckBox checkBoxInUse;
		private CheckBox checkBoxUnmapped;
		private CheckBox checkBoxRecommended;
		private GroupBox groupBoxParagraph;
		private DataGridView gridParagraph;
		private GroupBox groupBoxCharacter;
		private DataGridView gridCharacter;
		private Panel panelButtons;
		private Button buttonSave;
		private Button buttonRevert;
		private Button buttonImport;
		private Button buttonExport;
		private Button buttonAdvanced;
		private Button buttonClose;

		public UICore()
		{
			InitializeComponent();
			ControlLocalizer.Localize(this);
			checkBoxRecommended.Checked = Options.ShowRecommendedStyles;
		}

		public StyleMap StyleMap
		{
			get { return m_StyleMap; }
			set
			{
				// The pending edit is committed while the old map is still bound. Setting null
				// only unregisters and leaves the grids bound to their last views.
				EndEdit();
				if (m_StyleMap != null)
					m_StyleMap.RemoveDisplayInstance(this);
				m_StyleMap = value;
				if (m_StyleMap != null)
				{
					m_StyleMap.AddDisplayInstance(this);
					FillTemplates();
					FillLists();
					OnDataDescriptionChanged();
				}
			}
		}

		/// <summary>
		/// A disposed pane (a closed Word 2003 pane) no longer hears from its map.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Clearing StyleMap runs RemoveDisplayInstance, so the map drops this pane.
			if (disposing)
				StyleMap = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Before the map reverts to the new template's map: unsaved changes to the current
		/// template's map may still be saved.
		/// </summary>
		public void OnTemplateChanging(ObmetroTemplateFile newTemplate)
		{
			EndEdit();
			// The grids let go of their views here and get new ones from FillLists in
			// OnTemplateChanged.
			gridParagraph.DataSource = null;
			gridCharacter.DataSource = null;
			if ((m_StyleMap.DataDescription & StyleMap.Modified) != 0 && m_StyleMap.CurrentTemplate != null &&
				MessageBox.Show(StringLocalizer.Format("You have unsaved changes to the Style Map of the {0} template. Save them?", m_StyleMap.CurrentTemplate.ShortName),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				m_StyleMap.SaveCurrentMappings(this);
			}
		}

		public void OnTemplateChanged()
		{
			FillTemplates();
			FillLists();
		}

		public void OnDataDescriptionChanged()
		{
			int description = m_StyleMap.DataDescription;
			// The Modified bit wins. Imported is shown only when the description is exactly
			// Imported, so Imported with Modified set shows Modified, and any other value shows
			// Default.
			if ((description & StyleMap.Modified) != 0)
				labelStatus.Text = StringLocalizer.Localize("Modified").Display;
			else if (description == StyleMap.Imported)
				labelStatus.Text = StringLocalizer.Localize("Imported").Display;
			else
				labelStatus.Text = StringLocalizer.Localize("Default").Display;
		}

		/// <summary>
		/// Lists the translator's templates and selects the map's current one.
		/// </summary>
		private void FillTemplates()
		{
			m_Filling = true;
			comboBoxTemplate.Items.Clear();
			ObmetroTemplateFile current = m_StyleMap.CurrentTemplate;
			foreach (ObmetroTemplateFile template in StyleMap.TemplateFiles)
			{
				comboBoxTemplate.Items.Add(template);
				// Templates are matched by FullPath, not by reference, because the list holds
				// fresh entries from TemplateFiles.
				if (current != null && template.FullPath == current.FullPath)
					comboBoxTemplate.SelectedItem = template;
			}
			// A current template missing from TemplateFiles is appended and selected, so the combo
			// still names it.
			if (current != null && comboBoxTemplate.SelectedItem == null)
				comboBoxTemplate.SelectedIndex = comboBoxTemplate.Items.Add(current);
			m_Filling = false;
		}

		/// <summary>
		/// Shows the map's paragraph and character styles through the filters, with the current
		/// template's styles (only the recommended ones when asked) to choose from.
		/// </summary>
		private void FillLists()
		{
			// A translator style ending in "." is a paragraph style (the scanner's rule), the others character styles.
			List<string> paragraphNames = new List<string>();
			List<string> characterNames = new List<string>();
			// The empty first choice lets a Word style be left unmapped.
			paragraphNames.Add("");
			characterNames.Add("");
			if (m_StyleMap.CurrentTemplate != null)
			{
				foreach (ObmetroStyleDef def in m_StyleMap.CurrentTemplate.StyleNames)
				{
					// The word:mws entry is left out. With the recommended filter off, every other
					// style def is offered.
					if (def.Name != "word:mws" && (def.IsRecommended || !checkBoxRecommended.Checked))
						(def.Name.EndsWith(".") ? paragraphNames : characterNames).Add(def.Name);
				}
			}
			Fill(gridParagraph, m_StyleMap.CreateDataView(StyleMapStyleType.STYLE_TYPE_PARA, checkBoxInUse.Checked), paragraphNames);
			Fill(gridCharacter, m_StyleMap.CreateDataView(StyleMapStyleType.STYLE_TYPE_CHAR, checkBoxInUse.Checked), characterNames);
		}

		private void Fill(DataGridView grid, DataView view, List<string> names)
		{
			// A style mapped already keeps its translator style in the choices.
			foreach (DataRowView row in view)
			{
				// A combo cell whose value is not among its column's items raises DataError, so
				// every translator style already in use is added. The rows are read before the
				// unmapped filter is applied.
				string name = row["DBTStyle"] as string;
				if (name != null && !names.Contains(name))
					names.Add(name);
			}
			// Appends to the filter the view already has from CreateDataView.
			if (checkBoxUnmapped.Checked)
				view.RowFilter += " and (DBTStyle is null or DBTStyle = '')";
			view.Sort = "DisplayName";
			// Both views can share one table, so the handler is moved only when the table differs;
			// this keeps it hooked exactly once.
			if (m_Table != view.Table)
			{
				if (m_Table != null)
					m_Table.ColumnChanging -= new DataColumnChangeEventHandler(this.Table_ColumnChanging);
				m_Table = view.Table;
				m_Table.ColumnChanging += new DataColumnChangeEventHandler(this.Table_ColumnChanging);
			}
			DataGridViewComboBoxColumn column = (DataGridViewComboBoxColumn)grid.Columns["DBTStyle"];
			// The grid is unbound while the items change, so bound cells are not checked against a
			// half-filled list.
			grid.DataSource = null;
			column.Items.Clear();
			column.Items.AddRange(names.ToArray());
			grid.DataSource = view;
		}

		/// <summary>
		/// Ends an edit in the lists, so that the mapping reaches the map.
		/// </summary>
		private void EndEdit()
		{
			foreach (DataGridView grid in new DataGridView[] { gridParagraph, gridCharacter })
			{
				// grid.EndEdit commits the cell to its row view, and EndCurrentEdit commits the
				// row to the DataTable. The guard skips a grid with no context yet or no source,
				// as after OnTemplateChanging.
				grid.EndEdit();
				if (grid.BindingContext != null && grid.DataSource != null)
					grid.BindingContext[grid.DataSource].EndCurrentEdit();
			}
		}

	// Event handlers

		private void comboBoxTemplate_SelectedIndexChanged(object sender, EventArgs e)
		{
			ObmetroTemplateFile template = comboBoxTemplate.SelectedItem as ObmetroTemplateFile;
			// Returns when the combo is being filled, when there is no map or no template, or when
			// the same template, matched by FullPath, is chosen again.
			if (m_Filling || m_StyleMap == null || template == null ||
				(m_StyleMap.CurrentTemplate != null && m_StyleMap.CurrentTemplate.FullPath == template.FullPath))
				return;
			MyLogger.WriteDebugTraceEntry();
			m_StyleMap.CurrentTemplate = template;
			MyLogger.WriteDebugTraceExit();
		}

		private void Filter_CheckedChanged(object sender, EventArgs e)
		{
			if (m_StyleMap != null)
			{
				// FillLists builds new views, so the edit is committed to the old ones first.
				EndEdit();
				FillLists();
			}
		}

		/// <summary>
		/// A null proposed value counts as DBNull. So setting an empty (DBNull) cell to null does
		/// not mark the map, while changing DBNull to "" does.
		/// </summary>
		private void Table_ColumnChanging(object sender, DataColumnChangeEventArgs e)
		{
			// Another translator style for a Word style marks the map modified.
			if (m_StyleMap != null && e.Column.ColumnName == "DBTStyle" && !e.Row[e.Column].Equals(e.ProposedValue ?? DBNull.Value))
				m_StyleMap.DataDescription |= StyleMap.Modified;
		}

		private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			ComboBox box = e.Control as ComboBox;
			if (box != null)
			{
				// The grid reuses its editing combo box, so the handler is removed before it is
				// added; otherwise it would be attached twice.
				box.SelectedIndexChanged -= new EventHandler(this.EditingBox_SelectedIndexChanged);
				box.SelectedIndexChanged += new EventHandler(this.EditingBox_SelectedIndexChanged);
			}
		}

		/// <summary>
		/// A choice in the open list marks the cell dirty. Grid_CurrentCellDirtyStateChanged then
		/// commits it, and the value reaches the row and Table_ColumnChanging at once, not only
		/// when the cell is left.
		/// </summary>
		private void EditingBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			DataGridView grid = ((IDataGridViewEditingControl)sender).EditingControlDataGridView;
			if (grid != null && grid.IsCurrentCellInEditMode)
				grid.NotifyCurrentCellDirty(true);
		}

		private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// A style chosen from the list is committed at once.
			DataGridView grid = (DataGridView)sender;
			if (grid.IsCurrentCellDirty)
				grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Errors are logged and swallowed, so the grid shows no dialog of its own.
			MyLogger.WriteDebugException(e.Exception);
			e.ThrowException = false;
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			// The pending edit is committed so that it is part of what is saved.
			EndEdit();
			m_StyleMap.SaveCurrentMappings(this);
		}

		private void buttonRevert_Click(object sender, EventArgs e)
		{
			// The pending edit is committed before Revert replaces the data.
			EndEdit();
			m_StyleMap.Revert();
		}

		private void buttonImport_Click(object sender, EventArgs e)
		{
			MyLogger.WriteDebugTraceEntry();
			EndEdit();
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = StringLocalizer.Localize("Import Style Map").Display;
				dialog.Filter = "Style Map Files (*.mws;*.xml)|*.mws;*.xml|All Files (*.*)|*.*";
				dialog.InitialDirectory = AddinModule.DBT_Installation.UserTemplateDir;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// The file's mappings take the place of the map's, as Revert reads; the scanner
					// adds the document's other styles back (ReadClassic reports the lines it can't read).
					m_StyleMap.ReadAny(dialog.FileName, false);
					// The status is set to exactly Imported, which also clears the Modified bit.
					m_StyleMap.DataDescription = StyleMap.Imported;
					FillLists();
				}
			}
			MyLogger.WriteDebugTraceExit();
		}

		private void buttonExport_Click(object sender, EventArgs e)
		{
			MyLogger.WriteDebugTraceEntry();
			EndEdit();
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = StringLocalizer.Localize("Export Style Map").Display;
				dialog.Filter = "Text Style Map Files (*.mws)|*.mws|XML Files (*.xml)|*.xml";
				dialog.InitialDirectory = AddinModule.DBT_Installation.UserTemplateDir;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					try
					{
						// The extension is compared case-insensitively, so ".XML" also gives XML.
						// Any other extension, or none, gives the classic format.
						if (Path.GetExtension(dialog.FileName).ToLowerInvariant() == ".xml")
							m_StyleMap.WriteXml(dialog.FileName);
						else
							m_StyleMap.WriteClassic(dialog.FileName);
					}
					catch (Exception ex)
					{
						MyLogger.WriteDebugException(ex);
						// A failed write is shown to the user and not rethrown.
						MessageBox.Show(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			MyLogger.WriteDebugTraceExit();
		}

		private void buttonAdvanced_Click(object sender, EventArgs e)
		{
			// The advanced entries can't be edited here; they are written back as they were read.
			string[] lines = m_StyleMap.AdvancedEntriesClassicText;
			// With an empty array a fixed message is shown; otherwise one entry per line.
			MessageBox.Show(lines.Length == 0 ? "The style map has no advanced entries." : string.Join(Environment.NewLine, lines));
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			EndEdit();
			// In Word 2003 the pane sits in a TaskPane form, which is closed. Otherwise the
			// add-in's custom style map pane is hidden.
			if (this.ParentForm is TaskPane)
				this.ParentForm.Close();
			else
				((AddinModule)AddinExpress.MSO.ADXAddinModule.CurrentInstance).StyleMapPane.Visible = false;
		}

		private void Control_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Each control's Tag holds its help bookmark, set in InitializeComponent,
			// InitializeGrid or InitializeButton.
			Help.ShowHelpBookmark(Help.HELP_STYLE_MAP_TOPIC, (string)((Control)sender).Tag);
			hlpevent.Handled = true;
		}

		private void InitializeComponent()
		{
			this.panelTop = new Panel();
			this.labelTemplate = new Label();
			this.comboBoxTemplate = new ComboBox();
			this.labelStatusCaption = new Label();
			this.labelStatus = new Label();
			this.checkBoxInUse = new CheckBox();
			this.checkBoxUnmapped = new CheckBox();
			this.checkBoxRecommended = new CheckBox();
			this.groupBoxParagraph = new GroupBox();
			this.gridParagraph = new DataGridView();
			this.groupBoxCharacter = new GroupBox();
			this.gridCharacter = new DataGridView();
			this.panelButtons = new Panel();
			this.buttonSave = new Button();
			this.buttonRevert = new Button();
			this.buttonImport = new Button();
			this.buttonExport = new Button();
			this.buttonAdvanced = new Button();
			this.buttonClose = new Button();
			this.SuspendLayout();
			// The parts are docked: anchors lose their distances while the host sizes the pane.
			this.panelTop.Dock = DockStyle.Top;
			this.panelTop.Height = 126;
			this.panelTop.Name = "panelTop";
			this.labelTemplate.AutoSize = true;
			this.labelTemplate.Location = new System.Drawing.Point(8, 12);
			this.labelTemplate.Name = "labelTemplate";
			this.labelTemplate.Text = "Target template:";
			this.comboBoxTemplate.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxTemplate.Location = new System.Drawing.Point(110, 8);
			this.comboBoxTemplate.Name = "comboBoxTemplate";
			this.comboBoxTemplate.Size = new System.Drawing.Size(300, 21);
			this.comboBoxTemplate.TabIndex = 0;
			this.comboBoxTemplate.HelpRequested += new HelpEventHandler(this.Control_HelpRequested);
			this.comboBoxTemplate.Tag = Help.HELP_STYLE_MAP_TARGET_TEMPLATE_BOOKMARK;
			this.comboBoxTemplate.SelectedIndexChanged += new EventHandler(this.comboBoxTemplate_SelectedIndexChanged);
			this.labelStatusCaption.AutoSize = true;
			this.labelStatusCaption.Location = new System.Drawing.Point(8, 38);
			this.labelStatusCaption.Name = "labelStatusCaption";
			this.labelStatusCaption.Text = "Map status:";
			this.labelStatus.AutoSize = true;
			this.labelStatus.Location = new System.Drawing.Point(110, 38);
			this.labelStatus.Name = "labelStatus";
			this.checkBoxInUse.AutoSize = true;
			this.checkBoxInUse.Location = new System.Drawing.Point(8, 60);
			this.checkBoxInUse.Name = "checkBoxInUse";
			this.checkBoxInUse.TabIndex = 1;
			this.checkBoxInUse.HelpRequested += new HelpEventHandler(this.Control_HelpRequested);
			this.checkBoxInUse.Tag = Help.HELP_STYLE_MAP_SHOW_IN_USE_BOOKMARK;
			this.checkBoxInUse.Text = "Show in-use styles only";
			this.checkBoxInUse.CheckedChanged += new EventHandler(this.Filter_CheckedChanged);
			this.checkBoxUnmapped.AutoSize = true;
			this.checkBoxUnmapped.Location = new System.Drawing.Point(8, 82);
			this.checkBoxUnmapped.Name = "checkBoxUnmapped";
			this.checkBoxUnmapped.TabIndex = 2;
			this.checkBoxUnmapped.HelpRequested += new HelpEventHandler(this.Control_HelpRequested);
			this.checkBoxUnmapped.Tag = Help.HELP_STYLE_MAP_SHOW_UNMAPPED_BOOKMARK;
			this.checkBoxUnmapped.Text = "Show unmapped styles only";
			this.checkBoxUnmapped.CheckedChanged += new EventHandler(this.Filter_CheckedChanged);
			this.checkBoxRecommended.AutoSize = true;
			this.checkBoxRecommended.Location = new System.Drawing.Point(8, 104);
			this.checkBoxRecommended.Name = "checkBoxRecommended";
			this.checkBoxRecommended.TabIndex = 3;
			this.checkBoxRecommended.HelpRequested += new HelpEventHandler(this.Control_HelpRequested);
			this.checkBoxRecommended.Tag = Help.HELP_STYLE_MAP_SHOW_RECOMMENDED_BOOKMARK;
			this.checkBoxRecommended.Text = "Show only recommended translator styles";
			this.checkBoxRecommended.CheckedChanged += new EventHandler(this.Filter_CheckedChanged);
			this.panelTop.Controls.AddRange(new Control[] { this.labelTemplate, this.comboBoxTemplate, this.labelStatusCaption,
				this.labelStatus, this.checkBoxInUse, this.checkBoxUnmapped, this.checkBoxRecommended });
			this.groupBoxParagraph.Dock = DockStyle.Top;
			this.groupBoxParagraph.Height = 250;
			this.groupBoxParagraph.Name = "groupBoxParagraph";
			this.groupBoxParagraph.Text = "Paragraph styles";
			InitializeGrid(this.gridParagraph, "gridParagraph", 4, Help.HELP_STYLE_MAP_PARA_BOOKMARK);
			this.groupBoxParagraph.Controls.Add(this.gridParagraph);
			this.groupBoxCharacter.Dock = DockStyle.Fill;
			this.groupBoxCharacter.Name = "groupBoxCharacter";
			this.groupBoxCharacter.Text = "Character styles";
			InitializeGrid(this.gridCharacter, "gridCharacter", 5, Help.HELP_STYLE_MAP_CHAR_BOOKMARK);
			this.groupBoxCharacter.Controls.Add(this.gridCharacter);
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.Height = 31;
			this.panelButtons.Name = "panelButtons";
			InitializeButton(this.buttonSave, "buttonSave", 0, "&Save", Help.HELP_STYLE_MAP_SAVE_BOOKMARK, this.buttonSave_Click);
			InitializeButton(this.buttonRevert, "buttonRevert", 1, "&Revert", Help.HELP_STYLE_MAP_REVERT_BOOKMARK, this.buttonRevert_Click);
			InitializeButton(this.buttonImport, "buttonImport", 2, "&Import...", Help.HELP_STYLE_MAP_IMPORT_BOOKMARK, this.buttonImport_Click);
			InitializeButton(this.buttonExport, "buttonExport", 3, "&Export...", Help.HELP_STYLE_MAP_EXPORT_BOOKMARK, this.buttonExport_Click);
			InitializeButton(this.buttonAdvanced, "buttonAdvanced", 4, "&Advanced", Help.HELP_STYLE_MAP_ADVANCED_BOOKMARK, this.buttonAdvanced_Click);
			InitializeButton(this.buttonClose, "buttonClose", 5, "&Close", Help.HELP_STYLE_MAP_CLOSE_BOOKMARK, this.buttonClose_Click);
			// Docked last to first: the buttons and the top panel, then the paragraph list, then the
			// character list fills the rest.
			this.Controls.AddRange(new Control[] { this.groupBoxCharacter, this.groupBoxParagraph, this.panelButtons, this.panelTop });
			this.Name = "UICore";
			this.Size = new System.Drawing.Size(430, 628);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// A list of styles: the Word style, whether it is in use, and its translator style.
		/// </summary>
		private void InitializeGrid(DataGridView grid, string name, int tabIndex, string helpBookmark)
		{
			DataGridViewTextBoxColumn columnName = new DataGridViewTextBoxColumn();
			// Each column's Name equals its DataPropertyName, which lets Fill find the combo
			// column as Columns["DBTStyle"].
			columnName.DataPropertyName = columnName.Name = "DisplayName";
			columnName.HeaderText = "Word style";
			columnName.ReadOnly = true;
			columnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			DataGridViewCheckBoxColumn columnInUse = new DataGridViewCheckBoxColumn();
			columnInUse.DataPropertyName = columnInUse.Name = "InUse";
			columnInUse.HeaderText = "In use";
			columnInUse.ReadOnly = true;
			columnInUse.Width = 50;
			DataGridViewComboBoxColumn columnStyle = new DataGridViewComboBoxColumn();
			columnStyle.DataPropertyName = columnStyle.Name = "DBTStyle";
			columnStyle.HeaderText = "Translator style";
			columnStyle.Width = 130;
			// Without this the grid would add columns of its own for the view's other fields.
			grid.AutoGenerateColumns = false;
			grid.Dock = DockStyle.Fill;
			grid.Columns.AddRange(new DataGridViewColumn[] { columnName, columnInUse, columnStyle });
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			// A cell enters edit mode as soon as it is entered, so one click opens the translator
			// style list.
			grid.EditMode = DataGridViewEditMode.EditOnEnter;
			grid.RowHeadersVisible = false;
			grid.Name = name;
			grid.TabIndex = tabIndex;
			grid.Tag = helpBookmark;
			grid.HelpRequested += new HelpEventHandler(this.Control_HelpRequested);
			grid.CurrentCellDirtyStateChanged += new EventHandler(this.Grid_CurrentCellDirtyStateChanged);
			grid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.Grid_EditingControlShowing);
			grid.DataError += new DataGridViewDataErrorEventHandler(this.Grid_DataError);
		}

		private void InitializeButton(Button button, string name, int index, string text, string helpBookmark, EventHandler click)
		{
			// Buttons sit 69 pixels apart; index 5 starts at 8 + 5 * 69 = 353 and ends at 419,
			// inside the 430-pixel pane.
			button.Location = new System.Drawing.Point(8 + index * 69, 4);
			button.Name = name;
			button.Size = new System.Drawing.Size(66, 23);
			// Tab indexes 6 to 11 follow the grids' 4 and 5.
			button.TabIndex = 6 + index;
			button.Tag = helpBookmark;
			button.Text = text;
			button.Click += click;
			button.HelpRequested += new HelpEventHandler(this.Control_HelpRequested);
			this.panelButtons.Controls.Add(button);
		}
	}
}
