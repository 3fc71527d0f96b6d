/*
 * Modal three-way choice with an optional caption: Selection closes it with Yes, Document with No,
 * and Cancel with Cancel. Enter acts as Selection and Escape as Cancel, and the window has no
 * control box, minimize or maximize button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace SWIFT
{
	/// <summary>
	/// Summary description for TextSelectionDialog.
	/// </summary>
	public class TextSelectionDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Button SelectionButton;
		private System.Windows.Forms.Button DocumentButton;
		private System.Windows.Forms.Button buttonCancel;

		#region "Constructor"
		/// <summary>
		/// Leaves the caption label with its designer text.
		/// </summary>
		public TextSelectionDialog()
		{
			InitializeComponent();
            Text = "SWIFT";
			this.CancelButton = buttonCancel;
			this.AcceptButton = SelectionButton;
		}

		/// <summary>
		/// Differs from the default constructor only in setting the caption text.
		/// </summary>
		public TextSelectionDialog(string strCaption)
		{
			InitializeComponent();
			this.Text="SWIFT";
			this.lblCaption.Text=strCaption;
			this.CancelButton = buttonCancel;
			this.AcceptButton = SelectionButton;
		}
		#endregion 

		#region "Event Handlers"
		
		/// <summary>
		/// Returns Selection
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectionButton_Click(object sender, System.EventArgs e)
		{
			// The designer already gives this button the Yes result, so a dialog shown with
			// ShowDialog closes with Yes whether or not this handler runs.
			DialogResult = DialogResult.Yes;
			Close();
		}

		/// <summary>
		/// Returns Document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DocumentButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.No;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
            DialogResult = DialogResult.Cancel;
		}


		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblCaption = new System.Windows.Forms.Label();
			this.SelectionButton = new System.Windows.Forms.Button();
			this.DocumentButton = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.AutoSize = true;
			this.lblCaption.Location = new System.Drawing.Point(0, 5);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(35, 13);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "label1";
			// 
			// SelectionButton
			// 
			this.SelectionButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.SelectionButton.Location = new System.Drawing.Point(10, 42);
			this.SelectionButton.Name = "SelectionButton";
			this.SelectionButton.Size = new System.Drawing.Size(75, 23);
			this.SelectionButton.TabIndex = 1;
			this.SelectionButton.Text = "&Selection\r\n";
			this.SelectionButton.UseVisualStyleBackColor = true;
			this.SelectionButton.Click += new System.EventHandler(this.SelectionButton_Click);
			this.SelectionButton.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SelectionButton_HelpRequested);
			// 
			// DocumentButton
			// 
			this.DocumentButton.DialogResult = System.Windows.Forms.DialogResult.No;
			this.DocumentButton.Location = new System.Drawing.Point(110, 42);
			this.DocumentButton.Name = "DocumentButton";
			this.DocumentButton.Size = new System.Drawing.Size(75, 23);
			this.DocumentButton.TabIndex = 2;
			this.DocumentButton.Text = "&Document";
			this.DocumentButton.UseVisualStyleBackColor = true;
			this.DocumentButton.Click += new System.EventHandler(this.DocumentButton_Click);
			this.DocumentButton.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DocumentButton_HelpRequested);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(205, 42);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			this.buttonCancel.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.buttonCancel_HelpRequested);
			// 
			// TextSelectionDialog
			// 
			this.AcceptButton = this.SelectionButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(292, 94);
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.DocumentButton);
			this.Controls.Add(this.SelectionButton);
			this.Controls.Add(this.lblCaption);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TextSelectionDialog";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The help request of each of the three buttons goes to the same ShowHelpBookmark call
		/// with empty arguments.
		/// </summary>
		private void DocumentButton_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Help.ShowHelpBookmark("", "");
		}

		private void SelectionButton_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Help.ShowHelpBookmark("", "");
		}

		private void buttonCancel_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Help.ShowHelpBookmark("", "");
		}	
	}
}
