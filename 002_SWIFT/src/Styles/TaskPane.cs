/*
 * Hosts the style map control in a Word task pane: it localizes the pane when built, asks about
 * unsaved style mappings before a document closes, and detaches the control from its style map
 * when the pane closes. InitializeComponent creates the UICore and attaches the close handler, so
 * it runs before localization and before either handler reads UICore.
 */
using AddinExpress.WD;
using AddinExpress.MSO;

using DBTDebug.Logger;

using SWIFT.Localization;

using System.Windows.Forms;

namespace SWIFT.Styles
{
	public class TaskPane : ADXWordTaskPane
	{
		#region Member Variables

		private UICore uiCore;
		private System.ComponentModel.IContainer components;

		#endregion Member Variables

		#region Constructors & Destructors

		public TaskPane()
		{
			//
			// Required designer support.
			//
			InitializeComponent();

			// Apply localization
			ControlLocalizer.Localize(this);
		}

		#endregion Constructors & Destructors

		#region Finalizers

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion Finalizers

		#region Properties

		public UICore UICore { get { return this.uiCore; } }

		#endregion Properties

		#region Methods

		public void DocumentBeforeClose(object sender, ADXHostBeforeActionEventArgs e)
		{
			MyLogger.WriteDebugTraceEntry();
			// The prompt appears only when the style map's data description has the style-mappings
			// section flag set; any other combination of flags lets the close go ahead.
			if ((UICore.StyleMap.DataDescription & StyleMapSection.STYLE_MAP_SECTION_STYLE_MAPPINGS) != StyleMapSection.STYLE_MAP_SECTION_NONE)
			{
				DialogResult result = MessageBox.Show("You have unsaved changes to the Style Map. Save them?", this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				switch (result)
				{
					case DialogResult.No:
						break;
					case DialogResult.Yes:
						MessageBox.Show("TODO: Save Changes");
						break;
					case DialogResult.Cancel:
						// Setting Cancel abandons the document close.
						e.Cancel = true;
						break;
				}
			}
			MyLogger.WriteDebugTraceExit();
		}

		#endregion Methods

		#region Event Handlers

		private void ADXWordTaskPaneStyleMap_FormClosed(object sender, FormClosedEventArgs e)
		{
			MyLogger.WriteDebugTraceEntry();
			// Removes this pane's UICore from the style map's display instances.
			this.UICore.StyleMap.RemoveDisplayInstance(this.uiCore);
			MyLogger.WriteDebugTraceExit();
		}

		#endregion Event Handlers

		#region Component Designer Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.uiCore = new SWIFT.Styles.UICore();
			this.SuspendLayout();
			// 
			// uiStyleMap
			// 
			this.uiCore.Location = new System.Drawing.Point(0, 0);
			this.uiCore.Name = "uiStyleMap";
			this.uiCore.Size = new System.Drawing.Size(430, 628);
			this.uiCore.TabIndex = 0;
			// 
			// TaskPane
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = false;
			this.ClientSize = new System.Drawing.Size(430, 628);
			this.Controls.Add(this.uiCore);
			this.Name = "TaskPane";
			this.Text = UICore.StyleMapTitle;
			this.FormClosed += new FormClosedEventHandler(this.ADXWordTaskPaneStyleMap_FormClosed);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
