using AddinExpress.WD;

using SWIFT.Localization;

namespace SWIFT.Acronyms
{
	/// <summary>
	/// The acronym tables pane of Word 2003, as Styles.TaskPane is for the style map; it holds the
	/// same UICore the custom task pane shows.
	/// </summary>
	public class TaskPane : ADXWordTaskPane
	{
		private UICore uiCore;

		public TaskPane()
		{
			this.uiCore = new SWIFT.Acronyms.UICore();
			this.SuspendLayout();
			this.uiCore.Location = new System.Drawing.Point(0, 0);
			this.uiCore.Name = "uiAcronymTables";
			this.uiCore.Size = new System.Drawing.Size(430, 628);
			this.uiCore.TabIndex = 0;
			this.ClientSize = new System.Drawing.Size(430, 628);
			this.Controls.Add(this.uiCore);
			this.Name = "TaskPane";
			this.Text = "Acronym Tables";
			this.ResumeLayout(false);

			// Apply localization
			ControlLocalizer.Localize(this);
		}

		public UICore UICore { get { return this.uiCore; } }
	}
}
