/*
 * Modal prompt that asks for the name of a new acronym table. The OK button closes the dialog with
 * DialogResult.OK and Enter also triggers it, while the caller reads the typed name from
 * CreateAcronymTableName. Control texts are localized right after the controls are built.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using SWIFT.Localization;

// Project-based using clauses

namespace SWIFT.Acronyms
{
	public class AcronymTableCreateDialog : Form
	{
		private System.ComponentModel.IContainer components;

		#region Accessors
		/// <summary>
		/// Returns the text as typed, without trimming or checks.
		/// </summary>
		public string CreateAcronymTableName { get { return createAcronymTableName.Text; } }
		#endregion

		#region Public methods

		public AcronymTableCreateDialog()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it walks the controls that now exist and
			// reads their texts.
			ControlLocalizer.Localize (this);
		}

		protected override void Dispose ( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.createAcronymTableName = new System.Windows.Forms.TextBox();
			this.createAcronymTableOK = new System.Windows.Forms.Button();
			this.createAcronymTableCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(226, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Enter the name of the acronym table to create:";
			// 
			// createAcronymTableName
			// 
			this.createAcronymTableName.Location = new System.Drawing.Point(13, 45);
			this.createAcronymTableName.Name = "createAcronymTableName";
			this.createAcronymTableName.Size = new System.Drawing.Size(492, 20);
			this.createAcronymTableName.TabIndex = 1;
			// 
			// createAcronymTableOK
			// 
			this.createAcronymTableOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.createAcronymTableOK.Location = new System.Drawing.Point(343, 84);
			this.createAcronymTableOK.Name = "createAcronymTableOK";
			this.createAcronymTableOK.Size = new System.Drawing.Size(75, 23);
			this.createAcronymTableOK.TabIndex = 2;
			this.createAcronymTableOK.Text = "OK";
			this.createAcronymTableOK.UseVisualStyleBackColor = true;
			// 
			// createAcronymTableCancel
			// 
			this.createAcronymTableCancel.Location = new System.Drawing.Point(430, 84);
			this.createAcronymTableCancel.Name = "createAcronymTableCancel";
			this.createAcronymTableCancel.Size = new System.Drawing.Size(75, 23);
			this.createAcronymTableCancel.TabIndex = 3;
			this.createAcronymTableCancel.Text = "Cancel";
			this.createAcronymTableCancel.UseVisualStyleBackColor = true;
			// 
			// AcronymTableCreateDialog
			// 
			this.AcceptButton = this.createAcronymTableOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.createAcronymTableCancel;
			this.ClientSize = new System.Drawing.Size (527, 119);
			this.Controls.Add (this.createAcronymTableCancel);
			this.Controls.Add (this.createAcronymTableOK);
			this.Controls.Add (this.label1);
			this.Controls.Add (this.createAcronymTableName);
			this.Name = "AcronymTableCreateDialog";
			this.Text = "AcronymTableCreateDialog";
			this.ResumeLayout (false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.TextBox createAcronymTableName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button createAcronymTableOK;
		private System.Windows.Forms.Button createAcronymTableCancel;
		#endregion
	} // class
} // namespace
