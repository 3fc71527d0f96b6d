/*
 * Shows a settings form for the Word add-in. The constructor fills each control from the static
 * Options values, and only the OK handler copies them back into Options and calls Options.Save.
 * The user type lives in m_UserType, which only the three radio buttons' Click handlers set.
 * SetUserTypeRadioButton checks the stored choice and then raises that button's Click, so the
 * description text and the template controls match it. The template list comes from BANA*.dot*
 * files in two Word folders, read through an EntryGuard, and the ribbon keystroke is checked when
 * its text box validates.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Windows;

using Word = Microsoft.Office.Interop.Word;
using DBTDebug;
using DBTServer;
using Version = System.Version;


namespace SWIFT
{
    public class OptionsDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        private const string OptionsTitle = "SWIFT Options";
        /// <summary>
        /// Written to Options.UserType by OK; it holds whichever user type radio button was last
        /// clicked, or raised through SetUserTypeRadioButton.
        /// </summary>
        private UserTypeChoice m_UserType;
        private bool m_IsStartup;
        private System.Windows.Forms.GroupBox groupBoxUserType;
        private System.Windows.Forms.RadioButton radioButtonBANA;
        private System.Windows.Forms.RadioButton radioButtonStandard;
        private System.Windows.Forms.RadioButton radioButtonAllControls;
        private System.Windows.Forms.Label labelUserTypeDescription;
        private System.Windows.Forms.TextBox textBoxUserTypeDescription;
        private System.Windows.Forms.CheckBox checkBoxShowRecommendedDBTStylesOnly;
        private System.Windows.Forms.CheckBox checkBoxOpenDBTInForeground;
        private System.Windows.Forms.CheckBox checkBoxAlwaysUseSelectionForDBT;
        private System.Windows.Forms.CheckBox checkBoxUseAutoBuild;
        private System.Windows.Forms.CheckBox checkBoxSaveSelectionFiles;
        private System.Windows.Forms.CheckBox checkBoxShowOptionsAtStartup;
        private System.Windows.Forms.CheckBox checkBoxSaveGeneratedMaps;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        private const string DESCRIBE_BANA_CONTROLS = "Only enable SWIFT controls suitable for use with a BANA template.";
        private const string DESCRIBE_STANDARD_CONTROLS = "Only enable SWIFT controls suitable for use without a BANA template.";
        private const string DESCRIBE_ALL_CONTROLS = "Displays all available SWIFT controls, regardless of the use of a BANA template.";
        private const string PRESS_F1 = "Press F1 on any control for more information.";
        private System.Windows.Forms.Button buttonVersionInfo;
        private System.Windows.Forms.Label labelBrailleRibbonKeystroke;
        private System.Windows.Forms.TextBox textBoxBrailleRibbonKeystroke;
        /// <summary>
        /// Shows an error icon beside the keystroke text box while its text fails validation;
        /// Validated clears it again.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label labelBANATemplate;
        private System.Windows.Forms.ComboBox comboBoxBANATemplate;
        /// <summary>
        /// Captured from Options when the dialog is built, before any Reset, so OK can tell whether
        /// the saved template name differs from the one in force when the dialog opened.
        /// </summary>
        private string m_BANATemplate = Options.BANATemplate;
        private System.Windows.Forms.Button buttonShowLog;
        private System.Windows.Forms.CheckBox checkBoxUseClipboard;

        /// <summary>
        /// usercontructor
        /// </summary>
        public OptionsDialog(bool blnIsStartUp)
        {
            // Must run first, because every later line reads or writes controls that
            // InitializeComponent creates.
            InitializeComponent();
            // Runs before LoadBANATemplates, and the raised Click handler enables or disables the
            // template label and combo box for the stored user type.
            SetUserTypeRadioButton(Options.UserType);
            LoadBANATemplates();

            checkBoxShowRecommendedDBTStylesOnly.Checked = Options.ShowRecommendedStyles;
            checkBoxAlwaysUseSelectionForDBT.Checked = Options.AlwaysUseSelectionForDBT;
            checkBoxUseClipboard.Checked = Options.UseClipboardForSelections;
            checkBoxOpenDBTInForeground.Checked = Options.OpenDBTInForeground;
            // The start-up check box is always hidden and disabled here, and OK always stores
            // false for ShowSetupAtStartup whatever it holds.
            checkBoxShowOptionsAtStartup.Enabled = false;
            checkBoxShowOptionsAtStartup.Visible = false;
            textBoxBrailleRibbonKeystroke.Text = Options.BrailleRibbonKeystroke;

            checkBoxUseAutoBuild.Checked = Options.UseAutoBuilds;
            checkBoxSaveGeneratedMaps.Checked = Options.SaveGeneratedStyleMaps;
            checkBoxSaveSelectionFiles.Checked = Options.SaveSelectionFiles;

            // Show log if we are logging
            buttonShowLog.Visible = (Options.InternalLogging != LogLevel.LogNone)?true:false;
             

            // When the user is not an AutoBuild user, both check boxes are hidden but still loaded
            // from Options, so OK writes their stored values back unchanged unless Reset altered
            // them.
            if (Options.IsAutoBuildUser)
            {
                checkBoxUseAutoBuild.Visible = true;
                checkBoxUseAutoBuild.Enabled = true;
                checkBoxSaveGeneratedMaps.Enabled = true;
                checkBoxSaveGeneratedMaps.Visible = true;
            }
            else
            {
                checkBoxUseAutoBuild.Visible = false;
                checkBoxUseAutoBuild.Enabled = false;
                checkBoxSaveGeneratedMaps.Enabled = false;
                checkBoxSaveGeneratedMaps.Visible = false;
            }

            m_IsStartup = blnIsStartUp;

            this.Text = OptionsTitle;

            // Runs after InitializeComponent, so these indices replace the designer's: for example
            // BANA becomes 1 and Standard 2, the reverse of the designer values.
            SetTabOrder();
        }

        private void SetTabOrder()
        {
            groupBoxUserType.TabIndex = 0;
            radioButtonBANA.TabIndex = 1;
            radioButtonStandard.TabIndex = 2;
            radioButtonAllControls.TabIndex = 3;
            labelUserTypeDescription.TabIndex = 4;
            textBoxUserTypeDescription.TabIndex = 5;
            checkBoxShowRecommendedDBTStylesOnly.TabIndex = 6;
            checkBoxOpenDBTInForeground.TabIndex = 7;
            checkBoxAlwaysUseSelectionForDBT.TabIndex = 8;
            checkBoxSaveSelectionFiles.TabIndex = 9;
            checkBoxUseClipboard.TabIndex=10;
            checkBoxShowOptionsAtStartup.TabIndex = 11;
            labelBrailleRibbonKeystroke.TabIndex = 12;
            textBoxBrailleRibbonKeystroke.TabIndex = 13;
            labelBANATemplate.TabIndex = 14;
            comboBoxBANATemplate.TabIndex = 15;
            checkBoxUseAutoBuild.TabIndex = 16;
            checkBoxSaveGeneratedMaps.TabIndex = 17;
            buttonVersionInfo.TabIndex = 18;
            buttonReset.TabIndex = 19;
            buttonOK.TabIndex = 20;
            buttonCancel.TabIndex = 21;
        }

        // Method created to set the proper radio button
        private void SetUserTypeRadioButton(UserTypeChoice myUserType)
        {
            // Setting Checked from code does not raise the Click handlers; the Click of the button
            // made active is raised after the switch.
            switch (myUserType)
            {
                case UserTypeChoice.AllControls:
                    radioButtonAllControls.Checked = true;
                    this.ActiveControl = this.radioButtonAllControls;

                    this.radioButtonAllControls.Focus();
                    this.radioButtonAllControls.Select();
                    break;
                case UserTypeChoice.BANA:
                    radioButtonBANA.Checked = true;
                    this.ActiveControl = this.radioButtonBANA;

                    this.radioButtonBANA.Focus();
                    this.radioButtonBANA.Select();
                    break;
                case UserTypeChoice.Standard:
                    radioButtonStandard.Checked = true;
                    this.ActiveControl = this.radioButtonStandard;

                    this.radioButtonStandard.Focus();
                    this.radioButtonStandard.Select();
                    break;
                default:
                    radioButtonAllControls.Checked = true;
                    this.ActiveControl = this.radioButtonAllControls;

                    this.radioButtonAllControls.Focus();
                    this.radioButtonAllControls.Select();
                    break;
            }
            // Windows clicks a radio button when it gets focus as the dialog opens; Mono does not.
            InvokeOnClick(this.ActiveControl, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the text box rather than strKeyValue, and checks it in order: length, then letter,
        /// then reserved key. "" or "AB" fails the first test, "7" the second, "x" the third
        /// because it is upper-cased before comparison, and "b" passes.
        /// </summary>
        private bool ValidBrailleRibbonKey(string strKeyValue, out string strErrorMessage)
        {
            if (textBoxBrailleRibbonKeystroke.Text.Length != 1)
            {
                strErrorMessage = "You must provide a single alphabetic character as a Braille ribbon keystroke";
                return false;
            }
            // Only reached with exactly one character, so index 0 always exists; Char.IsLetter
            // accepts any Unicode letter, not only A to Z.
            if (!Char.IsLetter(textBoxBrailleRibbonKeystroke.Text, 0))
            {
                strErrorMessage = "You are only allowed to provide an alphabet letter as a Braille ribbon keystroke";
                return false;
            }

            if (textBoxBrailleRibbonKeystroke.Text.ToUpper() == "X")
            {
                strErrorMessage = "The letter X is reserved by Microsoft Word, so please choose another keystroke.";
                return false;
            }
            // An empty message goes with a true result; callers only read the message when the
            // result is false.
            strErrorMessage = "";
            return true;
        }

        private void LoadBANATemplates()
        {
            string strTemplatePath = null;
            string strUserTemplatePath = null;

            // Held outside the try so the finally block can release the guard whenever Enter
            // succeeded, even if reading a Word path throws.
            EntryGuard theGuard = null;

            try
            {
                // Any exception from Enter or either path read is swallowed, which leaves that
                // path null and its folder contributing no entries.
                theGuard = EntryGuard.OnOtherEntry.Enter(this);

                // The first folder searched is Word's user templates path and the second, held in
                // strUserTemplatePath, is Word's startup path.
                strTemplatePath = (string)theGuard.App.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdUserTemplatesPath).ToString();
                strUserTemplatePath = (string)theGuard.App.Options.get_DefaultFilePath(Word.WdDefaultFilePath.wdStartupPath).ToString();
            }
            catch (Exception)
            {}
            finally
            {
                if (theGuard != null)
                {
                    theGuard.Leave();
                }
            }
            // "BANA*.dot*" matches .dot, .dotx and .dotm files. Names found in both folders are
            // added twice. A folder that could not be read lists nothing.
            string[] templateFiles = strTemplatePath == null ? new string[0] : Directory.GetFiles(strTemplatePath, "BANA*.dot*");

            foreach (string templateFileName in templateFiles)
            {
                // Keeps only the text after the last directory separator: "C:\T\BANA.dotx" gives
                // iIndex 4 and the item "BANA.dotx". With no separator iIndex is -1 and the whole
                // string is kept.
                int iIndex = templateFileName.LastIndexOf(Path.DirectorySeparatorChar);

                this.comboBoxBANATemplate.Items.Add(templateFileName.Substring(iIndex + 1, (templateFileName.Length - (iIndex + 1))));    
            }

            string[] userTemplateFiles = strUserTemplatePath == null ? new string[0] : Directory.GetFiles(strUserTemplatePath, "BANA*.dot*");

            foreach (string templateFileName in userTemplateFiles)
            {
                int iIndex = templateFileName.LastIndexOf(Path.DirectorySeparatorChar);

                this.comboBoxBANATemplate.Items.Add(templateFileName.Substring(iIndex + 1, (templateFileName.Length - (iIndex + 1))));    
            }

            // Set after the list is filled; the combo box keeps this text even when no listed file
            // has that name.
            this.comboBoxBANATemplate.Text = Options.BANATemplate;
        }

        private void buttonShowLog_Click(object sender, EventArgs e)
        {
            // A new log viewer is opened on each click, using the current logging level; the
            // button is only visible when that level is not LogNone.
            LogViewer objLogViewer = new LogViewer();
            objLogViewer.LogLevel = Options.InternalLogging;
            objLogViewer.Show();
        }

        /// <summary>
        /// Cleanup any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.checkBoxShowRecommendedDBTStylesOnly = new System.Windows.Forms.CheckBox();
            this.checkBoxOpenDBTInForeground = new System.Windows.Forms.CheckBox();
            this.checkBoxAlwaysUseSelectionForDBT = new System.Windows.Forms.CheckBox();
            this.checkBoxUseAutoBuild = new System.Windows.Forms.CheckBox();
            this.checkBoxSaveSelectionFiles = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.checkBoxSaveGeneratedMaps = new System.Windows.Forms.CheckBox();
            this.groupBoxUserType = new System.Windows.Forms.GroupBox();
            this.radioButtonBANA = new System.Windows.Forms.RadioButton();
            this.radioButtonStandard = new System.Windows.Forms.RadioButton();
            this.radioButtonAllControls = new System.Windows.Forms.RadioButton();
            this.textBoxUserTypeDescription = new System.Windows.Forms.TextBox();
            this.labelUserTypeDescription = new System.Windows.Forms.Label();
            this.checkBoxShowOptionsAtStartup = new System.Windows.Forms.CheckBox();
            this.buttonVersionInfo = new System.Windows.Forms.Button();
            this.labelBrailleRibbonKeystroke = new System.Windows.Forms.Label();
            this.textBoxBrailleRibbonKeystroke = new System.Windows.Forms.TextBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.labelBANATemplate = new System.Windows.Forms.Label();
            this.comboBoxBANATemplate = new System.Windows.Forms.ComboBox();
            this.buttonShowLog = new System.Windows.Forms.Button();
            this.checkBoxUseClipboard = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxShowRecommendedDBTStylesOnly
            // 
            this.checkBoxShowRecommendedDBTStylesOnly.AutoSize = true;
            this.checkBoxShowRecommendedDBTStylesOnly.Location = new System.Drawing.Point(16, 107);
            this.checkBoxShowRecommendedDBTStylesOnly.Name = "checkBoxShowRecommendedDBTStylesOnly";
            this.checkBoxShowRecommendedDBTStylesOnly.Size = new System.Drawing.Size(206, 17);
            this.checkBoxShowRecommendedDBTStylesOnly.TabIndex = 6;
            this.checkBoxShowRecommendedDBTStylesOnly.Text = "Only show &Recommended DBT Styles";
            this.checkBoxShowRecommendedDBTStylesOnly.UseVisualStyleBackColor = true;
            this.checkBoxShowRecommendedDBTStylesOnly.CheckedChanged += new System.EventHandler(this.checkBoxShowRecommendedDBTStylesOnly_CheckedChanged);
            this.checkBoxShowRecommendedDBTStylesOnly.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.checkBoxShowRecommendedDBTStylesOnly_HelpRequested);
            // 
            // checkBoxOpenDBTInForeground
            // 
            this.checkBoxOpenDBTInForeground.AutoSize = true;
            this.checkBoxOpenDBTInForeground.Checked = true;
            this.checkBoxOpenDBTInForeground.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxOpenDBTInForeground.Location = new System.Drawing.Point(283, 107);
            this.checkBoxOpenDBTInForeground.Name = "checkBoxOpenDBTInForeground";
            this.checkBoxOpenDBTInForeground.Size = new System.Drawing.Size(142, 17);
            this.checkBoxOpenDBTInForeground.TabIndex = 7;
            this.checkBoxOpenDBTInForeground.Text = "&Open DBT in foreground";
            this.checkBoxOpenDBTInForeground.UseVisualStyleBackColor = true;
            this.checkBoxOpenDBTInForeground.CheckedChanged += new System.EventHandler(this.checkBoxOpenDBTInForeground_CheckedChanged);
            this.checkBoxOpenDBTInForeground.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.checkBoxOpenDBTInForeground_HelpRequested);
            // 
            // checkBoxAlwaysUseSelectionForDBT
            // 
            this.checkBoxAlwaysUseSelectionForDBT.AutoSize = true;
            this.checkBoxAlwaysUseSelectionForDBT.Location = new System.Drawing.Point(16, 133);
            this.checkBoxAlwaysUseSelectionForDBT.Name = "checkBoxAlwaysUseSelectionForDBT";
            this.checkBoxAlwaysUseSelectionForDBT.Size = new System.Drawing.Size(216, 17);
            this.checkBoxAlwaysUseSelectionForDBT.TabIndex = 8;
            this.checkBoxAlwaysUseSelectionForDBT.Text = "Always use document &Selection for DBT";
            this.checkBoxAlwaysUseSelectionForDBT.UseVisualStyleBackColor = true;
            this.checkBoxAlwaysUseSelectionForDBT.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysUseSelectionForDBT_CheckedChanged);
            this.checkBoxAlwaysUseSelectionForDBT.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.checkBoxAlwaysUseSelectionForDBT_HelpRequested);
            // 
            // checkBoxUseAutoBuild
            // 
            this.checkBoxUseAutoBuild.AutoSize = true;
            this.checkBoxUseAutoBuild.Location = new System.Drawing.Point(16, 268);
            this.checkBoxUseAutoBuild.Name = "checkBoxUseAutoBuild";
            this.checkBoxUseAutoBuild.Size = new System.Drawing.Size(118, 17);
            this.checkBoxUseAutoBuild.TabIndex = 16;
            this.checkBoxUseAutoBuild.Text = "Use DBT &AutoBuild";
            this.checkBoxUseAutoBuild.UseVisualStyleBackColor = true;
            this.checkBoxUseAutoBuild.CheckedChanged += new System.EventHandler(this.checkBoxUseAutoBuild_CheckedChanged);
            this.checkBoxUseAutoBuild.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.checkBoxUseAutoBuild_HelpRequested);
            // 
            // checkBoxSaveSelectionFiles
            // 
            this.checkBoxSaveSelectionFiles.AutoSize = true;
            this.checkBoxSaveSelectionFiles.Location = new System.Drawing.Point(283, 133);
            this.checkBoxSaveSelectionFiles.Name = "checkBoxSaveSelectionFiles";
            this.checkBoxSaveSelectionFiles.Size = new System.Drawing.Size(122, 17);
            this.checkBoxSaveSelectionFiles.TabIndex = 9;
            this.checkBoxSaveSelectionFiles.Text = "Save Selection &Files";
            this.checkBoxSaveSelectionFiles.UseVisualStyleBackColor = true;
            this.checkBoxSaveSelectionFiles.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.checkBoxSaveSelectionFiles_HelpRequested);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(313, 291);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(54, 23);
            this.buttonOK.TabIndex = 21;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonOK.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.buttonOK_HelpRequested);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(380, 291);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(54, 23);
            this.buttonCancel.TabIndex = 22;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.buttonCancel_HelpRequested);
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(97, 291);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(97, 23);
            this.buttonReset.TabIndex = 19;
            this.buttonReset.Text = "&Reset to Defaults";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            this.buttonReset.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.buttonReset_HelpRequested);
            // 
            // checkBoxSaveGeneratedMaps
            // 
            this.checkBoxSaveGeneratedMaps.AutoSize = true;
            this.checkBoxSaveGeneratedMaps.Enabled = false;
            this.checkBoxSaveGeneratedMaps.Location = new System.Drawing.Point(166, 268);
            this.checkBoxSaveGeneratedMaps.Name = "checkBoxSaveGeneratedMaps";
            this.checkBoxSaveGeneratedMaps.Size = new System.Drawing.Size(265, 17);
            this.checkBoxSaveGeneratedMaps.TabIndex = 17;
            this.checkBoxSaveGeneratedMaps.Text = "Save &generated style map files  (for diagnostic use)";
            this.checkBoxSaveGeneratedMaps.UseVisualStyleBackColor = true;
            this.checkBoxSaveGeneratedMaps.Visible = false;
            this.checkBoxSaveGeneratedMaps.CheckedChanged += new System.EventHandler(this.checkBoxSaveGeneratedMaps_CheckedChanged);
            this.checkBoxSaveGeneratedMaps.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.checkBoxSaveGeneratedMaps_HelpRequested);
            // 
            // groupBoxUserType
            // 
            this.groupBoxUserType.AccessibleDescription = "User Type:";
            this.groupBoxUserType.AccessibleName = "";
            this.groupBoxUserType.Location = new System.Drawing.Point(16, 0);
            this.groupBoxUserType.Name = "groupBoxUserType";
            this.groupBoxUserType.Size = new System.Drawing.Size(382, 37);
            this.groupBoxUserType.TabIndex = 0;
            this.groupBoxUserType.TabStop = false;
            this.groupBoxUserType.Text = "&User Type:";
            // 
            // radioButtonBANA
            // 
            this.radioButtonBANA.AccessibleName = "BANA user type";
            this.radioButtonBANA.AutoSize = true;
            this.radioButtonBANA.Location = new System.Drawing.Point(170, 14);
            this.radioButtonBANA.Name = "radioButtonBANA";
            this.radioButtonBANA.Size = new System.Drawing.Size(54, 17);
            this.radioButtonBANA.TabIndex = 2;
            this.radioButtonBANA.TabStop = true;
            this.radioButtonBANA.Text = "&BANA";
            this.radioButtonBANA.UseVisualStyleBackColor = true;
            this.radioButtonBANA.Click += new System.EventHandler(this.radioButtonBANA_Click);
            this.radioButtonBANA.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.radioButtonBANA_HelpRequested);
            // 
            // radioButtonStandard
            // 
            this.radioButtonStandard.AccessibleName = "Standard user type";
            this.radioButtonStandard.AutoSize = true;
            this.radioButtonStandard.Cursor = System.Windows.Forms.Cursors.Default;
            this.radioButtonStandard.Location = new System.Drawing.Point(89, 13);
            this.radioButtonStandard.Name = "radioButtonStandard";
            this.radioButtonStandard.Size = new System.Drawing.Size(68, 17);
            this.radioButtonStandard.TabIndex = 1;
            this.radioButtonStandard.TabStop = true;
            this.radioButtonStandard.Text = "&Standard";
            this.radioButtonStandard.UseVisualStyleBackColor = true;
            this.radioButtonStandard.Click += new System.EventHandler(this.radioButtonStandard_Click);
            this.radioButtonStandard.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.radioButtonStandard_HelpRequested);
            // 
            // radioButtonAllControls
            // 
            this.radioButtonAllControls.AccessibleName = "All Controls user type";
            this.radioButtonAllControls.AutoSize = true;
            this.radioButtonAllControls.Location = new System.Drawing.Point(257, 14);
            this.radioButtonAllControls.Name = "radioButtonAllControls";
            this.radioButtonAllControls.Size = new System.Drawing.Size(77, 17);
            this.radioButtonAllControls.TabIndex = 3;
            this.radioButtonAllControls.TabStop = true;
            this.radioButtonAllControls.Text = "&All Controls";
            this.radioButtonAllControls.UseVisualStyleBackColor = true;
            this.radioButtonAllControls.Click += new System.EventHandler(this.radioButtonAllControls_Click);
            this.radioButtonAllControls.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.radioButtonAllControls_HelpRequested);
            // 
            // textBoxUserTypeDescription
            // 
            this.textBoxUserTypeDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxUserTypeDescription.Location = new System.Drawing.Point(28, 59);
            this.textBoxUserTypeDescription.Multiline = true;
            this.textBoxUserTypeDescription.Name = "textBoxUserTypeDescription";
            this.textBoxUserTypeDescription.ReadOnly = true;
            this.textBoxUserTypeDescription.Size = new System.Drawing.Size(360, 40);
            this.textBoxUserTypeDescription.TabIndex = 5;
            this.textBoxUserTypeDescription.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.textBoxUserTypeDescription_HelpRequested);
            // 
            // labelUserTypeDescription
            // 
            this.labelUserTypeDescription.AutoSize = true;
            this.labelUserTypeDescription.Location = new System.Drawing.Point(16, 40);
            this.labelUserTypeDescription.Name = "labelUserTypeDescription";
            this.labelUserTypeDescription.Size = new System.Drawing.Size(63, 13);
            this.labelUserTypeDescription.TabIndex = 4;
            this.labelUserTypeDescription.Text = "Description:";
            // 
            // checkBoxShowOptionsAtStartup
            // 
            this.checkBoxShowOptionsAtStartup.AutoSize = true;
            this.checkBoxShowOptionsAtStartup.Checked = true;
            this.checkBoxShowOptionsAtStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowOptionsAtStartup.Location = new System.Drawing.Point(283, 161);
            this.checkBoxShowOptionsAtStartup.Name = "checkBoxShowOptionsAtStartup";
            this.checkBoxShowOptionsAtStartup.Size = new System.Drawing.Size(139, 17);
            this.checkBoxShowOptionsAtStartup.TabIndex = 11;
            this.checkBoxShowOptionsAtStartup.Text = "Show Options at start&up";
            this.checkBoxShowOptionsAtStartup.UseVisualStyleBackColor = true;
            this.checkBoxShowOptionsAtStartup.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.checkBoxShowOptionsAtStartup_HelpRequested);
            // 
            // buttonVersionInfo
            // 
            this.buttonVersionInfo.Location = new System.Drawing.Point(13, 291);
            this.buttonVersionInfo.Name = "buttonVersionInfo";
            this.buttonVersionInfo.Size = new System.Drawing.Size(75, 23);
            this.buttonVersionInfo.TabIndex = 18;
            this.buttonVersionInfo.Text = "&Version Info";
            this.buttonVersionInfo.UseVisualStyleBackColor = true;
            this.buttonVersionInfo.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.buttonVersionInfo_HelpRequested);
            this.buttonVersionInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.buttonVersionInfo_MouseClick);
            // 
            // labelBrailleRibbonKeystroke
            // 
            this.labelBrailleRibbonKeystroke.AutoSize = true;
            this.labelBrailleRibbonKeystroke.Location = new System.Drawing.Point(13, 208);
            this.labelBrailleRibbonKeystroke.Name = "labelBrailleRibbonKeystroke";
            this.labelBrailleRibbonKeystroke.Size = new System.Drawing.Size(96, 13);
            this.labelBrailleRibbonKeystroke.TabIndex = 12;
            this.labelBrailleRibbonKeystroke.Text = "Braille Ribbon &Key:";
            // 
            // textBoxBrailleRibbonKeystroke
            // 
            this.textBoxBrailleRibbonKeystroke.Location = new System.Drawing.Point(110, 205);
            this.textBoxBrailleRibbonKeystroke.Name = "textBoxBrailleRibbonKeystroke";
            this.textBoxBrailleRibbonKeystroke.Size = new System.Drawing.Size(15, 20);
            this.textBoxBrailleRibbonKeystroke.TabIndex = 13;
            this.textBoxBrailleRibbonKeystroke.Text = "B";
            this.textBoxBrailleRibbonKeystroke.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.textBoxBrailleRibbonKeystroke_HelpRequested);
            this.textBoxBrailleRibbonKeystroke.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxBrailleRibbonKeystroke_Validating);
            this.textBoxBrailleRibbonKeystroke.Validated += new System.EventHandler(this.textBoxBrailleRibbonKeystroke_Validated);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // labelBANATemplate
            // 
            this.labelBANATemplate.AutoSize = true;
            this.labelBANATemplate.Location = new System.Drawing.Point(13, 238);
            this.labelBANATemplate.Name = "labelBANATemplate";
            this.labelBANATemplate.Size = new System.Drawing.Size(86, 13);
            this.labelBANATemplate.TabIndex = 14;
            this.labelBANATemplate.Text = "BANA &Template:";
            // 
            // comboBoxBANATemplate
            // 
            this.comboBoxBANATemplate.FormattingEnabled = true;
            this.comboBoxBANATemplate.Location = new System.Drawing.Point(110, 235);
            this.comboBoxBANATemplate.Name = "comboBoxBANATemplate";
            this.comboBoxBANATemplate.Size = new System.Drawing.Size(324, 21);
            this.comboBoxBANATemplate.TabIndex = 15;
            this.comboBoxBANATemplate.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.comboBoxBANATemplate_HelpRequested);
            // 
            // buttonShowLog
            // 
            this.buttonShowLog.Location = new System.Drawing.Point(200, 291);
            this.buttonShowLog.Name = "buttonShowLog";
            this.buttonShowLog.Size = new System.Drawing.Size(72, 23);
            this.buttonShowLog.TabIndex = 20;
            this.buttonShowLog.Text = "Show Log";
            this.buttonShowLog.UseVisualStyleBackColor = true;
            this.buttonShowLog.Click += new System.EventHandler(this.buttonShowLog_Click);
            // 
            // checkBoxUseClipboard
            // 
            this.checkBoxUseClipboard.AutoSize = true;
            this.checkBoxUseClipboard.Location = new System.Drawing.Point(16, 161);
            this.checkBoxUseClipboard.Name = "checkBoxUseClipboard";
            this.checkBoxUseClipboard.Size = new System.Drawing.Size(154, 17);
            this.checkBoxUseClipboard.TabIndex = 10;
            this.checkBoxUseClipboard.Text = "Use Clipboard for Selection";
            this.checkBoxUseClipboard.UseVisualStyleBackColor = true;
            this.checkBoxUseClipboard.CheckedChanged += new System.EventHandler(this.checkBoxUseClipboard_CheckedChanged);
            // 
            // OptionsDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(461, 322);
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxUseClipboard);
            this.Controls.Add(this.buttonShowLog);
            this.Controls.Add(this.comboBoxBANATemplate);
            this.Controls.Add(this.labelBANATemplate);
            this.Controls.Add(this.textBoxBrailleRibbonKeystroke);
            this.Controls.Add(this.labelBrailleRibbonKeystroke);
            this.Controls.Add(this.buttonVersionInfo);
            this.Controls.Add(this.checkBoxShowOptionsAtStartup);
            this.Controls.Add(this.labelUserTypeDescription);
            this.Controls.Add(this.textBoxUserTypeDescription);
            this.Controls.Add(this.radioButtonAllControls);
            this.Controls.Add(this.radioButtonStandard);
            this.Controls.Add(this.radioButtonBANA);
            this.Controls.Add(this.groupBoxUserType);
            this.Controls.Add(this.checkBoxSaveGeneratedMaps);
            this.Controls.Add(this.checkBoxSaveSelectionFiles);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.checkBoxShowRecommendedDBTStylesOnly);
            this.Controls.Add(this.checkBoxOpenDBTInForeground);
            this.Controls.Add(this.checkBoxAlwaysUseSelectionForDBT);
            this.Controls.Add(this.checkBoxUseAutoBuild);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialog";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Each HelpRequested handler in this form opens swift_options.htm at a bookmark for its
        /// control, which is what F1 on a control does; two handlers pass an empty bookmark.
        /// </summary>
        private void comboBoxBANATemplate_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "Bana_Template");
        }

        private void textBoxBrailleRibbonKeystroke_Validated(object sender, EventArgs e)
        {
            // Runs only after Validating was not cancelled, so the key is valid and any earlier
            // error icon is cleared.
            errorProvider1.SetError(textBoxBrailleRibbonKeystroke, "");
        }

        private void textBoxBrailleRibbonKeystroke_Validating(object sender, CancelEventArgs e)
        {
            string strValidatingMessage;
            if (!ValidBrailleRibbonKey(textBoxBrailleRibbonKeystroke.Text, out strValidatingMessage))
            {
                //Cancel the event and select the text to be corrected by the user.
                MessageBox.Show(strValidatingMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Cancelling the event keeps focus in the text box, and selecting all of the text
                // lets the user overtype the bad value at once.
                e.Cancel = true;
                textBoxBrailleRibbonKeystroke.Select(0, textBoxBrailleRibbonKeystroke.Text.Length);
                this.errorProvider1.SetError(textBoxBrailleRibbonKeystroke, strValidatingMessage);
            }
        }

        private void buttonVersionInfo_MouseClick(object sender, MouseEventArgs e)
        {
            // Opened with ShowDialog, so this dialog waits until the version dialog is closed.
            VersionInfo.VersionInfoDialog objVersionInfoDialog = new VersionInfo.VersionInfoDialog();
            objVersionInfoDialog.ShowDialog();
        }

        private void buttonVersionInfo_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "Version_Info");
        }

        private void checkBoxSaveSelectionFiles_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "Save_Selection_Files");
        }

        private void textBoxBrailleRibbonKeystroke_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "Braille_Ribbon_Key");
        }

        private void checkBoxShowOptionsAtStartup_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "");
        }

        private void checkBoxSaveGeneratedMaps_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "Other");
        }

        private void buttonReset_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "reset");
        }

        private void buttonCancel_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "cancel");
        }

        private void buttonOK_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "ok");
        }

        private void checkBoxUseAutoBuild_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "other");
        }

        private void textBoxUserTypeDescription_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "");
        }

        private void radioButtonAllControls_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "all");
        }

        private void radioButtonStandard_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "standard");
        }

        private void radioButtonBANA_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "bana");
        }

        private void radioButtonAllControls_Click(object sender, EventArgs e)
        {
            // OK stores this value; the template controls stay enabled because the All Controls
            // type can use a BANA template.
            m_UserType = UserTypeChoice.AllControls;
            textBoxUserTypeDescription.Text = DESCRIBE_ALL_CONTROLS + Environment.NewLine + PRESS_F1;
            labelBANATemplate.Enabled = true;
            comboBoxBANATemplate.Enabled = true;
        }

        private void radioButtonStandard_Click(object sender, EventArgs e)
        {
            // Disables only the template controls; whatever text the combo box holds is still
            // processed by OK.
            m_UserType = UserTypeChoice.Standard;
            textBoxUserTypeDescription.Text = DESCRIBE_STANDARD_CONTROLS + Environment.NewLine + PRESS_F1;
            labelBANATemplate.Enabled = false;
            comboBoxBANATemplate.Enabled = false;
        }

        private void radioButtonBANA_Click(object sender, EventArgs e)
        {
            // Enables the template controls so a BANA template can be chosen for this user type.
            m_UserType = UserTypeChoice.BANA;
            textBoxUserTypeDescription.Text = DESCRIBE_BANA_CONTROLS + Environment.NewLine + PRESS_F1;
            labelBANATemplate.Enabled = true;
            comboBoxBANATemplate.Enabled = true;
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Answering No leaves both Options and every control untouched.
            if (MessageBox.Show("This will reset your options back to the default values. Are you sure that you want to continue?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Defaults are applied to Options as soon as the user confirms, not on OK. The
                // controls below are refreshed from them, so OK writes them back unchanged.
                Options.SetToDefaults();
                // Raises the Click for the default user type, so m_UserType, the description and
                // the template controls follow the defaults as well. The keystroke and template
                // text are not refreshed here.
                SetUserTypeRadioButton(Options.UserType);
                checkBoxUseClipboard.Checked = Options.UseClipboardForSelections;
                checkBoxAlwaysUseSelectionForDBT.Checked = Options.AlwaysUseSelectionForDBT;
                checkBoxOpenDBTInForeground.Checked = Options.OpenDBTInForeground;
                checkBoxShowRecommendedDBTStylesOnly.Checked = Options.ShowRecommendedStyles;
                checkBoxUseAutoBuild.Checked = Options.UseAutoBuilds;
                checkBoxSaveGeneratedMaps.Checked = Options.SaveGeneratedStyleMaps;
                checkBoxSaveSelectionFiles.Checked = Options.SaveSelectionFiles; 
            }
        }

        private void checkBoxAlwaysUseSelectionForDBT_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "selection");
        }

        private void checkBoxOpenDBTInForeground_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "foreground");
        }

        private void checkBoxShowRecommendedDBTStylesOnly_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelpBookmark("swift_options.htm", "recommend");
        }

        private void checkBoxAlwaysUseSelectionForDBT_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkBoxOpenDBTInForeground_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkBoxSaveGeneratedMaps_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkBoxShowRecommendedDBTStylesOnly_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkBoxUseClipboard_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkBoxUseAutoBuild_CheckedChanged(object sender, EventArgs e)
        {
            // if an operation modifies the AutoBuild choice, the versionPathDetails may be set, and cause
            // a different Word plugin to load. This can only happen of the choice changes.
            if (AddinModule.IsDBTRunning == true
                && checkBoxUseAutoBuild.Checked != Options.UseAutoBuilds)
            {
                // warn and return if not continuing with settings
                if (MessageBox.Show("DBT is already running. This operation may cause a different version to be loaded in the future. Are you sure that you want to continue?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    // things are back to the saved setting!
                    checkBoxUseAutoBuild.Checked = Options.UseAutoBuilds;
                }
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Options is not restored here, so defaults already applied by a confirmed Reset stay
            // in memory; only OK calls Options.Save.
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // m_UserType is always set before OK can be clicked, because the constructor raises a
            // radio button Click.
            Options.UserType = m_UserType;
            Options.ShowRecommendedStyles = checkBoxShowRecommendedDBTStylesOnly.Checked;
            Options.OpenDBTInForeground = checkBoxOpenDBTInForeground.Checked;
            Options.AlwaysUseSelectionForDBT = checkBoxAlwaysUseSelectionForDBT.Checked;
            Options.UseClipboardForSelections = checkBoxUseClipboard.Checked;
            Options.ShowSetupAtStartup = false;
            // The comparison is upper-cased, so typing "b" when "B" is stored shows no notice and
            // stores "B" again.
            if (!Options.BrailleRibbonKeystroke.Equals(textBoxBrailleRibbonKeystroke.Text.ToUpper()))
            {
                MessageBox.Show("You have changed the keystroke for the Braille ribbon. This change will not take effect until you close then reload Word.", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            Options.BrailleRibbonKeystroke = textBoxBrailleRibbonKeystroke.Text.ToUpper();
            Options.UseAutoBuilds = checkBoxUseAutoBuild.Checked;
            Options.SaveGeneratedStyleMaps = checkBoxSaveGeneratedMaps.Checked;
            Options.SaveSelectionFiles = checkBoxSaveSelectionFiles.Checked;

            // An empty combo box leaves Options.BANATemplate as it was, so that case can still
            // trigger the change notice only through a Reset.
            if (!string.IsNullOrEmpty(this.comboBoxBANATemplate.Text))
            {
                // LastIndexOf returns -1 when there is no backslash, and a bare file name is stored
                // unchanged.
                int iIndex = this.comboBoxBANATemplate.Text.LastIndexOf("\\");

                if (iIndex == -1)
                {
                    Options.BANATemplate = this.comboBoxBANATemplate.Text;
                }
                else
                {
                    string strTemplateName = this.comboBoxBANATemplate.Text;

                    // Strips a folder path typed into the combo box: "C:\T\BANA.dotx" gives iIndex
                    // 4 and stores "BANA.dotx".
                    strTemplateName = strTemplateName.Substring(iIndex + 1, (strTemplateName.Length - (iIndex + 1)));

                    Options.BANATemplate = strTemplateName;
                }
            }

            // The comparison is with the template in force when the dialog was built, not with the
            // default that a Reset may have applied.
            if (!Options.BANATemplate.Equals(m_BANATemplate))
            {
                MessageBox.Show("You have changed the default BANA template. If you want this change to affect your active documents, please re-select the correct template to use within the Braille ribbon.");
            }
            // Options is saved before the form closes; the OK button's DialogResult also marks the
            // form's result as OK.
            Options.Save();
            this.Close();
        }

    } // OptionsDialog
} // namespace SWIFT
