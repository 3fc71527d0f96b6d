/*
 * Shows a fixed-size dialog with four read-only boxes: the product's display version, the host
 * Office version with the bitness of the running process, the Windows version and the runtime
 * version. The constructor builds the controls first and only then fills the boxes, so every field
 * is set before it is written. Pressing F1 on any box or on the credits button opens the same help
 * page. The dialog has no control box, so its buttons are the way out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;


namespace SWIFT.VersionInfo
{
  /// <summary>
  /// This dialog box presents version info to the user.
  /// </summary>
  public class VersionInfoDialog : Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelSWIFTVersion;
    private System.Windows.Forms.TextBox textBoxSWIFTVersion;
    private System.Windows.Forms.Label labelOfficeVersion;
    private System.Windows.Forms.TextBox textBoxOfficeVersion;
    private System.Windows.Forms.Label labelWindowsVersion;
    private System.Windows.Forms.TextBox textBoxWindowsVersion;
    private System.Windows.Forms.Label labelDotNetVersion;
    private System.Windows.Forms.TextBox textBoxDotNetVersion;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCredits;

    public VersionInfoDialog()
    {
      InitializeComponent();

      // Set values

      this.textBoxSWIFTVersion.Text = Util.ProductInfo.DisplayVersion;

      // IntPtr.Size is the pointer size of the process this code runs in. A size of 8 appends "
      // 64-bit" and a size of 4 appends " 32-bit"; any other size leaves the host version with no
      // suffix.
      string officeVersionInfo = AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostVersion;
      if (IntPtr.Size == 8)
      {
        officeVersionInfo += " 64-bit";
      }
      else if (IntPtr.Size == 4)
      {
        officeVersionInfo += " 32-bit";
      }
      this.textBoxOfficeVersion.Text = officeVersionInfo;

      // Both values print as dotted numbers through Version.ToString. Environment.Version is the
      // common language runtime version, not a framework product number.
      this.textBoxWindowsVersion.Text = Environment.OSVersion.Version.ToString();
      this.textBoxDotNetVersion.Text = Environment.Version.ToString();
    }


    #region InitializeComponent

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // The container is disposed only on an explicit Dispose, not on the finalizer path where
      // disposing is false.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.labelSWIFTVersion = new System.Windows.Forms.Label();
      this.textBoxSWIFTVersion = new System.Windows.Forms.TextBox();
      this.labelOfficeVersion = new System.Windows.Forms.Label();
      this.textBoxOfficeVersion = new System.Windows.Forms.TextBox();
      this.labelWindowsVersion = new System.Windows.Forms.Label();
      this.textBoxWindowsVersion = new System.Windows.Forms.TextBox();
      this.labelDotNetVersion = new System.Windows.Forms.Label();
      this.textBoxDotNetVersion = new System.Windows.Forms.TextBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCredits = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // labelSWIFTVersion
      // 
      this.labelSWIFTVersion.AutoSize = true;
      this.labelSWIFTVersion.Location = new System.Drawing.Point(0, 15);
      this.labelSWIFTVersion.Name = "labelSWIFTVersion";
      this.labelSWIFTVersion.Size = new System.Drawing.Size(82, 13);
      this.labelSWIFTVersion.TabIndex = 0;
      this.labelSWIFTVersion.Text = "&SWIFT Version:";
      // 
      // textBoxSWIFTVersion
      // 
      this.textBoxSWIFTVersion.Location = new System.Drawing.Point(92, 12);
      this.textBoxSWIFTVersion.Name = "textBoxSWIFTVersion";
      this.textBoxSWIFTVersion.ReadOnly = true;
      this.textBoxSWIFTVersion.Size = new System.Drawing.Size(120, 20);
      this.textBoxSWIFTVersion.TabIndex = 1;
      this.textBoxSWIFTVersion.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.textBoxSWIFTVersion_HelpRequested);
      // 
      // labelOfficeVersion
      // 
      this.labelOfficeVersion.AutoSize = true;
      this.labelOfficeVersion.Location = new System.Drawing.Point(0, 43);
      this.labelOfficeVersion.Name = "labelOfficeVersion";
      this.labelOfficeVersion.Size = new System.Drawing.Size(76, 13);
      this.labelOfficeVersion.TabIndex = 2;
      this.labelOfficeVersion.Text = "&Office Version:";
      // 
      // textBoxOfficeVersion
      // 
      this.textBoxOfficeVersion.Location = new System.Drawing.Point(92, 39);
      this.textBoxOfficeVersion.Name = "textBoxOfficeVersion";
      this.textBoxOfficeVersion.ReadOnly = true;
      this.textBoxOfficeVersion.Size = new System.Drawing.Size(120, 20);
      this.textBoxOfficeVersion.TabIndex = 3;
      this.textBoxOfficeVersion.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.textBoxOfficeVersion_HelpRequested);
      // 
      // labelWindowsVersion
      // 
      this.labelWindowsVersion.AutoSize = true;
      this.labelWindowsVersion.Location = new System.Drawing.Point(0, 70);
      this.labelWindowsVersion.Name = "labelWindowsVersion";
      this.labelWindowsVersion.Size = new System.Drawing.Size(92, 13);
      this.labelWindowsVersion.TabIndex = 4;
      this.labelWindowsVersion.Text = "&Windows Version:";
      // 
      // textBoxWindowsVersion
      // 
      this.textBoxWindowsVersion.Location = new System.Drawing.Point(92, 67);
      this.textBoxWindowsVersion.Name = "textBoxWindowsVersion";
      this.textBoxWindowsVersion.ReadOnly = true;
      this.textBoxWindowsVersion.Size = new System.Drawing.Size(120, 20);
      this.textBoxWindowsVersion.TabIndex = 5;
      this.textBoxWindowsVersion.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.textBoxWindowsVersion_HelpRequested);
      // 
      // labelDotNetVersion
      // 
      this.labelDotNetVersion.AutoSize = true;
      this.labelDotNetVersion.Location = new System.Drawing.Point(0, 98);
      this.labelDotNetVersion.Name = "labelDotNetVersion";
      this.labelDotNetVersion.Size = new System.Drawing.Size(82, 13);
      this.labelDotNetVersion.TabIndex = 6;
      this.labelDotNetVersion.Text = "&DotNet Version:";
      // 
      // textBoxDotNetVersion
      // 
      this.textBoxDotNetVersion.Location = new System.Drawing.Point(92, 96);
      this.textBoxDotNetVersion.Name = "textBoxDotNetVersion";
      this.textBoxDotNetVersion.ReadOnly = true;
      this.textBoxDotNetVersion.Size = new System.Drawing.Size(120, 20);
      this.textBoxDotNetVersion.TabIndex = 7;
      this.textBoxDotNetVersion.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.textBoxDotNetVersion_HelpRequested);
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(137, 135);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 8;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.MouseClick += new System.Windows.Forms.MouseEventHandler(this.buttonOK_MouseClick);
      // 
      // buttonCredits
      // 
      this.buttonCredits.Location = new System.Drawing.Point(12, 135);
      this.buttonCredits.Name = "buttonCredits";
      this.buttonCredits.Size = new System.Drawing.Size(90, 23);
      this.buttonCredits.TabIndex = 8;
      this.buttonCredits.Text = "&SWIFT Credits";
      this.buttonCredits.UseVisualStyleBackColor = true;
      this.buttonCredits.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.buttonCredits_HelpRequested);
      this.buttonCredits.MouseClick += new System.Windows.Forms.MouseEventHandler(this.buttonCredits_MouseClick);
      // 
      // VersionInfoDialog
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(240, 170);
      this.ControlBox = false;
      this.Controls.Add(this.buttonCredits);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.textBoxDotNetVersion);
      this.Controls.Add(this.labelDotNetVersion);
      this.Controls.Add(this.textBoxWindowsVersion);
      this.Controls.Add(this.labelWindowsVersion);
      this.Controls.Add(this.textBoxOfficeVersion);
      this.Controls.Add(this.labelOfficeVersion);
      this.Controls.Add(this.textBoxSWIFTVersion);
      this.Controls.Add(this.labelSWIFTVersion);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "VersionInfoDialog";
      this.Text = "SWIFT Version Information";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #region Event handlers

    private void textBoxDotNetVersion_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // Each help handler ignores its sender and arguments and opens the same page, so the five
      // handlers are interchangeable.
      Help.ShowHelpBookmark("swift_version_info.htm", "");
    }

    private void textBoxWindowsVersion_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Help.ShowHelpBookmark("swift_version_info.htm", "");
    }

    private void textBoxOfficeVersion_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Help.ShowHelpBookmark("swift_version_info.htm", "");
    }

    private void textBoxSWIFTVersion_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Help.ShowHelpBookmark("swift_version_info.htm", "");
    }

    private void buttonCredits_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Help.ShowHelpBookmark("swift_version_info.htm", "");
    }

    private void buttonCredits_MouseClick(object sender, MouseEventArgs e)
    {
      // Entries are joined with Environment.NewLine, and the last one has no trailing break. The
      // text goes to a plain message box with no caption.
      StringBuilder credits = new StringBuilder();
      credits.Append("Within Fenmeno, Alan Kestrel was the lead programmer, with the rest of the Fenmeno programming staff being involved one way or another." + Environment.NewLine);
      credits.Append("This project also involved many key people outside of Fenmeno Systems:" + Environment.NewLine);
      credits.Append("Ned Harlow, from England, did a lot of the debugging and added a couple of features." + Environment.NewLine);
      credits.Append("Owen Marsh, also from England, co-ordinated everything, tested everything and wrote the documentation." + Environment.NewLine);
      credits.Append("Clara Whitby reworked her Word template, menus and internal codings to match the changes to the programming environment as well as to the changing braille codes." + Environment.NewLine);
      credits.Append("Iris Penrose kept us all focused on delivery dates.");
      MessageBox.Show(credits.ToString());
    }

    private void buttonOK_MouseClick(object sender, MouseEventArgs e)
    {
      // MouseClick fires only for mouse clicks. Enter reaches the button through AcceptButton and
      // its DialogResult instead, not through this handler.
      Close();
    }

    #endregion

  }
}
