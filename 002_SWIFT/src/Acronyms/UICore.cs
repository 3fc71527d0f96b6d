using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DBTDebug;
using DBTDebug.Logger;
using SWIFT.Localization;

namespace SWIFT.Acronyms
{
	/// <summary>
	/// The contents of the acronym tables pane: the custom task pane creates it by the ProgId below,
	/// and the Word 2003 TaskPane holds one. It lists the tables of AcronymTable.Collection (Normal is
	/// always there), shows the current one's acronyms and meanings for editing, creates tables, applies
	/// the current table to the active document and saves it. Changed tables are also saved when Word
	/// quits (AddinModule.adxWordEvents_Quit).
	/// </summary>
	[ComVisible(true), ProgId("SWIFT.Acronyms.UICore")]
	public class UICore : UserControl
	{
		private Label labelTables;
		private ComboBox comboBoxTables;
		private Button buttonNew;
		private DataGridView gridAcronyms;
		private Button buttonApply;
		private Button buttonSave;

		public UICore()
		{
			InitializeComponent();
			ControlLocalizer.Localize(this);
			FillTables(AcronymTable.NormalName);
		}

		/// <summary>
		/// The table chosen in the list; Normal until another is chosen.
		/// </summary>
		public AcronymTable CurrentTable { get { return AcronymTable.Collection[(string)comboBoxTables.SelectedItem ?? AcronymTable.NormalName]; } }

		/// <summary>
		/// Adds the word to the current table (a word already there is ignored) and shows its row.
		/// </summary>
		public void Add(string word)
		{
			MyLogger.WriteDebugTraceEntry();
			CurrentTable.Add(word);
			foreach (DataGridViewRow row in gridAcronyms.Rows)
			{
				if (word.Equals(row.Cells[0].Value))
				{
					gridAcronyms.CurrentCell = row.Cells[0];
					break;
				}
			}
			MyLogger.WriteDebugTraceExit();
		}

		/// <summary>
		/// Lists the tables by name and makes the named one current.
		/// </summary>
		private void FillTables(string current)
		{
			ArrayList names = new ArrayList(AcronymTable.Collection.Keys);
			names.Sort();
			comboBoxTables.Items.Clear();
			comboBoxTables.Items.AddRange(names.ToArray());
			comboBoxTables.SelectedItem = current;
		}

		/// <summary>
		/// Ends an edit in the grid, so that its row reaches the table. False, after a message, when
		/// the table refuses the row (a duplicate or empty acronym).
		/// </summary>
		private bool EndEdit()
		{
			gridAcronyms.EndEdit();
			BindingManagerBase rows = gridAcronyms.BindingContext[gridAcronyms.DataSource];
			try
			{
				if (rows.Position >= 0)
					rows.EndCurrentEdit();
				return true;
			}
			catch (DataException ex)
			{
				MessageBox.Show(ex.Message);
				return false;
			}
		}

		private void Save(AcronymTable table)
		{
			if (!table.Save())
				MessageBox.Show(StringLocalizer.Format("The acronym table could not be saved to {0}.", table.FullName));
		}

	// Event handlers

		private void comboBoxTables_DropDown(object sender, EventArgs e)
		{
			// Another window's pane may have created a table meanwhile.
			FillTables(CurrentTable.Name);
		}

		private void comboBoxTables_SelectedIndexChanged(object sender, EventArgs e)
		{
			// New acronyms come from Append Acronym: Mono's grid commits its blank new row of a keyed
			// table, which the table refuses, so the grid offers none.
			DataView shown = gridAcronyms.DataSource as DataView;
			if (comboBoxTables.SelectedItem != null && (shown == null || shown.Table != CurrentTable.DataTable))
				gridAcronyms.DataSource = new DataView(CurrentTable.DataTable) { AllowNew = false };
		}

		private void buttonNew_Click(object sender, EventArgs e)
		{
			MyLogger.WriteDebugTraceEntry();
			using (AcronymTableCreateDialog dialog = new AcronymTableCreateDialog())
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					string name = dialog.CreateAcronymTableName.Trim();
					if (name == "")
						MessageBox.Show("Please enter a name for the acronym table.");
					else if (AcronymTable.Collection.Contains(name))
						MessageBox.Show(StringLocalizer.Format("An acronym table named {0} already exists.", name));
					else
					{
						Save(AcronymTable.Collection.CreateTable(name));
						FillTables(name);
					}
				}
			}
			MyLogger.WriteDebugTraceExit();
		}

		private void buttonApply_Click(object sender, EventArgs e)
		{
			MyLogger.WriteDebugTraceEntry();
			EntryGuard guard = null;
			try
			{
				if (EndEdit())
				{
					guard = EntryGuard.OnOtherEntry.Enter(this);
					new DocumentScanner(guard.App.ActiveWindow).Scan(CurrentTable);
				}
			}
			catch (DBTException ex)
			{
				MyLogger.WriteDebugException(ex);
				MessageBox.Show(ex);
			}
			finally
			{
				if (guard != null)
					guard.Leave();
			}
			MyLogger.WriteDebugTraceExit();
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			if (EndEdit())
				Save(CurrentTable);
		}

		private void gridAcronyms_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// A duplicate or empty acronym breaks the table's key: the row stays in edit.
			MessageBox.Show(e.Exception.Message);
			e.ThrowException = false;
		}

		private void Tables_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Help.ShowHelpBookmark(Help.HELP_ACRONYMS_TOPIC, Help.HELP_ACRONYM_TABLE_BOOKMARK);
			hlpevent.Handled = true;
		}

		private void Acronyms_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Help.ShowHelpBookmark(Help.HELP_ACRONYMS_TOPIC, Help.HELP_ACRONYM_APPEND_BOOKMARK);
			hlpevent.Handled = true;
		}

		private void InitializeComponent()
		{
			this.labelTables = new Label();
			this.comboBoxTables = new ComboBox();
			this.buttonNew = new Button();
			this.gridAcronyms = new DataGridView();
			this.buttonApply = new Button();
			this.buttonSave = new Button();
			this.SuspendLayout();
			this.labelTables.AutoSize = true;
			this.labelTables.Location = new System.Drawing.Point(8, 12);
			this.labelTables.Name = "labelTables";
			this.labelTables.Text = "Acronym table:";
			this.comboBoxTables.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboBoxTables.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxTables.Location = new System.Drawing.Point(100, 8);
			this.comboBoxTables.Name = "comboBoxTables";
			this.comboBoxTables.Size = new System.Drawing.Size(240, 21);
			this.comboBoxTables.TabIndex = 0;
			this.comboBoxTables.DropDown += new EventHandler(this.comboBoxTables_DropDown);
			this.comboBoxTables.SelectedIndexChanged += new EventHandler(this.comboBoxTables_SelectedIndexChanged);
			this.comboBoxTables.HelpRequested += new HelpEventHandler(this.Tables_HelpRequested);
			this.buttonNew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonNew.Location = new System.Drawing.Point(348, 7);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(75, 23);
			this.buttonNew.TabIndex = 1;
			this.buttonNew.Text = "&New...";
			this.buttonNew.Click += new EventHandler(this.buttonNew_Click);
			this.buttonNew.HelpRequested += new HelpEventHandler(this.Tables_HelpRequested);
			this.gridAcronyms.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.gridAcronyms.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.gridAcronyms.Location = new System.Drawing.Point(8, 38);
			this.gridAcronyms.Name = "gridAcronyms";
			this.gridAcronyms.Size = new System.Drawing.Size(415, 550);
			this.gridAcronyms.TabIndex = 2;
			this.gridAcronyms.DataError += new DataGridViewDataErrorEventHandler(this.gridAcronyms_DataError);
			this.gridAcronyms.HelpRequested += new HelpEventHandler(this.Acronyms_HelpRequested);
			this.buttonApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonApply.Location = new System.Drawing.Point(267, 597);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(75, 23);
			this.buttonApply.TabIndex = 3;
			this.buttonApply.Text = "&Apply";
			this.buttonApply.Click += new EventHandler(this.buttonApply_Click);
			this.buttonApply.HelpRequested += new HelpEventHandler(this.Tables_HelpRequested);
			this.buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonSave.Location = new System.Drawing.Point(348, 597);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 23);
			this.buttonSave.TabIndex = 4;
			this.buttonSave.Text = "&Save";
			this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
			this.buttonSave.HelpRequested += new HelpEventHandler(this.Tables_HelpRequested);
			this.Controls.Add(this.labelTables);
			this.Controls.Add(this.comboBoxTables);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.gridAcronyms);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonSave);
			this.Name = "UICore";
			this.Size = new System.Drawing.Size(430, 628);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
