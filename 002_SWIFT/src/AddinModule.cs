/*
 * Runs SWIFT inside Word. Ribbon callbacks and pre-ribbon menu and toolbar buttons enter an
 * EntryGuard and validate the DBT installation and the window. They then apply BANA styles and
 * AutoText, attach templates, show the acronym and style-map panes, or send the document to DBT
 * through a DocumentBuilder and an ObmetroFrame. Visibility, label and image callbacks read
 * Options, m_ErrorsAtLoad and the style map's template ShortName. OnRibbonBeforeLoad supplies the
 * ribbon XML, CallbackOnRibbonLoaded stores the IRibbonUI for later Invalidate calls, and
 * AddinInitialize records load errors; save and open handlers keep the chosen template name in a
 * custom document property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using stdole;
using AddinExpress.MSO;
using SWIFT.Styles;
using DBTDebug;
using TorleRen;
using VeldeZo.SYRERIO;
using SWIFT.Localization;
using SWIFT.Util;
using SWIFT.Word;
using SWIFT.Word2003;
using SWIFT.Acronyms;
using WdSaveFormat = Microsoft.Office.Interop.Word.WdSaveFormat;
using WdDefaultFilePath = Microsoft.Office.Interop.Word.WdDefaultFilePath;
using WdViewType = Microsoft.Office.Interop.Word.WdViewType;

namespace SWIFT
{
	/// <summary>
	///   Add-in Express Add-in Module
	/// </summary>
	[GuidAttribute("55902BEF-BC20-4ECE-B56A-0B085A551233"),
	ProgId("SWIFT.AddinModule")]
	public sealed class AddinModule : ADXAddinModule
	{
        /// <summary>
        /// Created on the first read of the Options property and reused afterwards, so UserType,
        /// ShowSetupAtStartup and the other settings read below all come from this one object.
        /// </summary>
        private Options m_Options;
        #region Initialization
        /// <summary>
        /// Holds the connection most recently built by DBT_Connection; every read of that property
        /// replaces it with a new object.
        /// </summary>
        private static FenmenoConnection m_FenmenoConnection;
        /// <summary>
        /// Holds the installation most recently chosen by DBT_Installation. A failed lookup returns
        /// null from the property but leaves this field at its earlier value.
        /// </summary>
        private static ObmetroInstallation m_Installation;

        /// <summary>
        /// Called from the constructor before InitializeComponent. Setup happens only when the host
        /// executable's path, in lower case, ends in \winword.exe. In any other process the method
        /// returns without configuring the logger or installing the unhandled-exception handler.
        /// </summary>
        private static void StartLoggingAndExceptionHandling()
        {
            if (!System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName.ToLower().EndsWith("\\winword.exe"))
                return;

            // The six flags are passed positionally to UnhandledExceptionManager.AddHandler, so
            // their order here must match that method's parameter order.
            bool bUseMessageBox = false;
            bool bSendEmail = true;
            bool bOpenLogFile = false;
            bool bComplete = true;
            bool bWriteToEventLog = false;
            bool bUseUserIdentity = false;

            DBTDebug.Logger.MyLogger.Client = "Swift";
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Logging initialized");
			
            DBTDebug.UnhandledExceptionManager.AddHandler(
                bUseMessageBox,
                bSendEmail,
                bOpenLogFile,
                bComplete,
                bWriteToEventLog,
                bUseUserIdentity);
        }

		/// <summary>
		/// Win32 call used by BringDBTToForeground; it returns false when Windows refuses to change
		/// the foreground window.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// Minimum package date accepted by DBTMinimumVersion. It is kept as text and parsed with
		/// Convert.ToDateTime at every check.
		/// </summary>
		public static string minDBTPackageDate { get { return "2015-11-24 20:57:40"; } }
		/// <summary>
		/// Version label shown to the user by DoShowDBTVersionMessage; no version comparison is
		/// made against it in this class.
		/// </summary>
		public static string MinVersionDBT { get { return "11.3.SR1"; } }

		/// <summary>
		/// Accepts an installation whose PackageDate is on or after minDBTPackageDate. A null
		/// installation, an unparsable minimum or any exception while reading PackageDate yields
		/// false, and callers then show the version message instead of running the command.
		/// </summary>
		private bool DBTMinimumVersion(ObmetroInstallation Installation)
		{
			if (Installation == null)
				return false;
			try
			{
				DateTime DBTPackageDate = Installation.PackageDate;
				// DateTime.Compare returns a value of zero or less when the minimum is earlier
				// than or equal to the package date, so an installation built exactly at the
				// minimum passes.
				return (DateTime.Compare(Convert.ToDateTime(minDBTPackageDate), DBTPackageDate) <= 0);
			}
			catch
			{
				return false;
			}
		}


		/// <summary>
		/// Formats a diagnostic line for a control; for example (7, 12, "x") gives "Control ID = 7
		/// Thread ID = 12 Tag = x".
		/// </summary>
		private string ControlInfo(int nControlID, int nThreadID, string strTag)
		{
			return ("Control ID = " + nControlID.ToString() + " Thread ID = " + nThreadID.ToString() + " Tag = " + strTag);
		}

		/// <summary>
		/// Derives the name passed to Process.GetProcessesByName from DBT_Installation.ExeFile. It
		/// cuts away everything up to the last backslash and then trims at the last dot. Each read
		/// queries the installation again, and a null installation throws; DBTMainWindowHandle
		/// catches that.
		/// </summary>
		private static string DBTProcessName
		{
			get
			{
				string strDBTExeFile = DBT_Installation.ExeFile;
				int nIndex = strDBTExeFile.LastIndexOf("\\");
				strDBTExeFile = strDBTExeFile.Substring(nIndex + 1, strDBTExeFile.Length - (nIndex+2));
				nIndex = strDBTExeFile.LastIndexOf(".");
				strDBTExeFile = strDBTExeFile.Substring(0, strDBTExeFile.Length - (nIndex-1));
				return strDBTExeFile;
			}
		}

		/// <summary>
		/// Looks for a running process whose main module path equals the installation's ExeFile and
		/// returns that process's main window handle. IntPtr.Zero means no match or an error.
		/// String.Equals is ordinal and case-sensitive, so a path that differs only in letter case
		/// does not match.
		/// </summary>
		private static IntPtr DBTMainWindowHandle
		{
			get
			{
				IntPtr DBTWindow = IntPtr.Zero;
				try
				{
					Process[] DBTProcesses = System.Diagnostics.Process.GetProcessesByName(DBTProcessName);
					foreach (Process p in DBTProcesses)
					{
						// Reading MainModule of another process can throw, for example when access
						// is denied; the catch below then ends the whole search with IntPtr.Zero.
						if (p.MainModule.FileName.Equals(DBT_Installation.ExeFile))
						{
							// A timeout of -1 waits without limit until the process is idle for
							// input, so the caller blocks while DBT is still starting. Without the
							// wait, MainWindowHandle can still be zero for a process that has not
							// yet created its window.
							p.WaitForInputIdle(-1);
							DBTWindow = p.MainWindowHandle;
							break;
						}
					}
				}
				catch (System.Exception Ex)
				{
					DBTDebug.Logger.MyLogger.WriteDebugError(Ex.Message);
				}
				return DBTWindow;
			}
		}

		/// <summary>
		/// Counts a selection only when its Text is longer than one character, so an empty or
		/// one-character selection is treated as none. Any COM error while reading the selection
		/// also yields false. Callers use the result to decide whether to ask the user about
		/// sending only the selection.
		/// </summary>
		private bool HasSelection(Window myWindow)
		{
			bool bHasSelection = false;
			try
			{
				if (myWindow.Selection.Text != null && myWindow.Selection.Text.Length > 1)
					bHasSelection = true;
			}
			catch
			{
				bHasSelection = false;
			}
			return bHasSelection;
		}

		/// <summary>
		/// Each read repeats the full process search in DBTMainWindowHandle, including its wait for
		/// input idle, so this is not a cheap check.
		/// </summary>
		public static bool IsDBTRunning
		{
			get
			{
				if (DBTMainWindowHandle == System.IntPtr.Zero)
					return false;
				return true;
			}
		}

		/// <summary>
		/// Returns true only for an existing file, not for a directory; any exception is reported
		/// as false.
		/// </summary>
		public bool IsWindowsPath(string strPath)
		{
			try
			{
				if (File.Exists(strPath))
					return true;
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Goes through DBTMainWindowHandle, so it can block until the DBT process is idle. Both
		/// failure cases are only logged, and the user sees nothing.
		/// </summary>
		private void BringDBTToForeground()
		{
			IntPtr handle = System.IntPtr.Zero;
			handle = DBTMainWindowHandle;

			if (handle == System.IntPtr.Zero)
			{
				DBTDebug.Logger.MyLogger.WriteDebugError("Unable to locate the DBT main window");
				return;
			}

			if (!SetForegroundWindow(handle))
				DBTDebug.Logger.MyLogger.WriteDebugError("Unable to set DBT as the foreground window");
			return;
		}

		/// <summary>
		/// Accepts Word's binary and XML document formats and its template formats. Any other
		/// SaveFormat, such as plain text or RTF, makes the emboss, print and open commands stop
		/// with a message.
		/// </summary>
		private bool IsValidWordDocument(Document myDoc)
		{
			bool isValid = false;
			WdSaveFormat docSaveFormat = myDoc.SaveFormat;
			if (docSaveFormat == WdSaveFormat.wdFormatDocument ||
				docSaveFormat == WdSaveFormat.wdFormatDocument97 ||
				docSaveFormat == WdSaveFormat.wdFormatTemplate ||
				docSaveFormat == WdSaveFormat.wdFormatTemplate97 ||
				docSaveFormat == WdSaveFormat.wdFormatDocumentDefault ||
				docSaveFormat == WdSaveFormat.wdFormatXMLDocument)
			isValid = true;
			return (isValid);
		}


		/// <summary>
		/// Exposes the designer-created acronym pane to code outside this class.
		/// </summary>
		public ADXTaskPane AcronymTablePane
		{
			get { return adxTaskPaneAcronymTables; }
		}

		public ADXTaskPane StyleMapPane
		{
			get { return adxTaskPaneStyleMap; }
		}

		/// <summary>
		/// Creates the Options object on first access and returns the same instance afterwards, so
		/// the values loaded by Options.Load in LoadRibbon and AddinModule_AddinInitialize are the
		/// ones every getter below sees.
		/// </summary>
		private Options Options
		{
			get
			{
				if (m_Options == null)
				{
					m_Options = new Options();
				}
				return m_Options;
			}
		}

		/// <summary>
		/// Ribbon getVisible callback. The control is hidden while the first-run setup flag is set
		/// or after a load error. Otherwise it is shown for BANA users and for a UserType of 0,
		/// which the other checks in this class also treat as showing every control.
		/// </summary>
		public bool IsAttachTemplateShown(IRibbonControl control)
		{
			if(Options.ShowSetupAtStartup == true || m_ErrorsAtLoad)
				return false;
            if (Options.UserType == UserTypeChoice.BANA || Options.UserType == 0)
                return true;
			return false;

		}

		/// <summary>
		/// A load error hides the main SWIFT group first; after that the group is shown only once
		/// setup is no longer pending.
		/// </summary>
		public bool IsSWIFTShown(IRibbonControl control)
		{
            if (m_ErrorsAtLoad)
            {
                return false;
            }
			return (!Options.ShowSetupAtStartup);
		}

		/// <summary>
		/// Shows the Error control exactly when AddinModule_AddinInitialize caught an exception,
		/// the reverse of IsSWIFTShown's error test.
		/// </summary>
		public bool IsErrorShown(IRibbonControl control)
		{
			return m_ErrorsAtLoad;
		}

		/// <summary>
		/// Shown only while ShowSetupAtStartup is true, so the Setup control and the main SWIFT
		/// group are never visible at the same time.
		/// </summary>
		public bool IsSetupShown(IRibbonControl control)
		{
            return (Options.ShowSetupAtStartup);
		}

		/// <summary>
		/// Unlike its neighbours, this check does not look at m_ErrorsAtLoad; only the setup flag
		/// and the user type decide. Standard users and UserType 0 see the control.
		/// </summary>
		public bool IsStyleMapShown(IRibbonControl control)
		{
			if(Options.ShowSetupAtStartup == true)
				return false;
            if (Options.UserType == UserTypeChoice.Standard || Options.UserType == 0)
                return true;
			return false;
		}

		/// <summary>
		/// Same rule as IsStyleMapShown, except that a load error also hides the acronym controls.
		/// </summary>
		public bool IsAcronymsShown(IRibbonControl control)
		{
			if (Options.ShowSetupAtStartup || m_ErrorsAtLoad)
				return false;

			if (Options.UserType == UserTypeChoice.Standard || Options.UserType == 0)
				return true;
			return false;
		}

		/// <summary>
		/// Pre-ribbon path used on hosts older than version 12. It sets command-bar visibility
		/// directly, and any UserType other than BANA or Standard, including 0, falls through to
		/// AllControlsRibbon.
		/// </summary>
		private void AdjustUIForUserType()
		{
			switch (Options.UserType)
			{
				case UserTypeChoice.BANA:
					BANARibbon();
					break;
				case UserTypeChoice.Standard:
					StandardRibbon();
					break;
				default:
					AllControlsRibbon();
					break;
			}
		}


        /// <summary>
        /// BANA users get the Attach Template popup and its two buttons. The acronym and
        /// style-mapper buttons are hidden on both the menu and the toolbar.
        /// </summary>
        private void BANARibbon()
        {
            adxCommandBarButtonAttachTemplateBANALiterary.Visible = true;
            adxCommandBarButtonAttachTemplateBANANemeth.Visible = true;

            adxCommandBarButtonMenuAcronymTables.Visible = false;
            adxCommandBarButtonMenuAppendAcronym.Visible = false;
            adxCommandBarButtonMenuStyleMapper.Visible = false;

            adxCommandBarButtonToolbarAcronymTables.Visible = false;
            adxCommandBarButtonToolbarAppendAcronym.Visible = false;
            adxCommandBarButtonToolbarStyleMapper.Visible = false;

            adxCommandBarPopupAttachTemplate.Visible = true;
        }

		/// <summary>
		/// Standard users get the reverse of BANARibbon. The Attach Template popup is also
		/// disabled, not just hidden.
		/// </summary>
		private void StandardRibbon()
		{
			adxCommandBarButtonAttachTemplateBANALiterary.Visible = false;
			adxCommandBarButtonAttachTemplateBANANemeth.Visible = false;


			adxCommandBarButtonMenuAcronymTables.Visible = true;
			adxCommandBarButtonMenuAppendAcronym.Visible = true;
			adxCommandBarButtonMenuStyleMapper.Visible = true;

			adxCommandBarButtonToolbarAcronymTables.Visible = true;
			adxCommandBarButtonToolbarAppendAcronym.Visible = true;
			adxCommandBarButtonToolbarStyleMapper.Visible = true;

			adxCommandBarPopupAttachTemplate.Visible = false;
			adxCommandBarPopupAttachTemplate.Enabled = false;
			
		}


		/// <summary>
		/// Shows every switchable control. Only Visible is set here; Enabled keeps whatever value
		/// it already had.
		/// </summary>
		private void AllControlsRibbon()
		{

			adxCommandBarButtonAttachTemplateBANALiterary.Visible = true;
			adxCommandBarButtonAttachTemplateBANANemeth.Visible = true;

			adxCommandBarButtonMenuAcronymTables.Visible = true;
			adxCommandBarButtonMenuAppendAcronym.Visible = true;
			adxCommandBarButtonMenuStyleMapper.Visible = true;

			adxCommandBarButtonToolbarAcronymTables.Visible = true;
			adxCommandBarButtonToolbarAppendAcronym.Visible = true;
			adxCommandBarButtonToolbarStyleMapper.Visible = true;

			adxCommandBarPopupAttachTemplate.Visible = true;
			
		}


		#endregion Initialization


		#region Connection to DBT

		/// <summary>
		/// Installed as the frame's CreateMessengerDelegate in DoBuildDocument. For message numbers
		/// from WM_APP + 100 up to WM_APP + 999, wparam is taken as a byte count of data in the
		/// window's shared memory, and each whole 4-byte word is transformed by DBT_Encrypt before
		/// the messenger is built. Other messages pass through unchanged.
		/// </summary>
		ObmetroMessenger DBT_CreateMessenger(ObmetroWindow win, uint msg, UIntPtr wparam, System.IntPtr lparam)
		{

			if (msg >= ObmetroWindow.WM_APP + 100 && msg < ObmetroWindow.WM_APP + 1000)
			{
				// Only complete words are processed. With a wparam of 10 the loop runs at offsets
				// 0 and 4 and stops because 8 + 4 exceeds 10, leaving bytes 8 and 9 untouched. A
				// wparam below 4 skips the loop entirely.
				for (int offset = 0; (offset + 4) <= wparam.ToUInt32(); offset += 4) {
					DBT_Encrypt(win, lparam, offset);
				}
			}

			return new ObmetroMessenger(win.hWnd, msg, wparam, lparam);
		}

		/// <summary>
		/// Builds a new FenmenoConnection from a fresh DBT_Installation lookup on every read, so
		/// two reads give two different objects. A caller that needs one connection must keep the
		/// returned value, as DoBuildDocument does.
		/// </summary>
		public static FenmenoConnection DBT_Connection
		{
			get
			{
				m_FenmenoConnection = new FenmenoConnection(DBT_Installation);
				return m_FenmenoConnection;
			}
		}

		/// <summary>
		/// Creates a new ObmetroInstallations on every read and asks it for
		/// Best(Options.UseAutoBuilds). A DBTException is logged and yields null, which
		/// DBTMinimumVersion and ValidateEntry(ObmetroInstallation) treat as no valid installation.
		/// Exceptions of other types are not caught here. RibbonAttachTemplate reads this property
		/// three times, and each read repeats the lookup.
		/// </summary>
		public static ObmetroInstallation DBT_Installation
		{
			get
			{
                ObmetroInstallations installations = new ObmetroInstallations();

                try
                {
                    m_Installation = installations.Best(Options.UseAutoBuilds);
                }
                catch (DBTException e)
                {
                    DBTDebug.Logger.MyLogger.WriteDebugException(e);

                    return null;
                }

				return m_Installation;
			}
		}


		/// <summary>
		/// Reads the 32-bit word at offset in the window's shared memory, XORs it with a fixed
		/// constant, the window handle, offset - 1 and lparam, and writes the result back in place.
		/// Because XOR undoes itself, applying the same four values again restores the original
		/// word.
		/// </summary>
		void DBT_Encrypt(ObmetroWindow win, System.IntPtr lparam, int offset)
		{
			IntPtr ptr = win.SharedMemory.InternalAtOffset(offset);
			int dwlParam = Marshal.ReadInt32(ptr);
			dwlParam ^= 0x734228;
			dwlParam ^= win.hWnd.ToInt32();// Fenmeno window handle
			// For offset 0 this value is -1, which has all bits set, so this step flips every bit
			// of the first word.
			dwlParam ^= (offset - 1);
			dwlParam ^= lparam.ToInt32();
			Marshal.WriteInt32(ptr, dwlParam);
		}
		#endregion Connection to DBT


		#region Attach Template

		/// <summary>
		/// Joins the two parts without adding a separator, so ImageFileLocation must already end
		/// with one; for example "img\" and "a.png" give "img\a.png".
		/// </summary>
		private string GetImageFileName(string imageName)
		{
			return (Configuration.Instance.ImageFileLocation + imageName);
		}

		/// <summary>
		/// Ribbon loadImage callback. The image name from the ribbon XML is resolved under
		/// ImageFileLocation and converted to an IPictureDisp. A missing or unreadable file throws
		/// out of the callback.
		/// </summary>
		public IPictureDisp CallbackLoadImage(string imageName)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			// The picture keeps a copy, so the file and the image read from it are released here.
			System.Drawing.Bitmap bmp;
			using (System.Drawing.Image fileImage = System.Drawing.Image.FromFile(GetImageFileName(imageName)))
				bmp = new System.Drawing.Bitmap(fileImage);
			IPictureDisp img = PictureDispConverter.BitmapToPictureDisp(bmp);
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
			return img;
		}


		/// <summary>
		/// Null until Office calls CallbackOnRibbonLoaded. Most Invalidate call sites check for
		/// null first; AddinModule_AddinInitialize catches the NullReferenceException instead, and
		/// adxWordEvents_DocumentOpen relies on its general catch.
		/// </summary>
		public IRibbonUI RibbonUI
		{
			get { return m_RibbonUI; }
		}

		/// <summary>
		/// Ribbon onLoad callback. Storing the IRibbonUI is what lets later code call Invalidate,
		/// so that Office queries the getVisible, getLabel and getImage callbacks again.
		/// </summary>
		public void CallbackOnRibbonLoaded(IRibbonUI ribbonUI)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			m_RibbonUI = ribbonUI;
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		/// <summary>
		/// getImage callback for the document-type control. It picks a built-in Office icon by
		/// template kind (BANA Nemeth, other BANA, or not BANA) and fetches it at 32 by 32 pixels
		/// with GetImageMso. After an exception the error dialog is shown and null is returned.
		/// </summary>
		public stdole.IPictureDisp GetDocumentTypeImage(IRibbonControl control)
		{
			stdole.IPictureDisp newImage = null;
			EntryGuard pool = null;
			try
			{
				// Every guarded callback in this class pairs Enter here with Leave in finally, so
				// the guard is released even when the work throws. When Enter itself fails, pool
				// stays null and Leave is skipped.
				pool = EntryGuard.OnOtherEntry.Enter(control);
				string imageName = "FunctionsLogicalInsertGallery";
				if (this.IsDocBANA(pool.ContextWindow(control)))
				{
					if (this.IsDocBANANemeth(pool.ContextWindow(control)))
					{
						imageName = "FunctionsMathTrigInsertGallery";
					}
					else
					{
						imageName = "FunctionsTextInsertGallery";
					}
				}
				if (newImage == null)
				{
					newImage = pool.App.GetImageMso(imageName, 32, 32);
				}
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			return newImage;
		}


		/// <summary>
		/// getLabel callback. It keeps the default label unless the document is BANA, and then
		/// chooses one of four labels from two tests on the style map's template ShortName. For
		/// example, a ShortName containing "BANA", "Nemeth" and "(UEB)" gives "BANA UEB with
		/// Nemeth".
		/// </summary>
		public string GetDocumentTypeLabel(IRibbonControl control)
		{
			string label = "Choose Template";
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnOtherEntry.Enter(control);
				if (this.IsDocBANA(pool.ContextWindow(control)))
				{
					Word.Window win = pool.ContextWindow(control);
					if (this.IsDocBANANemeth(win))
					{
						label = this.IsDocBANA_UEB(win) ? "BANA UEB with Nemeth" : "BANA EBAE Nemeth";
					}
					else
					{
						label = this.IsDocBANA_UEB(win) ? "BANA UEB" : "BANA EBAE";
					}
				}
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			return label;
		}

		/// <summary>
		/// Compares HostName with the exact string "Microsoft Word"; any other host hides the
		/// control.
		/// </summary>
		public bool VisibleIfAppIsWord(IRibbonControl control)
		{
			return (HostName == "Microsoft Word");
		}

		/// <summary>
		/// Visible when the document is BANA, then forced off for Standard users. The
		/// VisibleIfBANA_* callbacks below repeat this pattern, each with its own template test. An
		/// exception shows the error dialog and leaves the control hidden.
		/// </summary>
		public bool VisibleIfBANA(IRibbonControl control)
		{
			bool visible = false;
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnOtherEntry.Enter(control);
				visible = this.IsDocBANA(pool.ContextWindow(control));
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			if(visible && Options.UserType == UserTypeChoice.Standard)
				visible = false;
			return visible;

		}

        /// <summary>
        /// Same shape as VisibleIfBANA, using the "(UEB)" test on the template ShortName.
        /// </summary>
        public bool VisibleIfBANA_UEB(IRibbonControl control)
        {
            bool visible = false;
            EntryGuard pool = null;
            try
            {
                pool = EntryGuard.OnOtherEntry.Enter(control);
                visible = this.IsDocBANA_UEB(pool.ContextWindow(control));
            }
            catch (System.Exception ex)
            {
                DBTDebug.Logger.MyLogger.WriteDebugException(ex);
                AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
            }
            finally
            {
                if (pool != null)
                {
                    pool.Leave();
                }
            }
            if (visible && Options.UserType == UserTypeChoice.Standard)
                visible = false;
            return visible;
        }

		/// <summary>
		/// True only when the ShortName contains both "(UEB)" and "Nemeth".
		/// </summary>
		public bool VisibleIfBANA_UEB_with_Nemeth(IRibbonControl control)
		{
			bool visible = false;
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnOtherEntry.Enter(control);
				visible = this.IsDocBANA_UEB_with_Nemeth(pool.ContextWindow(control));
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			if (visible && Options.UserType == UserTypeChoice.Standard)
				visible = false;
			return visible;
		}


        /// <summary>
        /// True when the ShortName contains "(UEB)" but not "Nemeth".
        /// </summary>
        public bool VisibleIfBANA_UEB_without_Nemeth(IRibbonControl control)
        {
            bool visible = false;
            EntryGuard pool = null;
            try
            {
                pool = EntryGuard.OnOtherEntry.Enter(control);
                visible = this.IsDocBANA_UEB_without_Nemeth(pool.ContextWindow(control));
            }
            catch (System.Exception ex)
            {
                DBTDebug.Logger.MyLogger.WriteDebugException(ex);
                AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
            }
            finally
            {
                if (pool != null)
                {
                    pool.Leave();
                }
            }
            if (visible && Options.UserType == UserTypeChoice.Standard)
                visible = false;
            return visible;
        }


        /// <summary>
        /// EBAE Nemeth here means the ShortName contains "Nemeth" but not "(UEB)".
        /// </summary>
        public bool VisibleIfBANA_EBAE_Nemeth(IRibbonControl control)
        {
            bool visible = false;
            EntryGuard pool = null;
            try
            {
                pool = EntryGuard.OnOtherEntry.Enter(control);
                visible = this.IsDocBANA_EBAE_Nemeth(pool.ContextWindow(control));
            }
            catch (System.Exception ex)
            {
                DBTDebug.Logger.MyLogger.WriteDebugException(ex);
                AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
            }
            finally
            {
                if (pool != null)
                {
                    pool.Leave();
                }
            }
            if (visible && Options.UserType == UserTypeChoice.Standard)
                visible = false;
            return visible;
        }

		/// <summary>
		/// EBAE literary means that neither "Nemeth" nor "(UEB)" appears in the ShortName.
		/// </summary>
		public bool VisibleIfBANA_EBAE_Literary(IRibbonControl control)
		{
			bool visible = false;
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnOtherEntry.Enter(control);
				visible = this.IsDocBANA_EBAE_Literary(pool.ContextWindow(control));
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			if (visible && Options.UserType == UserTypeChoice.Standard)
				visible = false;
			return visible;
		}


		/// <summary>
		/// True for any BANA document whose ShortName lacks "(UEB)", with or without Nemeth.
		/// </summary>
		public bool VisibleIfBANA_EBAE(IRibbonControl control)
		{
			bool visible = false;
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnOtherEntry.Enter(control);
                visible = this.IsDocBANA_EBAE(pool.ContextWindow(control));
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			if (visible && Options.UserType == UserTypeChoice.Standard)
				visible = false;
			return visible;
		}

        /// <summary>
        /// No Standard-user check is applied here, so this callback can return true for Standard
        /// users. The underlying test also requires "BANA" in the ShortName.
        /// </summary>
        public bool VisibleIfBANALiterary(IRibbonControl control)
        {
            bool visible = false;
            EntryGuard pool = null;
            try
            {
                pool = EntryGuard.OnOtherEntry.Enter(control);
                visible = this.IsDocBANALiterary(pool.ContextWindow(control));
            }
            catch (System.Exception ex)
            {
                DBTDebug.Logger.MyLogger.WriteDebugException(ex);
                AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
            }
            finally
            {
                if (pool != null)
                {
                    pool.Leave();
                }
            }
            return visible;
        }

		/// <summary>
		/// Visible for BANA documents whose template is not EBAE literary, that is, any template
		/// whose ShortName contains "(UEB)" or "Nemeth". No user-type filter is applied.
		/// </summary>
		public bool VisibleIfBANAMath(IRibbonControl control)
		{
			bool visible = false;
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnOtherEntry.Enter(control);
				visible = this.IsDocBANA(pool.ContextWindow(control)) && !this.IsDocBANA_EBAE_Literary(pool.ContextWindow(control));
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			return visible;
		}


		/// <summary>
		/// Uses IsDocBANANemeth, which also requires "BANA" in the ShortName, unlike the UEB and
		/// EBAE tests.
		/// </summary>
		public bool VisibleIfBANANemeth(IRibbonControl control)
		{
			bool visible = false;
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnOtherEntry.Enter(control);
				visible = this.IsDocBANANemeth(pool.ContextWindow(control));
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			if (visible && Options.UserType == UserTypeChoice.Standard)
				visible = false;
			return visible;
		}

		#endregion Attach Template

		#region AcronymTables

		/// <summary>
		/// Enters the guard without a control, so the command acts on the application's active
		/// window rather than a ribbon context window. The ribbon and command-bar entry points both
		/// come here.
		/// </summary>
		private void ProcessAcronymTables()
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(null, EntryGuard.MethodCategory.Callback);

                CommonAcronymTables(pool.App.ActiveWindow);
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		/// <summary>
		/// Opens the same OptionsDialog as the Options command, but only after the installation
		/// passes DBTMinimumVersion; ProcessOptions then repeats that check.
		/// </summary>
		public void RibbonSetup(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			if (!DBTMinimumVersion(DBT_Installation))
			{
				DoShowDBTVersionMessage();
			}
			else
			{
				ProcessOptions();
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		public void RibbonAcronymTables(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessAcronymTables();
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion AcronymTables

		#region AppendAcronym


		/// <summary>
		/// The append step runs only when ValidateEntry accepts the active window; a null window
		/// gets a message and nothing else happens.
		/// </summary>
		private void ProcessAppendAcronym()
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(null, EntryGuard.MethodCategory.ToolbarButton);
				if (this.ValidateEntry(pool.App.ActiveWindow))
				{
					this.CommonAppendAcronym(pool.App.ActiveWindow);
				}
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		public void RibbonAppendAcronym(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessAppendAcronym();
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion

		#region ApplyStyle

		/// <summary>
		/// The style name comes from GetStyleName, so a tag with {BANA2017} and {BANA2024} variants
		/// resolves to the one for the attached template. Errors go through
		/// DoShowMessageForException, which turns a failing set_Style into a missing-style message.
		/// </summary>
		public void RibbonApplyCharacterStyle(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(control);
				this.DoApplyCharacterStyle(pool.App, pool.App.ActiveWindow.Selection, this.GetStyleName(pool.App.ActiveWindow.Document, control));
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				this.DoShowMessageForException(ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		/// <summary>
		/// Same flow as RibbonApplyCharacterStyle, applied to the paragraphs of the selection
		/// instead of its characters.
		/// </summary>
		public void RibbonApplyParagraphStyle(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(control);
				object style = this.GetStyleName(pool.App.ActiveWindow.Document, control);
				this.DoApplyParagraphStyle(pool.App, pool.App.ActiveDocument.ActiveWindow, style);
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				this.DoShowMessageForException(ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion

		#region AttachTemplate

		/// <summary>
		/// Attaches a BANA template chosen by the control. control.Tag names a file under the
		/// installation's TemplateDir, which becomes the style map's CurrentTemplate; then the Word
		/// template file named by Options.BANATemplate is attached. A control Id containing
		/// "Nemeth" keeps the Nemeth styles; otherwise DoAttachTemplate deletes them.
		/// </summary>
		public void RibbonAttachTemplate(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			if (!this.DBTMinimumVersion(DBT_Installation))
			{
				DoShowDBTVersionMessage();
				return;
			}
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(control);
				if (this.ValidateEntry(pool.ContextWindow(control)))
				{
					SWIFT.Styles.StyleMap styleMap = SWIFT.Styles.StyleMap.GetForDocument(pool.ContextWindow(control).Document);
					string template_path = DBT_Installation.TemplateDir + "\\" + control.Tag;
					ObmetroTemplateFile selectedTemplate = new ObmetroTemplateFile(DBT_Installation, template_path, (int)ObmetroTemplateFile.eLocation.MY_DBT_TEMPLATES);
					styleMap.CurrentTemplate = selectedTemplate;
					this.DoAttachTemplate(pool.App, pool.ContextWindow(control), control.Id.Contains("Nemeth"), Options.BANATemplate);
				}
			}
			catch (DBTException exdbt)
			{
				// A DBTException, including those wrapped by the inner DoAttachTemplate, is shown
				// as its message; other exceptions go to DoShowMessageForException.
				DBTDebug.Logger.MyLogger.WriteDebugException((System.Exception)exdbt);
				MessageBox.Show(exdbt.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				this.DoShowMessageForException(ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}


		#endregion AttachTemplate

		#region EmbossDirect
		/// <summary>
		/// Removes a temporary file unless Options.SaveSelectionFiles asks to keep it. A null or
		/// empty name returns false, a missing or kept file returns true, and a failed delete is
		/// logged, shown to the user and returns false.
		/// </summary>
		private bool DeleteTemporaryDocument(string strFileName)
		{
			bool bSuccess = true;
			if (string.IsNullOrEmpty(strFileName))
				return (false);
                try
                {
                    // Delete the document
                    if (File.Exists(strFileName) && !Options.SaveSelectionFiles)
                        File.Delete(strFileName);
                }
                catch (System.Exception e)
                {
                    DBTDebug.Logger.MyLogger.WriteDebugException(e);
                    MessageBox.Show("There was a problem attempting to delete the temporary document: " +
                                    strFileName + Environment.NewLine + "Exception: " + e.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    bSuccess = false;
                }
			return (bSuccess);
		}

		/// <summary>
		/// Shared by the Emboss Direct ribbon button and command-bar buttons. It checks the package
		/// date, enters the guard with the sender, validates the context window on Office 12 and
		/// later, and then runs CommonEmbossDirect.
		/// </summary>
		private void ProcessEmbossDirect(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			if (!this.DBTMinimumVersion(DBT_Installation))
			{
				DoShowDBTVersionMessage();
				return;
			}
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(sender);
				if (this.ValidateEntry(pool, sender))
				{
					this.CommonEmbossDirect(pool.App);
				}
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();

		}

		public void RibbonEmbossDirect(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessEmbossDirect(control);
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion EmbossDirect

		#region InsertAutoTextAsDBTCode

		/// <summary>
		/// control.Tag holds one or more AutoText names separated by '|', each optionally prefixed
		/// with {AutoText} or {BuildingBlock}. DoInsertAutoText tries them in order at the active
		/// selection.
		/// </summary>
		public void RibbonInsertAutoTextAsDBTCode(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(control);
				this.DoInsertAutoTextAsDBTCode(pool.App, pool.App.ActiveWindow.Document, pool.App.ActiveWindow.Selection, control.Tag);
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				this.DoShowMessageForException(ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion InsertAutoTextAsDBTCode

		#region InsertAsExactTranslation

		/// <summary>
		/// Takes the same path as RibbonInsertAutoTextAsDBTCode, through
		/// DoInsertAutoTextForExactTranslation.
		/// </summary>
		public void RibbonInsertAutoTextForExactTranslation(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(control);
				this.DoInsertAutoTextForExactTranslation(pool.App, pool.App.ActiveWindow.Document, pool.App.ActiveWindow.Selection, control.Tag);
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				this.DoShowMessageForException(ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion InsertAsExactTranslation

		#region OpenInDBT

		/// <summary>
		/// Same guard and validation sequence as ProcessEmbossDirect, ending in CommonOpenInDBT.
		/// </summary>
		private void ProcessOpenInDBT(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			if (!this.DBTMinimumVersion(DBT_Installation))
			{
				DoShowDBTVersionMessage();
				return;
			}
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(sender);
				if (this.ValidateEntry(pool, sender))
				{
					this.CommonOpenInDBT(pool.App);
				}
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		public void RibbonOpenInDBT(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessOpenInDBT(control);
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion OpenInDBT

		#region PrintBraille

		/// <summary>
		/// Same sequence again, ending in CommonPrintBraille.
		/// </summary>
		private void ProcessPrintBraille(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			if (!this.DBTMinimumVersion(DBT_Installation))
			{
				DoShowDBTVersionMessage();
				return;
			}
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(sender);
                if (this.ValidateEntry(pool, sender))
                {
                    this.CommonPrintBraille(pool.App);
                }
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		public void RibbonPrintBraille(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessPrintBraille(control);
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion PrintBraille

		#region RefPageNumber

		/// <summary>
		/// Chooses the paragraph style by template kind: a BANA Nemeth document gets
		/// "RefPageNemeth" and any other document gets "RefPageNumber". DoApplyParagraphStyle first
		/// offers the name to ExecuteBANAControl.
		/// </summary>
		public void RibbonRefPageNumber(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(control);
				this.DoApplyParagraphStyle(pool.App, pool.App.ActiveWindow, this.IsDocBANANemeth(pool.App.ActiveWindow) ? "RefPageNemeth" : "RefPageNumber");
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				this.DoShowMessageForException(ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		/// <summary>
		/// Character-style counterpart of RibbonRefPageNumber, choosing between
		/// "RefPageNemethEmbed" and "RefPageNumberEmbed".
		/// </summary>
		public void RibbonRefPageNumberEmbed(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(control);
				this.DoApplyCharacterStyle(pool.App, pool.App.ActiveWindow.Selection, this.IsDocBANANemeth(pool.App.ActiveWindow) ? "RefPageNemethEmbed" : "RefPageNumberEmbed");
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				this.DoShowMessageForException(ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion RefPageNumber

		#region Reset

		/// <summary>
		/// On Office 12 and later only character styles are cleared from the selection. Older hosts
		/// use ClearFormatting, which removes the selection's direct formatting more broadly.
		/// </summary>
		public void RibbonReset(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(control);
				if (base.HostMajorVersion >= 12)
				{
					pool.ContextWindow(control).Selection.ClearCharacterStyle();
				}
				else
				{
					pool.ContextWindow(control).Selection.ClearFormatting();
				}
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				this.DoShowMessageForException(ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion Reset

		#region StyleMapper

		/// <summary>
		/// Checks the package date, then shows the style map for the active window through
		/// CommonStyleMapper.
		/// </summary>
		private void ProcessStyleMapper()
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			if (!this.DBTMinimumVersion(DBT_Installation))
			{
				DoShowDBTVersionMessage();
				return;
			}
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(null, EntryGuard.MethodCategory.Callback);
				this.CommonStyleMapper(pool.App.ActiveWindow);
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		public void RibbonStyleMapper(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessStyleMapper();
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion StyleMapper

		#region WordStylesLister

		/// <summary>
		/// Validates the ribbon context window before WordStylesLister.Invoke runs on its document.
		/// </summary>
		public void RibbonWordStylesLister(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(control);
				if (this.ValidateEntry(pool.ContextWindow(control)))
				{
					SWIFT.Styles.WordStylesLister.Invoke(pool.App, pool.ContextWindow(control).Document);
				}
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion WordStylesLister

		/// <summary>
		/// Reached from the Setup command-bar buttons and performs the same check and dialog as
		/// ProcessOptions. When the dialog returns OK, the ribbon is invalidated so that every
		/// getVisible callback runs again with the current settings.
		/// </summary>
		private void ProcessSetup()
		{
            DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
            if (!this.DBTMinimumVersion(DBT_Installation))
            {
                DoShowDBTVersionMessage();
                return;
            }

            var optionsDlg = new OptionsDialog(false);
            if (optionsDlg.ShowDialog() == DialogResult.OK && RibbonUI != null)
            {
                RibbonUI.Invalidate();
            }
		}

		/// <summary>
		/// Shared by the Options ribbon button, the Options command-bar buttons and RibbonSetup.
		/// </summary>
		private void ProcessOptions()
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			if (!this.DBTMinimumVersion(DBT_Installation))
			{
				DoShowDBTVersionMessage();
				return;
			}

			var optionsDlg = new OptionsDialog(false);
			if (optionsDlg.ShowDialog() == DialogResult.OK && RibbonUI != null)
			{
				RibbonUI.Invalidate();
			}
		}

		public void RibbonOptions(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessOptions();
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

        /// <summary>
        /// A null or empty control Tag opens general help; any other Tag is passed to Help.ShowHelp
        /// as a context.
        /// </summary>
        public void RibbonHelp(IRibbonControl control)
        {
            DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();

            if (control.Tag == null || control.Tag == "")
            {
                this.CommonHelp();
            }
            else
            {
                this.ContextHelp(control.Tag);
            }

            DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
        }

		/// <summary>
		/// Subscribed to OnError in LoadRibbon. Only a COMException raised from a member named
		/// ForwardCallToInvokeMember is logged and marked Handled. Everything else, including
		/// errors with no inner exception, is left for Add-in Express to report.
		/// </summary>
		public void ErrorHandler(ADXErrorEventArgs args)
		{
			Exception inner = args.ADXError.InnerException;
			if (inner == null)
				return;
			System.Reflection.MethodBase s = inner.TargetSite;
			if ((inner.GetType() == typeof(System.Runtime.InteropServices.COMException)) && (s.Name == "ForwardCallToInvokeMember"))
			{
				DBTDebug.Logger.MyLogger.LogException(args.ADXError);
				DBTDebug.Logger.MyLogger.LogException(inner);
				args.Handled = true;
			}
		}

        /// <summary>
        /// Called from OnRibbonBeforeLoad with Office's ribbon id. It reloads the options,
        /// subscribes ErrorHandler to OnError on every call, and tries three XML files named after
        /// the ribbon id. When one loads, the pre-ribbon main menu and command bar are switched off
        /// and disposed, so only the ribbon remains. When none loads, the empty string is returned.
        /// </summary>
        private string LoadRibbon(string ribbonId)
        {
            this.Options.Load();

            this.OnError += new ADXError_EventHandler(ErrorHandler);

            String path1 = Localization.Dictionary.FilePrefix2 + ribbonId + ".xml";
            String path2 = Localization.Dictionary.FilePrefix3 + ribbonId + ".xml";

            String path3 = Configuration.Instance.DataFileLocation.FullName + ribbonId + ".xml";

			DBTDebug.Logger.MyLogger.WriteDebugInformational(string.Format("path1 = {0}", path1));
			DBTDebug.Logger.MyLogger.WriteDebugInformational(string.Format("path2 = {0}", path2));
			DBTDebug.Logger.MyLogger.WriteDebugInformational(string.Format("path3 = {0}", path3));

            string strRibbonXML;
            // The || chain stops at the first path that exists, so an earlier location overrides
            // the later ones.
            if (LoadRibbon(path1, out strRibbonXML) ||
                LoadRibbon(path2, out strRibbonXML) ||
                LoadRibbon(path3, out strRibbonXML))
            {
                this.adxMainMenuBraille.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaNone;
                this.adxMainMenuBraille.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaNone;
                this.adxMainMenuBraille.Dispose();
                this.adxCommandBarBraille.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaNone;
                this.adxCommandBarBraille.Dispose();
            }
            else
            {
                if (Options.DisplayDebugPopups)
                    MessageBox.Show(StringLocalizer.Format("No dictionary found in:\n{0}\n{1}", path1, path2));
            }

            return strRibbonXML;
        }

        /// <summary>
        /// Reads the whole file and replaces runtime placeholders through RibbonML. On host major
        /// version 15 it also applies RibbonML.AutoCapitalize. Returns false with xml set to ""
        /// when the file does not exist.
        /// </summary>
        private bool LoadRibbon(String path, out String xml)
        {
			bool fileExists = System.IO.File.Exists(path);
            xml = "";
			if (fileExists)
            {
                xml = System.IO.File.ReadAllText(path);
                xml = RibbonML.ReplaceRuntimePlaceholders(xml);
                if (ADXAddinModule.CurrentInstance.HostMajorVersion == 15 /* office 2013 */)
                {
                    xml = RibbonML.AutoCapitalize(xml);
                }

				return true;
            }
            else
            {
                DBTDebug.Logger.MyLogger.WriteDebugVerbose(xml);
                DBTDebug.Logger.MyLogger.WriteDebugInformational(String.Format("File {0} loaded", path));
                xml = "";
                return false;
            }
        }

		#region Common (Main Code Path for Ribbon commands

		/// <summary>
		/// Shows the acronym pane and activates it; the returned UI object is not used.
		/// </summary>
		private void CommonAcronymTables(Window win)
		{
            this.DoShowAcronymTables(win, true);
		}

		/// <summary>
		/// Takes the first word of the selection, trimmed of surrounding whitespace, so a selection
		/// starting with "NASA " adds "NASA". An empty result does nothing. Otherwise the pane is
		/// shown without being activated and the word is added to it; when no pane UI comes back,
		/// the word is dropped without a message.
		/// </summary>
		private void CommonAppendAcronym(Window win)
		{
			string newText = win.Selection.Words.Item(1).Text.Trim();
            if (newText != "")
            {
                var ui = DoShowAcronymTables(win, false);
                if (ui != null)
                {
                    ui.Add(newText);
                }
            }
		}

		/// <summary>
		/// Shows the message saved by AddinModule_AddinInitialize when loading failed.
		/// </summary>
		public void RibbonError(IRibbonControl control)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			CommonError(this.m_LoadError);

			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();

		}
		/// <summary>
		/// A null or empty message falls back to a generic text, so the user always sees a dialog.
		/// </summary>
		private void CommonError(string strError)
		{
			if (string.IsNullOrEmpty(strError))
			{
				MessageBox.Show("Unable to retrieve the error information.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
			{
				MessageBox.Show(strError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		/// <summary>
		/// The return value says whether to continue at all, and the ref flag says whether to use
		/// only the selection. At the call sites the return value goes into bUseSelection and the
		/// flag into bHaveSelection, which is the value handed to DoBuildDocument as its
		/// bUseSelection argument.
		/// </summary>
		private bool ChooseUseSelection(string message, ref bool bUseSelection)
		{
			// If the general option is set to always use the selection, then we will default
			// our answer to yes and we will not show the dialog
			bUseSelection = Options.AlwaysUseSelectionForDBT;
			
			// If the option is not set to use a selection by default, then we will show the
			// selection dialog
			if (!Options.AlwaysUseSelectionForDBT)
			{
				TextSelectionDialog textSelect = new TextSelectionDialog(message);
				// Any result other than Cancel or Yes, such as No, continues with the whole
				// document.
				DialogResult result = textSelect.ShowDialog(); 
				if(result == DialogResult.Cancel)
				{
					// User did not choose one or the other in the dialog.
					// Processing stops
					return (false);
				}
				if(result == DialogResult.Yes)
				{
					// User chose to send the selection only
					bUseSelection = true;
				}
			}
			// If we don't cancel the processing, we will take one of the two options indicated
			// The default is not to use a selection.
			return (true);
		}

		/// <summary>
		/// Rejects non-Word formats, requires a valid installation, asks about the selection when
		/// one exists, refuses an empty document, and then builds with EmbossDirectDocumentBuilder.
		/// Each rejection ends the command, with a message except after Cancel. Only DBTException
		/// is caught here; other exceptions reach ProcessEmbossDirect's handler.
		/// </summary>
		private void CommonEmbossDirect(_Application myApp)
		{
			// A single document can be embossed without user intervention with no conversion
			bool bUseSelection = true;

			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			// We can only deal with documents
			if(!this.IsValidWordDocument(myApp.ActiveDocument))
			{
				MessageBox.Show("SWIFT and DBT can only use .doc and .docx files.");
				return;
			}

			try
			{
				if (this.ValidateEntry(DBT_Installation))
				{
                    bool bHaveSelection = false;

					if (HasSelection(myApp.ActiveWindow))
					{
						bUseSelection = ChooseUseSelection(
							"You have selected content in this document." + Environment.NewLine +
							"What would you like to emboss?", ref bHaveSelection);
					}
					
					// The emptiness check looks at the whole document, so it applies even when
					// only a selection would be sent.
					if(bUseSelection && IsEmptyDocument(myApp.ActiveDocument))
					{
						MessageBox.Show(StringLocalizer.Format("You cannot emboss an empty document.", MessageBoxButtons.OK, MessageBoxIcon.Hand));
                        bUseSelection = false;
                    }

                    if (bUseSelection && ValidateEntryRequiringSavedDocument(myApp.ActiveWindow))
                    {
                        DoBuildDocument(myApp, myApp.ActiveDocument, new EmbossDirectDocumentBuilder(), bHaveSelection);
                    }
                }
			}
			catch (DBTException ex)
			{
				MessageBox.Show(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		private void CommonHelp()
		{
			Help.ShowHelp();
		}
		private void ContextHelp(string context)
		{
			Help.ShowHelp(context);
		}

		/// <summary>
		/// Follows CommonEmbossDirect, but an empty document only triggers a Yes/No question. After
		/// building, DBT is brought to the front when Options.OpenDBTInForeground is set. A
		/// DBTException is only logged; other exceptions are logged and shown.
		/// </summary>
		private void CommonOpenInDBT(_Application myApp)
		{
            // A single document can be embossed without user intervention with no conversion
            bool bUseSelection = true;
            DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();

			// We can only deal with documents
			if(!this.IsValidWordDocument(myApp.ActiveDocument))
			{
				MessageBox.Show("SWIFT and DBT can only use .doc and .docx files.");
				return;
			}

			try
			{
				// ValidateEntry will check to see that a valid DBT installation exists.
				if (this.ValidateEntry(DBT_Installation))
				{
                    bool bHaveSelection = false;
					if (HasSelection(myApp.ActiveWindow))
					{
						bUseSelection = ChooseUseSelection(
							"You have selected content in this document." + Environment.NewLine +
							"What would you like to appear in DBT?", ref bHaveSelection);
					}

					if(bUseSelection)
					{
						if(IsEmptyDocument(myApp.ActiveDocument))
						{
							if(MessageBox.Show("Do you really want to open an empty document in DBT?", MessageBoxButtons.YesNo,  MessageBoxIcon.Question) == DialogResult.No)
								bUseSelection = false;
						}
					}

					if (bUseSelection && ValidateEntryRequiringSavedDocument(myApp.ActiveWindow))
					{
                        DoBuildDocument(myApp, myApp.ActiveDocument, new OpenInDBTDocumentBuilder(), bHaveSelection);
						// BringDBTToForeground can wait for the DBT process to become idle before
						// switching windows.
						if (Options.OpenDBTInForeground)
							BringDBTToForeground();
					}

				}
			}
			catch (DBTException ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				MessageBox.Show(ex);
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		/// <summary>
		/// Same flow with PrintBrailleDocumentBuilder, and an empty document is refused outright.
		/// Any DBTException is reported through the version message rather than with its own text.
		/// </summary>
		private void CommonPrintBraille(_Application myApp)
		{
			// A single document can be embossed without user intervention with no conversion
			bool bUseSelection = true;

			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();

			// We can only deal with documents
			if (!this.IsValidWordDocument(myApp.ActiveDocument))
			{
				MessageBox.Show("SWIFT and DBT can only use .doc and .docx files.");
				return;
			}

			try
			{
				// ValidateEntry will check to see that a valid DBT installation exists.
				if (this.ValidateEntry(DBT_Installation))
				{
                    bool bHaveSelection = false;
                    if (HasSelection(myApp.ActiveWindow))
                    {
                        bUseSelection = ChooseUseSelection(
                            "You have selected content in this document." + Environment.NewLine +
                            "What would you like to print?", ref bHaveSelection);
                    }

					if (bUseSelection)
					{
						if (this.IsEmptyDocument(myApp.ActiveDocument))
						{
							MessageBox.Show("You cannot print an empty document in Braille.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							bUseSelection = false;
						}
					}

					if (bUseSelection && this.ValidateEntryRequiringSavedDocument(myApp.ActiveWindow))
					{
                        DoBuildDocument(myApp, myApp.ActiveDocument, new PrintBrailleDocumentBuilder(), bHaveSelection);
					}
				}
			}
			catch (DBTException ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugVerbose(ex.Message);
				DoShowDBTVersionMessage();
			}
		}

		/// <summary>
		/// Requires both a valid installation and a document window. The pane's style map is set to
		/// the one for the window's document before the Scanner starts; adxWordEvents_Quit stops
		/// the Scanner.
		/// </summary>
		private void CommonStyleMapper(Window win)
		{
            if (ValidateEntry(DBT_Installation, win))
            {
                var ui = DoShowStyleMap(win, true);

                if (ui != null)
                {
                    ui.StyleMap = SWIFT.Styles.StyleMap.GetForDocument(win.Document);
                    SWIFT.Styles.Scanner.Start();
                }
			}
		}
		#endregion Common (Main Code Path for Ribbon commands

		#region DoSomething() (Main Code Path for Ribbon commands operating with Office 2007)
		/// <summary>
		/// Chooses between the Office custom task pane and the Word 2003 style pane from
		/// UseCustomOfficeTaskPanes. Both paths return the pane's UICore or null.
		/// </summary>
		private SWIFT.Styles.UICore DoShowStyleMap(Window win, bool doActivate)
		{
			if (!this.UseCustomOfficeTaskPanes)
			{
				return this.DoShowStyleMapAdvancedWordTaskPane(win, doActivate);
			}
			return this.DoShowStyleMapCustomOfficeTaskPane(win, doActivate);
		}

		/// <summary>
		/// Makes the shared pane visible and returns the UI instance for this window; doActivate is
		/// not consulted on this path.
		/// </summary>
		private SWIFT.Styles.UICore DoShowStyleMapCustomOfficeTaskPane(Window win, bool doActivate)
		{
			if (win == null || !IsCustomTaskPaneOK(adxTaskPaneStyleMap))
			{
				return null;
			}
			else
			{
				this.adxTaskPaneStyleMap.Visible = true;
				return (SWIFT.Styles.UICore)win.CustomTaskPaneUI(adxTaskPaneStyleMap);
			}
		}
		/// <summary>
		/// Errors from ShowTaskPane are ignored, so the result depends only on whether
		/// CurrentTaskPaneInstance exists afterwards. The pane is activated only when doActivate is
		/// true.
		/// </summary>
		private SWIFT.Styles.UICore DoShowStyleMapAdvancedWordTaskPane(Window win, bool doActivate)
		{
			try
			{
				this.m_Word2003TaskPanes.StyleMapper.ShowTaskPane();
			}
			catch
			{
				// this error can be ignored
			}

			SWIFT.Styles.UICore ui = null;
			if (m_Word2003TaskPanes.StyleMapper.CurrentTaskPaneInstance != null)
			{
				if (doActivate)
				{
					m_Word2003TaskPanes.StyleMapper.CurrentTaskPaneInstance.Activate();
				}
				ui = (m_Word2003TaskPanes.StyleMapper.CurrentTaskPaneInstance as SWIFT.Styles.TaskPane).UICore;
			}
			return ui;
		}

		/// <summary>
		/// ExecuteBANAControl gets the first chance at the style name; when it returns true, no
		/// Word style is set. Otherwise the style is set on the selection's formatted text and
		/// again on its range.
		/// </summary>
		private void DoApplyCharacterStyle(_Application app, SWIFT.Word.Selection selection, string styleName)
		{
			if (app.ExecuteBANAControl(styleName))
				return;
			// When Word's AutoWordSelection option is on, the range is widened to whole words
			// before the second assignment.
			bool selectionChanged = app.Options.AutoWordSelection;
			object style = styleName;
			selection.FormattedText.set_Style(ref style);
			// the docx format converter sometimes fails to capture the style if the text is not expanded
			SWIFT.Word.Range range = selection.Range;
			if (selectionChanged) {
				range.Expand(2); // 2: wdWord
			}
			range.set_Style(ref style);
		}

		/// <summary>
		/// Same ExecuteBANAControl short-circuit as DoApplyCharacterStyle. Otherwise the style goes
		/// to the paragraphs of the window's selection. style must hold a string, or the cast
		/// throws.
		/// </summary>
		private void DoApplyParagraphStyle(_Application app, Window window, object style)
		{
			if (app.ExecuteBANAControl((string)style))
				return;
			window.Selection.ParagraphFormat.set_Style(ref style);
		}

        /// <summary>
        /// Looks for the template file named by tag in the user templates path first and then in
        /// the startup path; if neither has it, a message names both folders and nothing changes. A
        /// template already loaded in Word under that Name is attached by its FullName, and the
        /// search ends there. Otherwise the chosen folder is scanned for a file with that exact
        /// name, compared case-sensitively.
        /// </summary>
        private void DoAttachTemplate(_Application app, Window win, bool isNemeth, string tag)
        {
            string strMyDBTTemplatePath = app.Options.get_DefaultFilePath(WdDefaultFilePath.wdUserTemplatesPath).ToString();
            string strDBTTemplatePath = app.Options.get_DefaultFilePath(WdDefaultFilePath.wdStartupPath).ToString();
            string strTemplatePath;

            if (File.Exists(strMyDBTTemplatePath + "\\" + tag))
                strTemplatePath = strMyDBTTemplatePath;
            else if (File.Exists(strDBTTemplatePath + "\\" + tag))
                strTemplatePath = strDBTTemplatePath;
            else
            {
                MessageBox.Show("Unable to attach the BANA template, as the file " + tag + " does not exist in " + strDBTTemplatePath + " or " + strMyDBTTemplatePath, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

			// Now check the list of loaded templates
			foreach (SWIFT.Word.Template templi in app.Templates)
			{
				if (templi.Name == tag)
				{
					DoAttachTemplate(win.Document, isNemeth, templi.FullName);
					SetDraftView(win);
					return;
				}
			}

			if (Directory.Exists(strTemplatePath))
			{
				DirectoryInfo myDirInfo = new DirectoryInfo(strTemplatePath);
				foreach (FileInfo fileInfo in myDirInfo.GetFiles())
				{
					if (fileInfo.Name == tag)
					{
						DoAttachTemplate(win.Document, isNemeth, fileInfo.FullName);
						SetDraftView(win);
					}
				}
			}
		}

		/// <summary>
		/// Switches the active pane to Normal view with Draft off. It widens the style area to at
		/// least 72 points so that style names appear beside the paragraphs; a wider style area is
		/// left as it is.
		/// </summary>
		private void SetDraftView(Window win)
		{
			win.ActivePane.View.Type = WdViewType.wdNormalView;
			win.ActivePane.View.Draft = false;

			if (win.StyleAreaWidth < 72)
			{
                // set the Style Area width so you can see some text in it.
				win.StyleAreaWidth = 72;
			}
		}

		/// <summary>
		/// Attaches the template and updates the document's styles from it, detaches it, and
		/// deletes every style whose local name contains "Nemeth" when isNemeth is false. It then
		/// attaches and updates again and refreshes the ribbon. Any exception is rethrown as a
		/// DBTException with the original as inner exception.
		/// </summary>
		private void DoAttachTemplate(SWIFT.Word.Document doc, bool isNemeth, string selectedTemplate)
		{
			try
			{
				object template = selectedTemplate;
				doc.set_AttachedTemplate(ref template);
				doc.UpdateStyles();
				template = null;
                doc.set_AttachedTemplate(ref template);

                if (!isNemeth)
                {
                    foreach (SWIFT.Word.Style s in doc.Styles)
                    {
                        if (s.NameLocal.Contains("Nemeth"))
                            s.Delete();
                    }
                }

				template = selectedTemplate;
                doc.set_AttachedTemplate(ref template);
				doc.UpdateStyles();
            
                DoInvalidateRibbonUI(doc); 
            }
			catch (Exception ex)
			{
				throw new DBTException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Resolves a template file name against the user, common and installation template
		/// folders, in that order. The first existing file becomes the document's style-map
		/// template, with the matching location value. If no folder has the file, the style map is
		/// left unchanged.
		/// </summary>
		private void SetFenmenoTemplate(SWIFT.Word.Document doc, string template)
		{
			string template_path = DBT_Installation.UserTemplateDir + "\\" + template;
			if (File.Exists(template_path))
			{
				SWIFT.Styles.StyleMap.GetForDocument(doc).CurrentTemplate =
					new ObmetroTemplateFile(DBT_Installation, template_path, (int)ObmetroTemplateFile.eLocation.USER_TEMPLATES);
				return;
			}
			template_path = DBT_Installation.CommonTemplateDir + "\\" + template;
			if (File.Exists(template_path))
			{
				SWIFT.Styles.StyleMap.GetForDocument(doc).CurrentTemplate =
					new ObmetroTemplateFile(DBT_Installation, template_path, (int)ObmetroTemplateFile.eLocation.COMMON_TEMPLATES);
				return;
			}
			template_path = DBT_Installation.TemplateDir + "\\" + template;
			if (File.Exists(template_path))
			{
				SWIFT.Styles.StyleMap.GetForDocument(doc).CurrentTemplate =
					new ObmetroTemplateFile(DBT_Installation, template_path, (int)ObmetroTemplateFile.eLocation.MY_DBT_TEMPLATES);
				return;
			}
		}

		/// <summary>
		/// Hands the document to DBT. The builder prepares its files; then the frame of a new
		/// connection is given DBT_CreateMessenger and asked to create a DBT document from the
		/// builder's paths and template short name. A false return from PrepareForDBTInvocation
		/// stops without a message, and a DBTException is shown as the busy message.
		/// </summary>
		private void DoBuildDocument(SWIFT.Word._Application myApp, SWIFT.Word.Document document, DocumentBuilder builder, bool bUseSelection)
		{
			builder.UseSelection = bUseSelection;
            
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			try
			{
				if (builder.PrepareForDBTInvocation(myApp, document))
				{
					DBTDebug.Logger.MyLogger.WriteDebugVerbose("About to create ObmetroFrame");
					ObmetroFrame frame = DBT_Connection.ObmetroFrame;
					// write some debug info here.
					if (Options.DisplayDebugPopups)
						MessageBox.Show(StringLocalizer.Format("Sending message to hWnd {0:X8} in PID {1}", frame.hWnd.ToInt32(), frame.dbtProcess.Id));
                    
					DBTDebug.Logger.MyLogger.WriteDebugVerbose("About to create delegate");
					frame.CreateMessengerDelegate = DBT_CreateMessenger;
					
					DBTDebug.Logger.MyLogger.WriteDebugVerbose("About to create document in frame");
					if (!frame.CreateDocument(builder.DocPath, builder.TmpCopyPath, builder.StyleMap.CurrentTemplate.ShortName, builder.StyleMapTmpPath, builder))
					{
						MessageBox.Show(
								string.Format("Unable to create a DBT document.\nDocPath={0}\nTmpCopyPath={1}\nStyleMap.CurrentTemplate.ShortName={2}\nStyleMapTmpPath={3}",
									builder.DocPath, builder.TmpCopyPath, builder.StyleMap.CurrentTemplate.ShortName, builder.StyleMapTmpPath));
					}
					DBTDebug.Logger.MyLogger.WriteDebugVerbose("Document created in frame");
				}
			}
			catch (DBTException ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugVerbose(ex.Message);
				MessageBox.Show(StringLocalizer.Format("DBT is busy. Please try again in a moment.", MessageBoxButtons.OK, MessageBoxIcon.Hand));
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();

        }

        /// <summary>
        /// Tags with several '|'-separated entries hold template-specific variants marked
        /// {BANA2017} or {BANA2024}; the 2024 marker is chosen only for the 2024 template. For the
        /// tag "{BANA2017}Note|{BANA2024}Note2", a 2024 document gets "Note2" and any other
        /// document gets "Note". A tag with one entry, or with no entry carrying the chosen marker,
        /// is returned whole.
        /// </summary>
        string ChooseStyleNameVariant(Word.Document doc, string tag)
        {
            string[] styles = tag.Split('|');
            if (styles.Length > 1)
            {
                string id = "{BANA2017}";
                if (IsDocBANA2024(doc))
                    id = "{BANA2024}";
                foreach (string style in styles) {
                    if (style.StartsWith(id))
                        return style.Substring(id.Length);
                }
            }
            return tag;
        }

        /// <summary>
        /// Tries each '|'-separated variant until one is inserted. When none is, the user is told
        /// the AutoText is missing, and with debug popups on, the names of all AutoText entries are
        /// listed. Returns whether an insertion happened.
        /// </summary>
        private bool DoInsertAutoText(_Application app, Word.Document doc, SWIFT.Word.Selection selection, string tag)
        {
            // Multiple tags are delimited with '|' chars, some have type prefixes such as {AutoText}Emphasis
            
            foreach (var variant in tag.Split('|')) {
                if (DoInsertAutoTextVariant(app, doc, selection, variant))
                    return true;
            }

            MessageBox.Show(StringLocalizer.Format("Autotext {0} does not exist in this document. Be sure you have the latest DBT installed and that you have run it to get the latest BANA Braille template. Check that this template is selected in the SWIFT Settings dialog. And, if the problem persists, try reselecting the template using the Choose Template button in the Braille ribbon tab.", tag));
            if (Options.DisplayDebugPopups)
                MessageBox.Show(StringLocalizer.Format("All autotexts that are in this document: {0}", GetAllAutoTextNames(doc)));
            return false;
        }

        /// <summary>
        /// An {AutoText} prefix limits the search to classic AutoText entries and {BuildingBlock}
        /// to building blocks; for example "{AutoText}Emphasis" looks only for a classic entry
        /// named "Emphasis". An unprefixed name tries the classic entries first, then the building
        /// blocks.
        /// </summary>
        private bool DoInsertAutoTextVariant(_Application app, Word.Document doc, SWIFT.Word.Selection selection, string variant)
        {
            string type = "{AutoText}";
            if (variant.StartsWith(type))
                return DoInsertAutoTextClassic(app, doc, selection, variant.Substring(type.Length));

            type = "{BuildingBlock}";
            if (variant.StartsWith(type))
                return DoInsertAutoTextBuildingBlock(app, doc, selection, variant.Substring(type.Length));

            // when no prefix, try both types
            return DoInsertAutoTextClassic(app, doc, selection, variant) ||
                   DoInsertAutoTextBuildingBlock(app, doc, selection, variant);
        }

        /// <summary>
        /// Joins the entry names with three spaces after each, for the debug popup; an attached
        /// template without entries gives an empty string.
        /// </summary>
        String GetAllAutoTextNames(SWIFT.Word.Document doc)
        {
            string names = "";

            if (GetAutoTextEntries(doc) != null)
            {
                foreach (SWIFT.Word.AutoTextEntry entry in GetAutoTextEntries(doc))
                {
                    names = names + entry.Name + "   ";
                }
            }

            return names;
        }

        /// <summary>
        /// ExecuteBANAControl is tried before the template's entries, so a name it handles never
        /// reaches AutoText. Names are compared exactly, and the first match is inserted at the
        /// selection's range.
        /// </summary>
        bool DoInsertAutoTextClassic(_Application app, Word.Document doc, SWIFT.Word.Selection selection, string tag)
        {
            if (app.ExecuteBANAControl(tag)) {
                return true;
            }

            if (GetAutoTextEntries(doc) != null)
            {
                foreach (SWIFT.Word.AutoTextEntry entry in GetAutoTextEntries(doc))
                {
                    if (entry.Name == tag)
                    {
                        // The value 1 goes in as the second argument of Insert, which in Word's
                        // object model is the RichText flag, so the entry keeps its formatting.
                        object range = new object();
                        range = 1;
                        entry.Insert(selection.Range, ref range);
                        return true;
                    }
                }

            }

            return false;
        }

        /// <summary>
        /// Searches the attached template's BuildingBlockEntries in the same way; no
        /// ExecuteBANAControl step is taken here.
        /// </summary>
        bool DoInsertAutoTextBuildingBlock(_Application app, Word.Document doc, SWIFT.Word.Selection selection, string tag)
        {
            if (GetBuildingBlockEntries(doc) != null)
            {
                foreach (SWIFT.Word.BuildingBlock entry in GetBuildingBlockEntries(doc))
                {
                    if (entry.Name == tag)
                    {
                        object range = new object();
                        range = 1;
                        entry.Insert(selection.Range, ref range);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Failures are reported inside DoInsertAutoText; its bool result is dropped here.
        /// </summary>
        private void DoInsertAutoTextAsDBTCode(_Application app, SWIFT.Word.Document doc, SWIFT.Word.Selection selection, string tag)
        {
            DoInsertAutoText(app, doc, selection, tag);
        }

        private void DoInvalidateRibbonUI(SWIFT.Word.Document doc)
        {
            if (RibbonUI != null)
            {
                RibbonUI.Invalidate();
            }
        }

		private void DoInsertAutoTextForExactTranslation(_Application app, Word.Document doc, SWIFT.Word.Selection selection, string tag)
		{
			DoInsertAutoText(app, doc, selection, tag);
		}

		/// <summary>
		/// Word's InsertAfter extends the selection to include the inserted text.
		/// </summary>
		private void DoInsertText(Window window, string text)
		{
			window.Selection.InsertAfter(text);
		}

		/// <summary>
		/// A pane counts as usable only when it exists and Add-in Express reports it connected;
		/// UseCustomOfficeTaskPanes needs both panes to pass.
		/// </summary>
		public static bool IsCustomTaskPaneOK(ADXTaskPane pane)
		{
			return pane != null && pane.IsConnected;
		}

		/// <summary>
		/// Major version 12 is Office 2007, the first host with custom task panes.
		/// </summary>
		public static bool OfficeSupportsCustomTaskPanes
		{
			get
			{
				return AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostMajorVersion >= 12;
			}
		}

		/// <summary>
		/// Snapshot of Options.ForceAdvancedWordTaskPanes taken on the first read of
		/// UseCustomOfficeTaskPanes; later changes to that option are not seen during the session.
		/// </summary>
		private bool forceNoCTP;
		private bool forceNoCTPInitialized;

		/// <summary>
		/// False when forced off; otherwise true only on Office 12 or later with both task panes
		/// connected. The connection test runs on every read, so the answer can change while the
		/// add-in runs.
		/// </summary>
		public bool UseCustomOfficeTaskPanes
		{
			get
			{
				if (!forceNoCTPInitialized)
				{
					forceNoCTPInitialized = true;
				    forceNoCTP = Options.ForceAdvancedWordTaskPanes;
				}
				if (forceNoCTP)
				{
					return false;
				}
				return OfficeSupportsCustomTaskPanes && IsCustomTaskPaneOK(adxTaskPaneAcronymTables) && IsCustomTaskPaneOK(adxTaskPaneStyleMap);
			}
		}

		/// <summary>
		/// Word 2003 style panes are used only when custom panes are not, and only inside Word.
		/// </summary>
		public bool UseAdvancedWordTaskPanes { get { return !UseCustomOfficeTaskPanes && AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostName == "Microsoft Word"; } }

		/// <summary>
		/// Same choice as DoShowStyleMap, for the acronym pane.
		/// </summary>
		private SWIFT.Acronyms.UICore DoShowAcronymTables(Window win, bool doActivate)
		{
			if (!this.UseCustomOfficeTaskPanes)
			{
				return this.DoShowAcronymTablesAdvancedWordTaskPane(win, doActivate);
			}
			return this.DoShowAcronymTablesCustomOfficeTaskPane(win, doActivate);
		}

		public Word2003.TaskPanes Word2003TaskPanes { get { return this.m_Word2003TaskPanes; } }

		private SWIFT.Acronyms.UICore DoShowAcronymTablesCustomOfficeTaskPane(Window win, bool doActivate)
		{
			if (win == null || !IsCustomTaskPaneOK(adxTaskPaneAcronymTables))
			{
				return null;
			}
			this.adxTaskPaneAcronymTables.Visible = true;
			return (SWIFT.Acronyms.UICore)win.CustomTaskPaneUI(adxTaskPaneAcronymTables);
		}

		/// <summary>
		/// ShowTaskPane errors are ignored, as in the style-map version; activation and the
		/// returned UI both depend on CurrentTaskPaneInstance being non-null.
		/// </summary>
		private SWIFT.Acronyms.UICore DoShowAcronymTablesAdvancedWordTaskPane(Window win, bool doActivate)
		{
			try
			{
				this.m_Word2003TaskPanes.AcronymTables.ShowTaskPane();
			}
			catch
			{
				// this error can be ignored
			}
			if (doActivate && this.m_Word2003TaskPanes.AcronymTables.CurrentTaskPaneInstance != null)
			{
				this.m_Word2003TaskPanes.AcronymTables.CurrentTaskPaneInstance.Activate();
			}
			return this.m_Word2003TaskPanes.AcronymTables.CurrentTaskPaneInstance !=  null ? (this.m_Word2003TaskPanes.AcronymTables.CurrentTaskPaneInstance as SWIFT.Acronyms.TaskPane).UICore : null;
		}
        
        
		/// <summary>
		/// Shown whenever DBTMinimumVersion fails, and in CommonPrintBraille on any DBTException.
		/// MinVersionDBT is inserted into the text.
		/// </summary>
		public static void DoShowDBTVersionMessage()
		{
			MessageBox.Show(StringLocalizer.Format("SWIFT functions require an installation of the Fenmeno Braille Translator {0} or later, but no valid DBT installation was found. Please use the Check For Updates option in the DBT Help menu.", MinVersionDBT), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}


		public static void DoShowBusyMessage()
		{
			MessageBox.Show("DBT is busy. Please try again in a few moments.");
		}

		/// <summary>
		/// Picks a message by exception kind. A SendMessage result that ObmetroWindow reports as
		/// unexpected and that equals 996 shows the busy message. A COMException thrown from
		/// set_Style gets the missing-style advice, and anything else shows its own message.
		/// </summary>
		private void DoShowMessageForException(System.Exception e)
		{
			IntPtr result = IntPtr.Zero;
			if ((ObmetroWindow.ExceptionIsSendMessageResultUnexpected(e, out result))
 				&&  (result.Equals((IntPtr)996)))
			{
				DoShowBusyMessage();
			}
			else if (e.GetType().FullName == "System.Runtime.InteropServices.COMException" &&
				e.TargetSite.Name == "set_Style")
			{
				MessageBox.Show(StringLocalizer.Format("Style {0} does not exist in this document."+
													 "  Be sure you have the latest DBT installed and that you have "+
													 "run it to get the latest BANA Braille template. Check that this template "+
													 "is selected in the SWIFT Settings dialog. "+
													 "And, if the problem persists, try reselecting the template using "+
													 "the Choose Template button in the Braille ribbon tab.", 
													 SWIFT.Word.ParamPassed.Object));
			}
			else
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Tells the user to save the document locally, with strDocPath shown on its own line.
		/// </summary>
		public void DoShowBadPathMessage(string strDocPath)
		{
			MessageBox.Show("Your document is located at a path that SWIFT is unable to access: " + Environment.NewLine + 
							strDocPath + Environment.NewLine +
							"Please save this document to your local drive and try again.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

        /// <summary>
        /// Reads the entries from the attached template, not from the document itself.
        /// </summary>
        private SWIFT.Word.AutoTextEntries GetAutoTextEntries(Word.Document doc)
        {
            return doc.get_AttachedTemplate().AutoTextEntries;
        }

        
        private SWIFT.Word.BuildingBlockEntries GetBuildingBlockEntries(SWIFT.Word.Document doc)
        {
            return doc.get_AttachedTemplate().BuildingBlockEntries;
        }

        /// <summary>
        /// The Tag wins when present and goes through ChooseStyleNameVariant; otherwise the control
        /// Id is used as the style name.
        /// </summary>
        private string GetStyleName(SWIFT.Word.Document doc, IRibbonControl control)
        {
            if (control.Tag != null)
                return ChooseStyleNameVariant(doc, control.Tag);
            return control.Id;
        }

        /// <summary>
        /// The window overloads return false for a null window and otherwise test the document's
        /// attached template. The variant tests below also read the style map's
        /// CurrentTemplate.ShortName.
        /// </summary>
        public bool IsDocBANA(SWIFT.Word.Window window)
        {
            if (window == null)
                return false;
            return this.IsDocBANA(window.Document);
        }

        /// <summary>
        /// Requires both "BANA" and "Nemeth" in the ShortName; String.Contains is case-sensitive.
        /// </summary>
        public bool IsDocBANANemeth(SWIFT.Word.Window window)
        {
            if (window == null)
                return false;
            if (!this.IsDocBANA(window))
                return false;
            string s = SWIFT.Styles.StyleMap.GetForDocument(window.Document).CurrentTemplate.ShortName;
            return s.Contains("BANA") && s.Contains("Nemeth");
        }

        public bool IsDocBANALiterary(SWIFT.Word.Window window)
        {
            if (window == null)
                return false;
            if (!this.IsDocBANA(window))
                return false;
            string s = SWIFT.Styles.StyleMap.GetForDocument(window.Document).CurrentTemplate.ShortName;
            return s.Contains("BANA") && !s.Contains("Nemeth");
        }

		/// <summary>
		/// Only the "(UEB)" marker with its parentheses counts; "UEB" alone does not match.
		/// </summary>
		public bool IsDocBANA_UEB(SWIFT.Word.Window window)
		{
			if (window == null)
				return false;
			if (!this.IsDocBANA(window))
				return false;
            return (SWIFT.Styles.StyleMap.GetForDocument(window.Document).CurrentTemplate.ShortName.Contains("(UEB)"));
		}

		/// <summary>
		/// A ShortName with "(UEB)" and "Nemeth" is UEB with Nemeth and matches neither EBAE test;
		/// one with neither marker is EBAE literary.
		/// </summary>
		public bool IsDocBANA_UEB_with_Nemeth(SWIFT.Word.Window window)
		{
            if (window == null)
                return false;
            if (!this.IsDocBANA(window))
                return false;
            string s = SWIFT.Styles.StyleMap.GetForDocument(window.Document).CurrentTemplate.ShortName;            
			return (s.Contains("(UEB)") && s.Contains("Nemeth"));
		}

		public bool IsDocBANA_UEB_without_Nemeth(SWIFT.Word.Window window)
		{
            if (window == null)
                return false;
            if (!this.IsDocBANA(window))
                return false;
            string s = SWIFT.Styles.StyleMap.GetForDocument(window.Document).CurrentTemplate.ShortName;
			return (s.Contains("(UEB)") && !s.Contains("Nemeth"));
		}

        public bool IsDocBANA_EBAE_Nemeth(SWIFT.Word.Window window)
        {
            if (window == null)
                return false;
            if (!this.IsDocBANA(window))
                return false;
            string s = SWIFT.Styles.StyleMap.GetForDocument(window.Document).CurrentTemplate.ShortName;
            return (s.Contains("Nemeth") && !s.Contains("(UEB)"));
        }

        public bool IsDocBANA_EBAE_Literary(SWIFT.Word.Window window)
        {
            if (window == null)
                return false;
            if (!this.IsDocBANA(window))
                return false;
            string s = SWIFT.Styles.StyleMap.GetForDocument(window.Document).CurrentTemplate.ShortName;
            return (!s.Contains("Nemeth") && !s.Contains("(UEB)"));
        }

        public bool IsDocBANA_EBAE(SWIFT.Word.Window window)
        {
            if (window == null)
                return false;
            if (!this.IsDocBANA(window))
                return false;
            return (!SWIFT.Styles.StyleMap.GetForDocument(window.Document).CurrentTemplate.ShortName.Contains("(UEB)"));
        }

        /// <summary>
        /// A document counts as BANA only when its attached template's file name is exactly one of
        /// five names. The comparison is case-sensitive, so a name differing only in case does not
        /// count.
        /// </summary>
        public bool IsDocBANA(SWIFT.Word.Document doc)
        {
            String name = AttachedTemplateName(doc);
            return name == "BANA Braille 2026.dotx" || name == "BANA Braille 2024.dotx" || name == "BANA Braille 2017.dot" || name == "BANA Braille 2015.dot" || name == "BANA Braille 2014.dot";
        }

        /// <summary>
        /// Only the 2024 template counts; ChooseStyleNameVariant uses this to pick the {BANA2024}
        /// variants.
        /// </summary>
        public bool IsDocBANA2024(SWIFT.Word.Document doc)
        {
            return AttachedTemplateName(doc) == "BANA Braille 2024.dotx";
        }

        /// <summary>
        /// Returns "" for a null document or one without an attached template, and no BANA test
        /// matches "".
        /// </summary>
        public String AttachedTemplateName(SWIFT.Word.Document doc)
        {
            if (doc != null)
            {
                Word.Template template = doc.get_AttachedTemplate();
                if (template != null)
                    return template.Name;
            }
            return "";
        }

		/// <summary>
		/// On hosts before version 12 the window check is skipped and true is returned. Otherwise
		/// the sender is cast to IRibbonControl, which gives null for a command-bar button, and the
		/// guard's context window for it is validated.
		/// </summary>
		private bool ValidateEntry(EntryGuard pool, object sender)
		{
			return (this.HostMajorVersion < 12 ||  this.ValidateEntry(pool.ContextWindow(sender as IRibbonControl)));
		}

		/// <summary>
		/// A null window shows the Protected View hint and returns false.
		/// </summary>
		private bool ValidateEntry(Window window)
		{
			bool valid = (window != null);
			if (window == null)
			{
				MessageBox.Show(StringLocalizer.Format("This function requires a Word document window. If you are working with a document in Protected View, you must press the Enable Editing button to use this and most SWIFT features. Pressing Alt, then F, I, P, and E may also enable editing.", MessageBoxButtons.OK, MessageBoxIcon.Hand));

                return valid;
			}

			if (window.Document == null)
			{
				MessageBox.Show(StringLocalizer.Format("This function requires a Word document.", MessageBoxButtons.OK, MessageBoxIcon.Hand));
			}
			return valid;
		}

		private bool ValidateEntryRequiringSavedDocument(Window window)
		{
            return true;
		}

		/// <summary>
		/// A null installation, IsValid returning false or any exception while checking gives
		/// false; only a DBTException is logged.
		/// </summary>
		private bool ValidateEntry(ObmetroInstallation Installation)
		{
			bool bRet = false;
			try
			{
				if (Installation != null && Installation.IsValid)
					bRet = true;
				else
					bRet = false;
			}
			catch (DBTException ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
				bRet = false;
			}
			catch
			{
				bRet = false;
			}
			return bRet;
		}

		/// <summary>
		/// The installation is checked first; the window is checked, and its message shown, only
		/// when the installation is valid.
		/// </summary>
		private bool ValidateEntry(ObmetroInstallation Installation, Window window)
		{
			return (ValidateEntry(Installation) && ValidateEntry(window));
		}

		/// <summary>
		/// Connects an unconnected connection and then tests it. A failed test shows the text from
		/// TestConnection, or "null connection object" when there is no connection. A working
		/// connection whose frame reports IsBusy shows the busy message and counts as invalid.
		/// </summary>
		private bool ValidateEntry(FenmenoConnection Connection)
		{
			if (Connection != null && !Connection.IsConnected)
				Connection.Connect();
			string result = "null connection object";
			bool valid = (Connection != null && Connection.TestConnection(out result));
			if (!valid)
			{
				MessageBox.Show(result, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else if (Connection.ObmetroFrame.IsBusy)
			{
				DoShowBusyMessage();
				valid = false;
			}
			return valid;
		}
		#endregion DoSomething() (Main Code Path for Ribbon commands operating with Office 2007)
		#region TaskPane visibility check

        /// <summary>
        /// Set by CallbackOnRibbonLoaded.
        /// </summary>
        private IRibbonUI m_RibbonUI;

        
        /// <summary>
        /// Add-in Express raises this before a custom pane is shown. Display is cancelled when Word
        /// 2003 style panes are in use or when the entry guard currently forbids pane display.
        /// </summary>
        private void AddinModule_OnTaskPaneBeforeShow(object sender, ADXTaskPaneShowEventArgs e)
        {
            DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
            e.Cancel = (!this.UseCustomOfficeTaskPanes) || !EntryGuard.OnAction.AllowTaskPaneDisplay;
            DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
        }

        /// <summary>
        /// Scans every inline shape and reports true when any of them has an OLE format and a
        /// Creator equal to the constant; the scan continues past a match. A null document gives
        /// false.
        /// </summary>
        private bool HasMathTypeObject(SWIFT.Word.Document myDoc)
        {
            bool bRet = false;
            if (myDoc == null)
                return (bRet);

            foreach (SWIFT.Word.InlineShape inShape in myDoc.InlineShapes)
            {
                if (inShape.OleFormat != null && inShape.Creator == 0x4D535744)
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// A null or empty string, or a lone carriage return, counts as empty; Word returns a
        /// single "\r" paragraph mark as the text of a blank story.
        /// </summary>
        private bool IsEmptyWordString(string strTest)
        {
            if (string.IsNullOrEmpty(strTest) || strTest.Equals("\r"))
                return (true);
            return (false);
        }

        /// <summary>
        /// True only when every story range is blank and HasMathTypeObject finds nothing, so a
        /// document holding only a matching inline object is not empty. A null document is reported
        /// as not empty, so callers go on rather than refuse.
        /// </summary>
        private bool IsEmptyDocument(Word.Document myDoc)
        {
            bool bRet = true;

            if (myDoc == null)
            {
                bRet = false;
                return (bRet);
            }

            foreach (Word.Range rng in myDoc.StoryRanges)
            {
                if (!IsEmptyWordString(rng.Text))
                {
                    bRet = false;
                    break;
                }
            }

            if (bRet == true && HasMathTypeObject(myDoc))
                bRet = false;

            return (bRet);
        }
		#endregion TaskPane visibility check


		/// <summary>
		/// The template's file name is saved as a custom property so it can be restored on open. Add
		/// fails if the property already exists, and then the existing value is overwritten. Both
		/// failures are swallowed so saving is never blocked.
		/// </summary>
		private void WriteTargetTemplateAsCustomDocumentProperty(SWIFT.Word.Document doc)
		{
			if (doc.DocID != null)
			{
				SWIFT.Word.DocumentProperties docProps = doc.CustomDocumentProperties;
				SWIFT.Styles.StyleMap styleMap = SWIFT.Styles.StyleMap.GetForDocument(doc);
				if (styleMap != null)
				{
					// Only the file name of CurrentTemplate.FullPath is stored; SetFenmenoTemplate
					// resolves it against the template folders when the document is opened again.
					String s = Path.GetFileName(styleMap.CurrentTemplate.FullPath);
					bool added = false;
					try {
						docProps.Add(DBTTemplateName, false, Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString, s, null);
                        added = true;
					}
					catch { }
                    try {
                        if (!added) {
                            docProps.Item(DBTTemplateName).Value = s;
                        }
					}
					catch { }
				}
			}
		}
        /// <summary>
        /// Name of the custom document property used by both the save and the open handlers.
        /// </summary>
        private const String DBTTemplateName = "DBTTemplate";

		/// <summary>
		/// Called on open for documents without a style map. A missing property, a non-string value
		/// or any other error is ignored, and the style map's template stays as it was.
		/// </summary>
		private void ReadTargetTemplateFromCustomDocumentProperties(SWIFT.Word.Document doc)
		{
			SWIFT.Word.DocumentProperties docProps = doc.CustomDocumentProperties;
			try
			{
				String dotxName = (String)docProps.Item(DBTTemplateName).Value;
				SWIFT.Styles.StyleMap styleMap = SWIFT.Styles.StyleMap.GetForDocument(doc);
				SetFenmenoTemplate(doc, dotxName);
			}
			catch
			{
				return;
			}
		}
		#region Component Designer generated code
		/// <summary>
		/// Required by Designer
		/// </summary>
		private IContainer components = null; 

		/// <summary>
		/// Logging is started before InitializeComponent, so the logger is configured before any
		/// control is created.
		/// </summary>
		public AddinModule() 
		{
            AddinModule.StartLoggingAndExceptionHandling();
			// This call is required by the Component Designer.
			InitializeComponent();
		}

		// Required by Designer
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
			this.adxMainMenuBraille = new AddinExpress.MSO.ADXMainMenu(this.components);
			this.adxCommandBarPopupBraille = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxCommandBarPopupAttachTemplate = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxCommandBarButtonAttachTemplateBANALiterary = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonAttachTemplateBANANemeth = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonMenuBraille = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.imageListBrailleIcons = new System.Windows.Forms.ImageList(this.components);
			this.adxCommandBarButtonMenuEmbossDirect = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonMenuPrintBraille = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonMenuStyleMapper = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonMenuAppendAcronym = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonMenuAcronymTables = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonMenuWordStylesLister = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonMenuOptions = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonMenuSetup = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonMenuError = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButtonMenuHelp = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarBraille = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.adxCommandBarButtonToolbarFenmenoBraille = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonToolbarEmbossDirect = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonToolbarPrintBraille = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonToolbarStyleMapper = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonToolbarAppendAcronym = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonToolbarAcronymTables = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonToolbarWordStylesLister = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonToolbarOptions = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonToolbarSetup = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBarButtonToolbarError = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButtonToolbarHelp = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxWordEvents = new AddinExpress.MSO.ADXWordAppEvents(this.components);
			this.adxTaskPaneAcronymTables = new AddinExpress.MSO.ADXTaskPane(this.components);
            this.adxTaskPaneStyleMap = new AddinExpress.MSO.ADXTaskPane(this.components);
			// 
			// adxMainMenuBraille
			// 
			this.adxMainMenuBraille.CommandBarName = "Menu Bar";
			this.adxMainMenuBraille.CommandBarTag = "dfb59642-2483-4b11-b1bc-dd1f338ed119";
			this.adxMainMenuBraille.Controls.Add(this.adxCommandBarPopupBraille);
			this.adxMainMenuBraille.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
			this.adxMainMenuBraille.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
			this.adxMainMenuBraille.Temporary = true;
			this.adxMainMenuBraille.UpdateCounter = 1;
			// 
			// adxCommandBarPopupBraille
			// 
			this.adxCommandBarPopupBraille.Caption = "&Braille";
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarPopupAttachTemplate);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuBraille);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuEmbossDirect);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuPrintBraille);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuStyleMapper);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuAppendAcronym);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuAcronymTables);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuWordStylesLister);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuOptions);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuSetup);
			this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuError);
            this.adxCommandBarPopupBraille.Controls.Add(this.adxCommandBarButtonMenuHelp);
			this.adxCommandBarPopupBraille.ControlTag = "1e5e8f0a-45d8-4b32-9739-72795bc0848e";
			this.adxCommandBarPopupBraille.Temporary = true;
			this.adxCommandBarPopupBraille.UpdateCounter = 2;
			// 
			// adxCommandBarPopupAttachTemplate
			// 
			this.adxCommandBarPopupAttachTemplate.Caption = "Attach Template";
			this.adxCommandBarPopupAttachTemplate.Controls.Add(this.adxCommandBarButtonAttachTemplateBANALiterary);
			this.adxCommandBarPopupAttachTemplate.Controls.Add(this.adxCommandBarButtonAttachTemplateBANANemeth);
			this.adxCommandBarPopupAttachTemplate.ControlTag = "19be4bb2-3ec1-4000-b461-74b0b1f9d28f";
			this.adxCommandBarPopupAttachTemplate.Temporary = true;
			this.adxCommandBarPopupAttachTemplate.UpdateCounter = 3;
			// 
			// adxCommandBarButtonAttachTemplateBANALiterary
			// 
			this.adxCommandBarButtonAttachTemplateBANALiterary.Caption = "BANA Literary";
			this.adxCommandBarButtonAttachTemplateBANALiterary.ControlTag = "90318ca6-1828-46ca-a984-5a18e3aabe40";
			this.adxCommandBarButtonAttachTemplateBANALiterary.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonAttachTemplateBANALiterary.Temporary = true;
			this.adxCommandBarButtonAttachTemplateBANALiterary.UpdateCounter = 4;
			this.adxCommandBarButtonAttachTemplateBANALiterary.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickAttachBANALiterary);
			// 
			// adxCommandBarButtonAttachTemplateBANANemeth
			// 
			this.adxCommandBarButtonAttachTemplateBANANemeth.Caption = "BANA Nemeth";
			this.adxCommandBarButtonAttachTemplateBANANemeth.ControlTag = "d4ad6e6e-9e9b-4b50-9c82-4e9820f7c61d";
			this.adxCommandBarButtonAttachTemplateBANANemeth.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonAttachTemplateBANANemeth.Temporary = true;
			this.adxCommandBarButtonAttachTemplateBANANemeth.UpdateCounter = 5;
			this.adxCommandBarButtonAttachTemplateBANANemeth.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickAttachBANANemeth);
			// 
			// adxCommandBarButtonMenuBraille
			// 
			this.adxCommandBarButtonMenuBraille.BeginGroup = true;
			this.adxCommandBarButtonMenuBraille.Caption = "&Fenmeno Braille";
			this.adxCommandBarButtonMenuBraille.ControlTag = "addc7b4f-f739-4883-8eaa-3466aa50994f";
			this.adxCommandBarButtonMenuBraille.Image = 2;
			this.adxCommandBarButtonMenuBraille.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuBraille.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuBraille.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuBraille.Temporary = true;
			this.adxCommandBarButtonMenuBraille.UpdateCounter = 6;
			this.adxCommandBarButtonMenuBraille.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickOpenInDBT);
			// 
			// imageListBrailleIcons
			// 
			this.imageListBrailleIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBrailleIcons.ImageStream")));
			this.imageListBrailleIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListBrailleIcons.Images.SetKeyName(0, "Dots1.bmp");
			this.imageListBrailleIcons.Images.SetKeyName(1, "Dots15.bmp");
			this.imageListBrailleIcons.Images.SetKeyName(2, "Dots145.bmp");
			this.imageListBrailleIcons.Images.SetKeyName(3, "Dots234.bmp");
			this.imageListBrailleIcons.Images.SetKeyName(4, "Dots1234.bmp");
			this.imageListBrailleIcons.Images.SetKeyName(5, "Dots1235.bmp");
			this.imageListBrailleIcons.Images.SetKeyName(6, "Dots2345.bmp");
			this.imageListBrailleIcons.Images.SetKeyName(7, "Dots2456.bmp");
			this.imageListBrailleIcons.Images.SetKeyName(8, "Help.bmp");
            this.imageListBrailleIcons.Images.SetKeyName(9, "Symbol Help.bmp");
			// 
			// adxCommandBarButtonMenuEmbossDirect
			// 
			this.adxCommandBarButtonMenuEmbossDirect.Caption = "&Emboss Direct";
			this.adxCommandBarButtonMenuEmbossDirect.ControlTag = "a1b022f7-e2a8-4464-b6aa-69d2f58e3851";
            this.adxCommandBarButtonMenuEmbossDirect.HelpContextID = 1001;
            this.adxCommandBarButtonMenuEmbossDirect.HelpFile = "swift.chm";
			this.adxCommandBarButtonMenuEmbossDirect.Image = 1;
			this.adxCommandBarButtonMenuEmbossDirect.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuEmbossDirect.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuEmbossDirect.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuEmbossDirect.Temporary = true;
			this.adxCommandBarButtonMenuEmbossDirect.UpdateCounter = 7;
			this.adxCommandBarButtonMenuEmbossDirect.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickEmbossDirect);
			// 
			// adxCommandBarButtonMenuPrintBraille
			// 
			this.adxCommandBarButtonMenuPrintBraille.Caption = "&Print Braille";
			this.adxCommandBarButtonMenuPrintBraille.ControlTag = "5155b212-bb70-41a7-94e6-3f9a1b36f7aa";
			this.adxCommandBarButtonMenuPrintBraille.Image = 4;
			this.adxCommandBarButtonMenuPrintBraille.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuPrintBraille.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuPrintBraille.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuPrintBraille.Temporary = true;
			this.adxCommandBarButtonMenuPrintBraille.UpdateCounter = 8;
			this.adxCommandBarButtonMenuPrintBraille.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickPrintBraille);
			// 
			// adxCommandBarButtonMenuStyleMapper
			// 
			this.adxCommandBarButtonMenuStyleMapper.Caption = "&Style Mapper";
			this.adxCommandBarButtonMenuStyleMapper.ControlTag = "19582f7b-ae1e-4553-8df1-4193161c074f";
			this.adxCommandBarButtonMenuStyleMapper.Image = 3;
			this.adxCommandBarButtonMenuStyleMapper.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuStyleMapper.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuStyleMapper.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuStyleMapper.Temporary = true;
			this.adxCommandBarButtonMenuStyleMapper.UpdateCounter = 9;
			this.adxCommandBarButtonMenuStyleMapper.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickStyleMapper);
			// 
			// adxCommandBarButtonMenuAppendAcronym
			// 
			this.adxCommandBarButtonMenuAppendAcronym.Caption = "&Append Acronym";
			this.adxCommandBarButtonMenuAppendAcronym.ControlTag = "d74dfb15-e1b5-404e-b790-f26b2631adc6";
			this.adxCommandBarButtonMenuAppendAcronym.Image = 0;
			this.adxCommandBarButtonMenuAppendAcronym.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuAppendAcronym.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuAppendAcronym.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuAppendAcronym.Temporary = true;
			this.adxCommandBarButtonMenuAppendAcronym.UpdateCounter = 10;
			this.adxCommandBarButtonMenuAppendAcronym.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickAppendAcronym);
			// 
			// adxCommandBarButtonMenuAcronymTables
			// 
			this.adxCommandBarButtonMenuAcronymTables.Caption = "Acronym &Tables";
			this.adxCommandBarButtonMenuAcronymTables.ControlTag = "368b5b76-6772-4a3d-acac-da4275ba8e4a";
			this.adxCommandBarButtonMenuAcronymTables.Image = 6;
			this.adxCommandBarButtonMenuAcronymTables.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuAcronymTables.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuAcronymTables.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuAcronymTables.Temporary = true;
			this.adxCommandBarButtonMenuAcronymTables.UpdateCounter = 11;
			this.adxCommandBarButtonMenuAcronymTables.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickAcronymTables);
			// 
			// adxCommandBarButtonMenuWordStylesLister
			// 
			this.adxCommandBarButtonMenuWordStylesLister.Caption = "&Word Styles Lister";
			this.adxCommandBarButtonMenuWordStylesLister.ControlTag = "b16230f1-1b49-4d56-8364-8f0ae37d6988";
			this.adxCommandBarButtonMenuWordStylesLister.Image = 7;
			this.adxCommandBarButtonMenuWordStylesLister.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuWordStylesLister.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuWordStylesLister.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuWordStylesLister.Temporary = true;
			this.adxCommandBarButtonMenuWordStylesLister.UpdateCounter = 12;
			this.adxCommandBarButtonMenuWordStylesLister.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickWordStyleLister);
			// 
			// adxCommandBarButtonMenuOptions
			// 
			this.adxCommandBarButtonMenuOptions.Caption = "&Options";
			this.adxCommandBarButtonMenuOptions.ControlTag = "20E5A467-0B05-4745-ACCD-1BDB70B80B33";
			this.adxCommandBarButtonMenuOptions.Image = 7;
			this.adxCommandBarButtonMenuOptions.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuOptions.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuOptions.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuOptions.Temporary = true;
			this.adxCommandBarButtonMenuOptions.UpdateCounter = 13;
			this.adxCommandBarButtonMenuOptions.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickOptions);
			// 
			// adxCommandBarButtonMenuSetup
			// 
			this.adxCommandBarButtonMenuSetup.Caption = "&Setup";
			this.adxCommandBarButtonMenuSetup.ControlTag = "D511B4CC-00AA-41c1-A44E-16E8616236BC";
			this.adxCommandBarButtonMenuSetup.Image = 7;
			this.adxCommandBarButtonMenuSetup.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuSetup.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuSetup.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuSetup.Temporary = true;
			this.adxCommandBarButtonMenuSetup.UpdateCounter = 14;
			this.adxCommandBarButtonMenuSetup.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.Setup_Click);
			// 
			// adxCommandBarButtonMenuError
			// 
			this.adxCommandBarButtonMenuError.Caption = "&Error";
			this.adxCommandBarButtonMenuError.ControlTag = "A6524245-DDFB-4c69-9369-31BD47B8250C";
			this.adxCommandBarButtonMenuError.Image = 7;
			this.adxCommandBarButtonMenuError.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonMenuError.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonMenuError.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonMenuError.Temporary = true;
			this.adxCommandBarButtonMenuError.UpdateCounter = 15;
			this.adxCommandBarButtonMenuError.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.Error_Click);
            // 
            // adxCommandBarButtonMenuHelp
            // 
            this.adxCommandBarButtonMenuHelp.Caption = "&Help";
            this.adxCommandBarButtonMenuHelp.ControlTag = "720bb6f5-1b8d-42a4-a31b-17cc7bfdd48c";
            this.adxCommandBarButtonMenuHelp.Image = 9;
            this.adxCommandBarButtonMenuHelp.ImageList = this.imageListBrailleIcons;
            this.adxCommandBarButtonMenuHelp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButtonMenuHelp.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxCommandBarButtonMenuHelp.Temporary = true;
            this.adxCommandBarButtonMenuHelp.UpdateCounter = 16;
            this.adxCommandBarButtonMenuHelp.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickHelp);
			// 
			// adxCommandBarBraille
			// 
			this.adxCommandBarBraille.CommandBarName = "Braille";
			this.adxCommandBarBraille.CommandBarTag = "996849a7-8ea3-46da-9e45-8b1f6346acfc";
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarFenmenoBraille);
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarEmbossDirect);
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarPrintBraille);
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarStyleMapper);
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarAppendAcronym);
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarAcronymTables);
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarWordStylesLister);
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarOptions);
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarSetup);
			this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarError);
            this.adxCommandBarBraille.Controls.Add(this.adxCommandBarButtonToolbarHelp);
			this.adxCommandBarBraille.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
			this.adxCommandBarBraille.Temporary = true;
			this.adxCommandBarBraille.UpdateCounter = 17;
			// 
			// adxCommandBarButtonToolbarFenmenoBraille
			// 
			this.adxCommandBarButtonToolbarFenmenoBraille.Caption = "D";
			this.adxCommandBarButtonToolbarFenmenoBraille.ControlTag = "6c505837-fbfb-4684-ad08-20c236c23cce";
			this.adxCommandBarButtonToolbarFenmenoBraille.DescriptionText = "Fenmeno Braille";
			this.adxCommandBarButtonToolbarFenmenoBraille.Image = 2;
			this.adxCommandBarButtonToolbarFenmenoBraille.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarFenmenoBraille.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarFenmenoBraille.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarFenmenoBraille.Temporary = true;
			this.adxCommandBarButtonToolbarFenmenoBraille.TooltipText = "Sends current document to Fenmeno Braille Translator";
			this.adxCommandBarButtonToolbarFenmenoBraille.UpdateCounter = 18;
			this.adxCommandBarButtonToolbarFenmenoBraille.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickOpenInDBT);
			// 
			// adxCommandBarButtonToolbarEmbossDirect
			// 
			this.adxCommandBarButtonToolbarEmbossDirect.Caption = "E";
			this.adxCommandBarButtonToolbarEmbossDirect.ControlTag = "c05f17d0-4c61-40f4-902b-e361d0ee9065";
			this.adxCommandBarButtonToolbarEmbossDirect.DescriptionText = "Emboss Direct";
			this.adxCommandBarButtonToolbarEmbossDirect.Image = 1;
			this.adxCommandBarButtonToolbarEmbossDirect.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarEmbossDirect.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarEmbossDirect.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarEmbossDirect.Temporary = true;
			this.adxCommandBarButtonToolbarEmbossDirect.TooltipText = "Sends current document to embosser, via Fenmeno Braille Translator, with no user" +
				" intervention";
			this.adxCommandBarButtonToolbarEmbossDirect.UpdateCounter = 19;
			this.adxCommandBarButtonToolbarEmbossDirect.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickEmbossDirect);
			// 
			// adxCommandBarButtonToolbarPrintBraille
			// 
			this.adxCommandBarButtonToolbarPrintBraille.Caption = "P";
			this.adxCommandBarButtonToolbarPrintBraille.ControlTag = "98c6772a-1b04-4df0-96d2-86910497fe99";
			this.adxCommandBarButtonToolbarPrintBraille.DescriptionText = "Print Braille";
			this.adxCommandBarButtonToolbarPrintBraille.Image = 4;
			this.adxCommandBarButtonToolbarPrintBraille.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarPrintBraille.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarPrintBraille.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarPrintBraille.Temporary = true;
			this.adxCommandBarButtonToolbarPrintBraille.TooltipText = "Sends current document to printer, via Fenmeno Braille Translator, with no user i" +
				"ntervention";
			this.adxCommandBarButtonToolbarPrintBraille.UpdateCounter = 20;
			this.adxCommandBarButtonToolbarPrintBraille.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickPrintBraille);
			// 
			// adxCommandBarButtonToolbarStyleMapper
			// 
			this.adxCommandBarButtonToolbarStyleMapper.Caption = "S";
			this.adxCommandBarButtonToolbarStyleMapper.ControlTag = "ec577ba4-0823-4c47-9e18-f3955eadda15";
			this.adxCommandBarButtonToolbarStyleMapper.DescriptionText = "Style Mapper";
			this.adxCommandBarButtonToolbarStyleMapper.Image = 3;
			this.adxCommandBarButtonToolbarStyleMapper.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarStyleMapper.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarStyleMapper.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarStyleMapper.Temporary = true;
			this.adxCommandBarButtonToolbarStyleMapper.TooltipText = "Maps Word Styles to built-in DBT styles and saves changes for future use";
			this.adxCommandBarButtonToolbarStyleMapper.UpdateCounter = 21;
			this.adxCommandBarButtonToolbarStyleMapper.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickStyleMapper);
			// 
			// adxCommandBarButtonToolbarAppendAcronym
			// 
			this.adxCommandBarButtonToolbarAppendAcronym.Caption = "A";
			this.adxCommandBarButtonToolbarAppendAcronym.ControlTag = "03d3acd2-a0a6-496e-bb80-02c7eadde4b8";
			this.adxCommandBarButtonToolbarAppendAcronym.DescriptionText = "Add Acronym";
			this.adxCommandBarButtonToolbarAppendAcronym.Image = 0;
			this.adxCommandBarButtonToolbarAppendAcronym.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarAppendAcronym.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarAppendAcronym.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarAppendAcronym.Temporary = true;
			this.adxCommandBarButtonToolbarAppendAcronym.TooltipText = "Appends the current word to current Acronym Table";
			this.adxCommandBarButtonToolbarAppendAcronym.UpdateCounter = 22;
			this.adxCommandBarButtonToolbarAppendAcronym.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickAppendAcronym);
			// 
			// adxCommandBarButtonToolbarAcronymTables
			// 
			this.adxCommandBarButtonToolbarAcronymTables.Caption = "T";
			this.adxCommandBarButtonToolbarAcronymTables.ControlTag = "55370a16-cb8e-4623-beba-1d727acbad65";
			this.adxCommandBarButtonToolbarAcronymTables.DescriptionText = "Acronym Tables";
			this.adxCommandBarButtonToolbarAcronymTables.Image = 6;
			this.adxCommandBarButtonToolbarAcronymTables.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarAcronymTables.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarAcronymTables.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarAcronymTables.Temporary = true;
			this.adxCommandBarButtonToolbarAcronymTables.TooltipText = "Displays a list of all Acronym Tables";
			this.adxCommandBarButtonToolbarAcronymTables.UpdateCounter = 23;
			this.adxCommandBarButtonToolbarAcronymTables.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickAcronymTables);
			// 
			// adxCommandBarButtonToolbarWordStylesLister
			// 
			this.adxCommandBarButtonToolbarWordStylesLister.Caption = "W";
			this.adxCommandBarButtonToolbarWordStylesLister.ControlTag = "5fff13c0-9c33-494a-9352-3776a24bf36d";
			this.adxCommandBarButtonToolbarWordStylesLister.DescriptionText = "Word Style Lister";
			this.adxCommandBarButtonToolbarWordStylesLister.Image = 7;
			this.adxCommandBarButtonToolbarWordStylesLister.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarWordStylesLister.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarWordStylesLister.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarWordStylesLister.Temporary = true;
			this.adxCommandBarButtonToolbarWordStylesLister.TooltipText = "Creates a new document showing all available Word styles and their properties";
			this.adxCommandBarButtonToolbarWordStylesLister.UpdateCounter = 24;
			this.adxCommandBarButtonToolbarWordStylesLister.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickWordStyleLister);
			// 
			// adxCommandBarButtonToolbarOptions
			// 
			this.adxCommandBarButtonToolbarOptions.Caption = "Options";
			this.adxCommandBarButtonToolbarOptions.ControlTag = "D0FF97BE-2B2F-4b3e-B082-D3A02BABE00E";
			this.adxCommandBarButtonToolbarOptions.DescriptionText = "Displays the Swift Options dialog box";
			this.adxCommandBarButtonToolbarOptions.Image = 7;
			this.adxCommandBarButtonToolbarOptions.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarOptions.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarOptions.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarOptions.Temporary = true;
			this.adxCommandBarButtonToolbarOptions.TooltipText = "Allows you to configure how Swift operates";
			this.adxCommandBarButtonToolbarOptions.UpdateCounter = 25;
			this.adxCommandBarButtonToolbarOptions.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickOptions);
			// 
			// adxCommandBarButtonToolbarSetup
			// 
			this.adxCommandBarButtonToolbarSetup.Caption = "Setup";
			this.adxCommandBarButtonToolbarSetup.ControlTag = "1CBD11C2-5769-4c71-A711-BD8595437DD5";
			this.adxCommandBarButtonToolbarSetup.DescriptionText = "Displays the Swift Options dialog box for your initial setup";
			this.adxCommandBarButtonToolbarSetup.Image = 7;
			this.adxCommandBarButtonToolbarSetup.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarSetup.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarSetup.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarSetup.Temporary = true;
			this.adxCommandBarButtonToolbarSetup.TooltipText = "Allows you to configure how Swift operates";
			this.adxCommandBarButtonToolbarSetup.UpdateCounter = 26;
			this.adxCommandBarButtonToolbarSetup.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.Setup_Click);
			// 
			// adxCommandBarButtonToolbarError
			// 
			this.adxCommandBarButtonToolbarError.Caption = "Error";
			this.adxCommandBarButtonToolbarError.ControlTag = "E26698E2-8D88-4505-9E01-1D0A623A3F59";
			this.adxCommandBarButtonToolbarError.DescriptionText = "Displays the Swift Options dialog box for your initial Error";
			this.adxCommandBarButtonToolbarError.Image = 7;
			this.adxCommandBarButtonToolbarError.ImageList = this.imageListBrailleIcons;
			this.adxCommandBarButtonToolbarError.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxCommandBarButtonToolbarError.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
			this.adxCommandBarButtonToolbarError.Temporary = true;
			this.adxCommandBarButtonToolbarError.TooltipText = "Allows you to configure how Swift operates";
			this.adxCommandBarButtonToolbarError.UpdateCounter = 27;
			this.adxCommandBarButtonToolbarError.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.Error_Click);
            // 
            // adxCommandBarButtonToolbarHelp
            // 
            this.adxCommandBarButtonToolbarHelp.Caption = "Help";
            this.adxCommandBarButtonToolbarHelp.ControlTag = "2c082983-5f3a-4f9a-a142-a276dcace0eb";
            this.adxCommandBarButtonToolbarHelp.DescriptionText = "Help";
            this.adxCommandBarButtonToolbarHelp.Image = 9;
            this.adxCommandBarButtonToolbarHelp.ImageList = this.imageListBrailleIcons;
            this.adxCommandBarButtonToolbarHelp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButtonToolbarHelp.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
            this.adxCommandBarButtonToolbarHelp.Temporary = true;
            this.adxCommandBarButtonToolbarHelp.UpdateCounter = 28;
            this.adxCommandBarButtonToolbarHelp.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.ClickHelp);
			// 
			// adxWordEvents
			// 
			this.adxWordEvents.DocumentBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordEvents_DocumentBeforeSave);
			this.adxWordEvents.Quit += new System.EventHandler(this.adxWordEvents_Quit);
			this.adxWordEvents.DocumentOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordEvents_DocumentOpen);
			this.adxWordEvents.DocumentChange += new System.EventHandler(this.adxWordEvents_DocumentChange);
			// 
			// adxTaskPaneAcronymTables
			// 
			this.adxTaskPaneAcronymTables.ControlProgID = "SWIFT.Acronyms.UICore";
			this.adxTaskPaneAcronymTables.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
			this.adxTaskPaneAcronymTables.Title = "Acronym Tables";
			this.adxTaskPaneAcronymTables.Visible = false;
			this.adxTaskPaneAcronymTables.Width = 430;
			// 
			// adxTaskPaneStyleMap
			// 
			this.adxTaskPaneStyleMap.ControlProgID = "SWIFT.Styles.UICore";
			this.adxTaskPaneStyleMap.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
			this.adxTaskPaneStyleMap.Title = "Style Map";
			this.adxTaskPaneStyleMap.Visible = false;
			this.adxTaskPaneStyleMap.Width = 430;
			// 
			// AddinModule
			// 
			this.AddinName = "SWIFT";
			this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
			this.TaskPanes.Add(this.adxTaskPaneAcronymTables);
			this.TaskPanes.Add(this.adxTaskPaneStyleMap);
			this.OnTaskPaneBeforeShow += new AddinExpress.MSO.ADXTaskPaneBeforeShow_EventHandler(this.AddinModule_OnTaskPaneBeforeShow);
			this.OnRibbonBeforeLoad += new AddinExpress.MSO.ADXRibbonBeforeLoad_EventHandler(this.AddinModule_OnRibbonBeforeLoad);
			this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);

		}

		/// <summary>
		/// Command-bar counterpart of RibbonError.
		/// </summary>
		private void Error_Click(object sender)
		{
			CommonError(this.m_LoadError);
		}

		/// <summary>
		/// The Setup command-bar buttons route here.
		/// </summary>
		private void Setup_Click(object sender)
		{
			this.ProcessSetup();
		}

		private AddinExpress.MSO.ADXMainMenu adxMainMenuBraille;
		private AddinExpress.MSO.ADXCommandBarPopup adxCommandBarPopupBraille;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuBraille;
		private System.Windows.Forms.ImageList imageListBrailleIcons;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuEmbossDirect;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuPrintBraille;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuStyleMapper;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuAppendAcronym;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuAcronymTables;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuWordStylesLister;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuOptions;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuSetup;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuError;
		private AddinExpress.MSO.ADXCommandBar adxCommandBarBraille;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarFenmenoBraille;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarEmbossDirect;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarPrintBraille;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarStyleMapper;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarAppendAcronym;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarAcronymTables;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarWordStylesLister;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarOptions;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarSetup;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarError;
		private AddinExpress.MSO.ADXWordAppEvents adxWordEvents;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonMenuHelp;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonToolbarHelp;
		private ADXTaskPane adxTaskPaneAcronymTables;
		private ADXTaskPane adxTaskPaneStyleMap;
		/// <summary>
		/// Created in AddinModule_AddinInitialize only when UseAdvancedWordTaskPanes is true;
		/// otherwise it stays null.
		/// </summary>
		private SWIFT.Word2003.TaskPanes m_Word2003TaskPanes;
		private AddinExpress.MSO.ADXCommandBarPopup adxCommandBarPopupAttachTemplate;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonAttachTemplateBANALiterary;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButtonAttachTemplateBANANemeth;
		/// <summary>
		/// Set when AddinModule_AddinInitialize catches an exception. It hides most ribbon controls
		/// and shows the Error control.
		/// </summary>
		private bool m_ErrorsAtLoad;
		/// <summary>
		/// Message of that exception, displayed by CommonError.
		/// </summary>
		private string m_LoadError;
		#endregion

		/// <summary>
		/// Creates the container on demand, so Add-in Express always gets a non-null container,
		/// even before InitializeComponent has run.
		/// </summary>
		public override IContainer GetContainer()
		{
			if (this.components == null)
				this.components = new System.ComponentModel.Container();
			return this.components;        
		}

		#region Add-in Express automatic code

		// Required by Add-in Express - do not modify
		// the methods within this region

		[System.Runtime.InteropServices.ComRegisterFunctionAttribute()]
		public static void AddinRegister(System.Type t)
		{
			// Called during COM registration through ComRegisterFunctionAttribute; Add-in Express
			// performs the add-in registration for the type.
			AddinExpress.MSO.ADXAddinModule.ADXRegister(t);
		}

		[System.Runtime.InteropServices.ComUnregisterFunctionAttribute()]
		public static void AddinUnregister(System.Type t)
		{
			// Unregistration counterpart, called through ComUnregisterFunctionAttribute.
			AddinExpress.MSO.ADXAddinModule.ADXUnregister(t);
		}

		public override void UninstallControls()
		{
			base.UninstallControls();
		}

		#endregion

		#region User Code

		#region context menu handlers


		#region AttachTemplate


		/// <summary>
		/// Attaches a fixed template file name with the Nemeth styles removed and then sets the
		/// draft view. Errors go straight to the Add-in Express error dialog without being logged.
		/// </summary>
		private void ClickAttachBANALiterary(object sender)
		{
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(sender, EntryGuard.MethodCategory.Callback);
                DoAttachTemplate(pool.App.ActiveWindow.Document, false, "BANA Braille 2017.dot");
				this.SetDraftView(pool.App.ActiveWindow);
			}
			catch (System.Exception ex)
			{
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
		}

		/// <summary>
		/// Same as ClickAttachBANALiterary, except that the Nemeth styles are kept.
		/// </summary>
		private void ClickAttachBANANemeth(object sender)
		{
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(sender, EntryGuard.MethodCategory.Callback);
                DoAttachTemplate(pool.App.ActiveWindow.Document, true, "BANA Braille 2017.dot");
				this.SetDraftView(pool.App.ActiveWindow);
			}
			catch (System.Exception ex)
			{
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
		}
		#endregion AttachTemplate

		#region Acronym Tables
		/// <summary>
		/// Command-bar buttons share ProcessAcronymTables with the ribbon button.
		/// </summary>
		private void ClickAcronymTables(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessAcronymTables();
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion Acronym Tables

		#region Append Acronym
		private void ClickAppendAcronym(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessAppendAcronym();
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion Append Acronym

		#region Open in DBT
		/// <summary>
		/// The command-bar button is passed on as sender; ValidateEntry(pool, sender) skips the
		/// window check on pre-ribbon hosts.
		/// </summary>
		private void ClickOpenInDBT(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessOpenInDBT(sender);
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		#endregion Open in DBT

		#region EmbossDirect
		private void ClickEmbossDirect(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessEmbossDirect(sender);
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion EmbossDirect

		#region PrintBraille
		private void ClickPrintBraille(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessPrintBraille(sender);
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion PrintBraille

		#region StyleMapper
		private void ClickStyleMapper(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			this.ProcessStyleMapper();
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion StyleMapper

		#region Word Style Lister
		/// <summary>
		/// Command-bar version of RibbonWordStylesLister. It validates the active window instead of
		/// a ribbon context window and shows exceptions without logging them.
		/// </summary>
		private void ClickWordStyleLister(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			EntryGuard pool = null;
			try
			{
				pool = EntryGuard.OnAction.Enter(sender);
				if (this.ValidateEntry(pool.App.ActiveWindow))
				{
					SWIFT.Styles.WordStylesLister.Invoke(pool.App, pool.App.ActiveWindow.Document);
				}
			}
			catch (System.Exception ex)
			{
				AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (pool != null)
				{
					pool.Leave();
				}
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		#endregion Word Style Lister

		#region Options
		private void ClickOptions(object sender)
		{
			ProcessOptions();
		}
		#endregion Options
		#region Help
		private void ClickHelp(object sender)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
            this.CommonHelp();
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}
		#endregion Help

		#endregion context menu handlers

		#region app event handlers

		/// <summary>
		/// The log level is taken from the options before the first trace call, so the trace entry
		/// below already uses it. The XML returned by LoadRibbon is handed to Office through e.Xml.
		/// </summary>
		private void AddinModule_OnRibbonBeforeLoad(object sender, ADXRibbonBeforeLoadEventArgs e)
		{
			DBTDebug.Logger.MyLogger.LogLevel = Options.InternalLogging;
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			e.Xml = LoadRibbon(e.RibbonId);
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		/// <summary>
		/// On Word exit the style scanner is stopped and all acronym tables are saved.
		/// </summary>
		private void adxWordEvents_Quit(object sender, System.EventArgs e)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			SWIFT.Styles.Scanner.Stop();
			SWIFT.Acronyms.AcronymTableCollection.SaveAll();
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		/// <summary>
		/// Loads the options, calling Save when loading fails, and passes CmdLineExtras to
		/// ObmetroFrame. It creates the Word 2003 pane wrapper when those panes are in use. It then
		/// refreshes the ribbon on Office 12 and later, or sets command-bar visibility by user type
		/// on older hosts. Any exception marks the load as failed, so the ribbon callbacks hide
		/// most commands and show Error instead.
		/// </summary>
		private void AddinModule_AddinInitialize(object sender, System.EventArgs e)
		{
			if (!this.Options.Load())
			{
				SWIFT.Options.Save();
			}
			VeldeZo.SYRERIO.ObmetroFrame.CmdLineExtras = Options.CmdLineExtras;
			
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			try
			{
				if (UseAdvancedWordTaskPanes)
				{
					// instantiate the wrapper that manages the cross-thread instantiation of Word 2003 TaskPanes
					this.m_Word2003TaskPanes = new Word2003.TaskPanes(this);
				}

				if (base.HostMajorVersion >= 12)
				{
					try
					{
						// RibbonUI can still be null when Office has not yet called the onLoad
						// callback; the NullReferenceException is logged and startup continues.
						this.RibbonUI.Invalidate();
					}
					catch(NullReferenceException e2)
					{
						DBTDebug.Logger.MyLogger.WriteDebugError("RibbonUI not initialised. " + e2.Message);
					}
						
				}
				else
				{
					this.AdjustUIForUserType();
				}
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
                this.m_ErrorsAtLoad = true;
				this.m_LoadError = ex.Message;
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		/// <summary>
		/// Switching documents changes the attached template that the visibility, label and image
		/// callbacks depend on, so the ribbon is invalidated to evaluate them again.
		/// </summary>
		private void adxWordEvents_DocumentChange(object sender, System.EventArgs e)
		{
			DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
			if (this.RibbonUI != null)
			{
				RibbonUI.Invalidate();
			}
			DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
		}

		#endregion app event handlers

		/// <summary>
		/// Before each save, the style map's template file name is written into the document's
		/// custom properties through a wrapper document built with the guard. Errors are only
		/// logged, so the save always goes ahead.
		/// </summary>
		private void adxWordEvents_DocumentBeforeSave(object sender, ADXHostBeforeSaveEventArgs e)
		{
			EntryGuard pool = new EntryGuard();
			try
			{
				pool.Enter(sender);
				Microsoft.Office.Interop.Word.Document wordDoc = (Microsoft.Office.Interop.Word.Document)e.HostObject;
				SWIFT.Word.Document doc = new SWIFT.Word.Document(pool, wordDoc);
				WriteTargetTemplateAsCustomDocumentProperty(doc);
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
			}
			finally
			{
				pool.Leave();
			}
		}

		/// <summary>
		/// On open, a document that has no style map yet gets its template restored from the stored
		/// custom property. Errors, including a null RibbonUI, are only logged.
		/// </summary>
		private void adxWordEvents_DocumentOpen(object sender, object hostObj)
		{
			EntryGuard pool = new EntryGuard();
			try
			{
				pool.Enter(sender);
				Microsoft.Office.Interop.Word.Document wordDoc = (Microsoft.Office.Interop.Word.Document)hostObj;
				SWIFT.Word.Document doc = new SWIFT.Word.Document(pool, wordDoc);
				if (SWIFT.Styles.StyleMap.GetForDocument(doc, false) == null)
				{
					ReadTargetTemplateFromCustomDocumentProperties(doc);
					// we need to refresh the list of built-in templates after this is opened, to make sure the ribbon dropdown is right
					RibbonUI.Invalidate();
				}
			}
			catch (System.Exception ex)
			{
				DBTDebug.Logger.MyLogger.WriteDebugException(ex);
			}
			finally
			{
				pool.Leave();
			}
        }

		#endregion User Code
	}
}
