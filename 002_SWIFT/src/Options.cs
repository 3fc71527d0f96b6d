/*
 * Holds the add-in's user and diagnostics settings in static fields and stores them in SWIFT.ini,
 * in a User and a Diagnostics section, in the add-in's data folder. Constructing an instance opens
 * the shared static IniFile. Load then parses each key back into its field and falls back to a
 * default when a value is missing or unparsable. Save and SetToDefaults write the fields out
 * again. Most static properties touch only the fields, so changes last for the session until Save
 * runs. StyleScannerThreading and InternalLogging instead read a fresh IniFile on every get, and
 * two diagnostics switches are gated by IsAutoBuildUser.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Ini;
using DBTDebug;
using DBTDebug.Logger;
using VeldeZo.SYRERIO;

namespace SWIFT {
   internal class Options {
      /// <summary>
      /// Shared by every instance and by the static members. It stays null if the constructor
      /// failed or never ran; Load checks for that and Save skips writing. SetToDefaults,
      /// IniFileName and the setters of StyleScannerThreading and InternalLogging expect it to be
      /// set.
      /// </summary>
      private static IniFile m_IniFile = null;
      private const String INI_FILE_NAME = "SWIFT.ini";
      private const String DIAGNOSTICS_SECTION = "Diagnostics";
      private const String USER_SECTION = "User";

      //Diagnostics/Developer
      //-------------------------
      private const Boolean FORCE_ADVANCED_WORD_TASK_PANES_DEFAULT = false;
      private const Boolean USE_AUTO_BUILD_DEFAULT = false;
      private const Boolean SAVE_SELECTION_FILES_DEFAULT = true;
      private static bool m_ForceAdvancedWordTaskPanes = FORCE_ADVANCED_WORD_TASK_PANES_DEFAULT;
      private static bool m_UseAutoBuilds = USE_AUTO_BUILD_DEFAULT;
      private const String FORCE_ADVANCED_WORD_TASK_PANES_KEY = "ForceAdvancedWordTaskPanes";
      private const String USE_AUTO_BUILDS_KEY = "UAB";

      private const Boolean LOGGING_DEFAULT = false;
      private const Boolean SHOW_RECOMMENDED_STYLES_DEFAULT = false;
      private const Boolean ALWAYS_USE_SELECTION_DEFAULT = false;
      private const Boolean USE_CLIPBOARD_FOR_SELECTIONS_DEFAULT = false;
      private const Boolean OPEN_DBT_FOREGROUND_DEFAULT = true;
      private const Boolean SAVE_GENERATED_STYLE_MAPS_DEFAULT = false;
      private const String SAVE_GENERATED_STYLE_MAPS_KEY = "SaveGeneratedStyleMaps";
      private static bool m_SaveGeneratedStyleMaps = SAVE_GENERATED_STYLE_MAPS_DEFAULT;
      private const string SAVE_SELECTION_FILES_KEY = "SaveSelectionFiles";
      private static bool m_SaveSelectionFiles = SAVE_SELECTION_FILES_DEFAULT;

      //Logging
      private const String LOGGING_KEY = "Logging";
      /// <summary>
      /// An instance field, unlike the other settings. It is read and set only through
      /// EnableApiLogging and is neither loaded nor saved with the ini file.
      /// </summary>
      private bool m_Logging = LOGGING_DEFAULT;

      //User
      //----------
      //User defined settings
      private const UserTypeChoice DefaultUserType = UserTypeChoice.Standard;
      private const Boolean SHOW_SETUP_AT_STARTUP_DEFAULT = true;
      private const String BRAILLE_RIBBON_KEYSTROKE_DEFAULT = "B";
      private const string BANA_TEMPLATE_DEFAULT = "BANA Braille 2017.dot";

      /// <summary>
      /// Load and SetToDefaults set this field; Save writes it as an integer via UserTypeToInt.
      /// </summary>
      private static UserTypeChoice m_UserType = DefaultUserType;
      private static bool m_ShowRecommendedStyles = SHOW_RECOMMENDED_STYLES_DEFAULT;
      private static bool m_OpenDBTInForeground = OPEN_DBT_FOREGROUND_DEFAULT;
      private static bool m_AlwaysUseSelectionForDBT = ALWAYS_USE_SELECTION_DEFAULT;
      private static bool m_UseClipboardForSelections = USE_CLIPBOARD_FOR_SELECTIONS_DEFAULT;
      private static bool m_ShowSetupAtStartup = SHOW_SETUP_AT_STARTUP_DEFAULT;
      private static string m_BrailleRibbonKeystroke = BRAILLE_RIBBON_KEYSTROKE_DEFAULT;
      private static string m_BANATemplate = BANA_TEMPLATE_DEFAULT;

      //Keys for settings
      private const String USER_TYPE_KEY = "UserType";
      private const String CMD_LINE_EXTRAS_KEY = "CommandLine";
      private const string SHOW_RECOMMENDED_STYLES_KEY = "ShowRecommendedStyles";
      private const string OPEN_DBT_FOREGROUND_KEY = "OpenDBTInForeground";
      private const string ALWAYS_USE_SELECTION_FOR_DBT_KEY = "AlwaysUseSelectionForDBT";
      private const string USE_CLIPBOARD_FOR_SELECTIONS = "UseClipboardForSelections";
      private const String SHOW_SETUP_AT_STARTUP_KEY = "ShowSetupAtStartup";
      private const String BRAILLE_RIBBON_KEYSTROKE_KEY = "BrailleRibbonKeystroke";
      private const string BANA_TEMPLATE_KEY = "BANATemplate";

      //Diagnostics
      //----------------
      private const DialogResult STYLE_SCANNER_THREADING_DEFAULT = DialogResult.Yes;
      private const String STYLE_SCANNER_THREADING_KEY = "StyleScannerThreading";

      private const LogLevel INTERNAL_LOGGING_DEFAULT = LogLevel.FATAL_ERROR;
      private const String INTERNAL_LOGGING_KEY = "InternalLogging";

      /// <summary>
      /// Opens the shared ini file at the data folder's full name with SWIFT.ini appended directly;
      /// no separator is added here. On failure the error is logged and shown, and m_IniFile keeps
      /// its previous value, so on a first construction it stays null and Load returns false.
      /// </summary>
      public Options() {
         String iniFileName = Configuration.Instance.DataFileLocation.FullName;
         try {
            iniFileName += INI_FILE_NAME;
            m_IniFile = new IniFile(iniFileName);
         }
         catch (Exception e) {
            MyLogger.WriteDebugException(e);
            SWIFT.MessageBox.Show("Unable to create:" + iniFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Returns the enum's underlying integer. Save and SetToDefaults store this, and Load reads
      /// it back through UserTypeFromInt.
      /// </summary>
      public static Int32 UserTypeToInt(UserTypeChoice myUserType) {
         Int32 result = (int) myUserType;
         return result;
      }

      /// <summary>
      /// Maps the stored integer back: 0 gives AllControls and 1 gives BANA. 2 or any other value,
      /// for example 7 or -1, falls back to Standard.
      /// </summary>
      public static UserTypeChoice UserTypeFromInt(Int32 nUserType) {
         UserTypeChoice myUserTypeChoice = UserTypeChoice.Standard;
         switch (nUserType) {
            case 0:
               myUserTypeChoice = UserTypeChoice.AllControls;
               break;
            case 1:
               myUserTypeChoice = UserTypeChoice.BANA;
               break;
            case 2:
            default:
               myUserTypeChoice = UserTypeChoice.Standard;
               break;
         }
         return myUserTypeChoice;
      }

      /// <summary>
      /// True when the machine name equals one of two fixed host names.
      /// </summary>
      private static Boolean IsTim {
         get {
            String strMachineComputerName = Environment.MachineName;
            return (strMachineComputerName == "DEV-PC-A.example" || strMachineComputerName == "DEV-PC-B.example");
         }
      }

      /// <summary>
      /// True for any of seven fixed host names. CmdLineExtras uses this check together with the
      /// single-name check further down.
      /// </summary>
      private static Boolean IsGeorge {
         get {
            String strMachineComputerName = Environment.MachineName;
            return (strMachineComputerName == "DEV-PC-C.example"
                    || strMachineComputerName == "DEV-PC-D.example"
                    || strMachineComputerName == "DEV-PC-E.example"
                    || strMachineComputerName == "DEV-PC-F.example"
                    || strMachineComputerName == "DEV-PC-G.example"
                    || strMachineComputerName == "DEV-PC-H.example"
                    || strMachineComputerName == "DEV-PC-I.example");
         }
      }

      private static Boolean IsDavidH {
         get {
            String strMachineComputerName = Environment.MachineName;
            return (strMachineComputerName == "DEV-PC-J.example");
         }
      }

      private static Boolean IsPeter {
         get {
            string strMachineComputerName = Environment.MachineName;
            return (strMachineComputerName == "DEV-PC-K.example");
         }
      }

      /// <summary>
      /// Matches by prefix, so any machine name starting with one of three fixed prefixes counts.
      /// </summary>
      private static Boolean IsBob {
         get {
            string strMachineComputerName = Environment.MachineName;
            return (strMachineComputerName.StartsWith("LAB-A-") || strMachineComputerName.StartsWith("LAB-B-") || strMachineComputerName.StartsWith("LAB-C-"));
         }
      }

      /// <summary>
      /// Builds a new ObmetroInstallations on each read and asks Best(true) whether the chosen
      /// installation is an autobuild. A DBTException is logged and treated as false; other
      /// exceptions are not caught here. SaveGeneratedStyleMaps and UseAutoBuilds call this on
      /// every get and set, so each of those accesses repeats the installation lookup.
      /// </summary>
      public static Boolean IsAutoBuildUser {
         get {
            bool autoBuildUser = false;
            ObmetroInstallations obmetroInstallations = new ObmetroInstallations();
            try {
               if (obmetroInstallations.Best(true).IsAutobuild) {
                  autoBuildUser = true;
               }
               else {
                  autoBuildUser = false;
               }
            }
            catch (DBTDebug.DBTException dbtE) {
               MyLogger.WriteDebugException(dbtE);
               autoBuildUser = false;
            }
            return autoBuildUser;
         }
      }

      /// <summary>
      /// Hard-wired to false; no setting feeds it.
      /// </summary>
      public static Boolean DisplayDebugPopups {
         get {
            return false;
         }
      }

      /// <summary>
      /// Exposes the instance-level m_Logging, so the value lasts only as long as this Options
      /// object.
      /// </summary>
      public Boolean EnableApiLogging {
         get {
            return (m_Logging);
         }
         set {
            m_Logging = value;
         }
      }

      /// <summary>
      /// Returns the quoted "/title:{hWnd}" argument only on machines matched by the two host-name
      /// checks, and only when the installation chosen by Best(UseAutoBuilds) is an autobuild.
      /// Every other case yields an empty string.
      /// </summary>
      public String CmdLineExtras {
         get {

            try {
               ObmetroInstallations installations = new ObmetroInstallations();
               if (IsPeter || IsGeorge) {
                  if (installations.Best(UseAutoBuilds).IsAutobuild) {
                     // Good for Delphi
                     return "\"/title:{hWnd}\"";
                  }
               }
            }
            catch (Exception e) {
               // Any failure, for example while building the installation list, is logged and
               // becomes an empty argument string instead of propagating.
               MyLogger.WriteDebugException(e);
               return "";
            }

            return "";
         }
      }
      /// <summary>
      /// A plain session value, like the simple properties below. It reaches the ini file only
      /// through Save or SetToDefaults.
      /// </summary>
      public static Boolean SaveSelectionFiles {
         get {
            return (m_SaveSelectionFiles);
         }
         set {
            m_SaveSelectionFiles = value;
         }
      }

      public static Boolean UseClipboardForSelections {
        get {
          return (m_UseClipboardForSelections);
        }
        set {
          m_UseClipboardForSelections = value;
        }
      }

      public static Boolean ShowSetupAtStartup {
         get {
            return (m_ShowSetupAtStartup);
         }
         set {
            m_ShowSetupAtStartup = value;
         }
      }


      public static String BANATemplate {
         get {
            return (m_BANATemplate);
         }
         set {
            m_BANATemplate = value;
         }
      }

      public static String BrailleRibbonKeystroke {
         get {
            return (m_BrailleRibbonKeystroke);
         }
         set {
            m_BrailleRibbonKeystroke = value;
         }
      }

      /// <summary>
      /// Reads true only when the stored flag is set and IsAutoBuildUser holds at the moment of the
      /// call, so a flag loaded as True still reads false for other users. The setter drops the
      /// value for those users, while Load writes the field directly without this gate.
      /// </summary>
      public static Boolean SaveGeneratedStyleMaps {
         get {
            //If not autobuild user, you can't save generated style maps.
            return IsAutoBuildUser && m_SaveGeneratedStyleMaps;
         }
         set {
            if (IsAutoBuildUser) {
               m_SaveGeneratedStyleMaps = value;
            }
         }
      }

      /// <summary>
      /// Read-only; the value changes only through Load and SetToDefaults.
      /// </summary>
      public static Boolean ForceAdvancedWordTaskPanes {
         get {
            return m_ForceAdvancedWordTaskPanes;
         }
      }

      /// <summary>
      /// Bypasses the shared m_IniFile and opens the file afresh on each read, so it does not
      /// depend on an Options instance. A missing or empty key keeps the default Yes, and a value
      /// that parses as a DialogResult is returned. Anything else, for example "Maybe", shows a
      /// Yes/No/Cancel prompt and returns the answer without storing it. Any exception is swallowed
      /// and the current result is returned.
      /// </summary>
      public static DialogResult StyleScannerThreading {
         get {
            //We can't read ini file if we haven't  initialized it!
            String iniFileName = Configuration.Instance.DataFileLocation.FullName;
            DialogResult result = STYLE_SCANNER_THREADING_DEFAULT; //We'll go multithreaded as a last resort.
            try {
               iniFileName += INI_FILE_NAME;
               IniFile myIni = new IniFile(iniFileName);

               String value = myIni.IniReadValue(DIAGNOSTICS_SECTION,
                                                 STYLE_SCANNER_THREADING_KEY);
               // The empty-string test comes first so a missing key never triggers the prompt. A
               // failed TryParse resets result, which the prompt then overwrites.
               if (value != "" && !Enum.TryParse<DialogResult>(value, out result)) {
                  result = PromptForScannerStyleThreading();
               }
            }
            catch {
            }
            return result;
         }
         set {
            // Writes through the shared m_IniFile, so an Options instance must have been
            // constructed first. The value is stored as the enum name, e.g. "No", which the getter
            // parses back.
            m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, STYLE_SCANNER_THREADING_KEY, value.ToString());
         }
      }

      /// <summary>
      /// Goes through SWIFT.MessageBox, which passes the question through StringLocalizer.Localize
      /// and shows it with the SWIFT caption.
      /// </summary>
      private static DialogResult PromptForScannerStyleThreading() {
         return MessageBox.Show("Scan for In-Use Styles in Background Thread?",
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Question);
      }

      /// <summary>
      /// Like StyleScannerThreading, reads a fresh IniFile each time. A missing, empty or
      /// unrecognised level, or any exception, yields FATAL_ERROR.
      /// </summary>
      public static LogLevel InternalLogging {
         get {
            //We can't read ini file if we haven't initialized it!
            String iniFileName = Configuration.Instance.DataFileLocation.FullName;
            LogLevel result;
            try {
               iniFileName += INI_FILE_NAME;
               IniFile myIni = new IniFile(iniFileName);

               if (!Enum.TryParse<LogLevel>(myIni.IniReadValue(DIAGNOSTICS_SECTION, INTERNAL_LOGGING_KEY), out result)) {
                  result = INTERNAL_LOGGING_DEFAULT;
               }
            }
            catch {
               result = INTERNAL_LOGGING_DEFAULT;
            }
            return result;
         }
         set {
            // Has the same precondition as the StyleScannerThreading setter: the shared m_IniFile
            // must already exist.
            m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, INTERNAL_LOGGING_KEY, value.ToString());
         }
      }
      
      /// <summary>
      /// Gated like SaveGeneratedStyleMaps, and writes are ignored unless IsAutoBuildUser holds.
      /// CmdLineExtras passes this value to Best, so it decides which installation is checked
      /// there.
      /// </summary>
      public static Boolean UseAutoBuilds {
         get {
            //If not autobuild user, you can't use autobuilds either (default)
            return IsAutoBuildUser && m_UseAutoBuilds;
         }
         set {
            if (IsAutoBuildUser) {
               m_UseAutoBuilds = value;
            }
         }
      }

      public static UserTypeChoice UserType {
         get {
            return m_UserType;
         }
         set {
            m_UserType = value;
         }
      }

      public static Boolean AlwaysUseSelectionForDBT {
         get {
            return m_AlwaysUseSelectionForDBT;
         }
         set {
            m_AlwaysUseSelectionForDBT = value;
         }
      }

      public static Boolean OpenDBTInForeground {
         get {
            return m_OpenDBTInForeground;
         }
         set {
            m_OpenDBTInForeground = value;
         }
      }

      public static Boolean ShowRecommendedStyles {
         get {
            return m_ShowRecommendedStyles;
         }
         set {
            m_ShowRecommendedStyles = value;
         }
      }

      /// <summary>
      /// Resets fields to their defaults and writes each one at once through m_IniFile. If any
      /// write throws, it logs and shows the error and returns false; fields and keys handled
      /// before the failure keep their new values. ShowSetupAtStartup, the ribbon keystroke and the
      /// template are written with their current values rather than reset.
      /// </summary>
      public static Boolean SetToDefaults() {
         Boolean result = true;
         try {
            m_ShowRecommendedStyles = SHOW_RECOMMENDED_STYLES_DEFAULT;
            m_IniFile.IniWriteValue(USER_SECTION, SHOW_RECOMMENDED_STYLES_KEY, m_ShowRecommendedStyles.ToString());

            m_OpenDBTInForeground = true;
            m_IniFile.IniWriteValue(USER_SECTION, OPEN_DBT_FOREGROUND_KEY, m_OpenDBTInForeground.ToString());

            m_AlwaysUseSelectionForDBT = false;
            m_IniFile.IniWriteValue(USER_SECTION, ALWAYS_USE_SELECTION_FOR_DBT_KEY, m_AlwaysUseSelectionForDBT.ToString());

            m_UseClipboardForSelections = USE_CLIPBOARD_FOR_SELECTIONS_DEFAULT;
            m_IniFile.IniWriteValue(USER_SECTION, USE_CLIPBOARD_FOR_SELECTIONS, m_UseClipboardForSelections.ToString());

            m_UserType = DefaultUserType;
            // Stored as the integer from UserTypeToInt, which is what Load parses.
            m_IniFile.IniWriteValue(USER_SECTION, USER_TYPE_KEY, UserTypeToInt(m_UserType).ToString());

            m_IniFile.IniWriteValue(USER_SECTION, SHOW_SETUP_AT_STARTUP_KEY, m_ShowSetupAtStartup.ToString());

            m_IniFile.IniWriteValue(USER_SECTION, BRAILLE_RIBBON_KEYSTROKE_KEY, m_BrailleRibbonKeystroke);

            m_IniFile.IniWriteValue(USER_SECTION, BANA_TEMPLATE_KEY, m_BANATemplate);

            ///Development Stuff
            m_ForceAdvancedWordTaskPanes = FORCE_ADVANCED_WORD_TASK_PANES_DEFAULT;
            m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, FORCE_ADVANCED_WORD_TASK_PANES_KEY, m_ForceAdvancedWordTaskPanes.ToString());

            m_UseAutoBuilds = USE_AUTO_BUILD_DEFAULT;
            m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, USE_AUTO_BUILDS_KEY, m_UseAutoBuilds.ToString());

            m_SaveGeneratedStyleMaps = SAVE_GENERATED_STYLE_MAPS_DEFAULT;
            m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, SAVE_GENERATED_STYLE_MAPS_KEY, m_SaveGeneratedStyleMaps.ToString());

            m_SaveSelectionFiles = SAVE_SELECTION_FILES_DEFAULT;
            m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, SAVE_SELECTION_FILES_KEY, m_SaveSelectionFiles.ToString());
         }
         catch (Exception e) {
            MyLogger.WriteDebugException(e);
            MessageBox.Show("Error writing to: "
                            + Options.IniFileName + System.Environment.NewLine
                            + "Exception: " + e.Message);
            result = false;
         }
         return result;
      }

      /// <summary>
      /// Reads or redirects the path of the shared IniFile; both need the constructor to have
      /// created it. Setting it makes later Load and Save calls use the new path.
      /// </summary>
      public static String IniFileName {
         get {
            return m_IniFile.path;
         }
         set {
            m_IniFile.path = value;
        }
      }

      /// <summary>
      /// Returns false and leaves every field untouched when the constructor failed or the file
      /// does not exist yet, e.g. on first use. Otherwise each key is parsed in turn, and a missing
      /// or malformed value falls back to that setting's default. A read exception stops parsing
      /// partway, so earlier fields keep their new values and later ones their old.
      /// </summary>
      public Boolean Load() {
         Boolean result = true;
         if (m_IniFile == null
            || !File.Exists(m_IniFile.path)) {
            result = false;
         }
         else {
            try {
               // Boolean.TryParse accepts "True" or "false" in any letter case. It writes straight
               // into the field and sets it to false on failure, so the fallback assignment
               // matters only where the default is true, as for OpenDBTInForeground.
               if (!Boolean.TryParse(m_IniFile.IniReadValue(USER_SECTION, SHOW_RECOMMENDED_STYLES_KEY), out m_ShowRecommendedStyles)) {
                  m_ShowRecommendedStyles = false;
               }
               if (!Boolean.TryParse(m_IniFile.IniReadValue(USER_SECTION, OPEN_DBT_FOREGROUND_KEY), out m_OpenDBTInForeground)) {
                  m_OpenDBTInForeground = true;
               }
               if (!Boolean.TryParse(m_IniFile.IniReadValue(USER_SECTION, ALWAYS_USE_SELECTION_FOR_DBT_KEY), out m_AlwaysUseSelectionForDBT)) {
                  m_AlwaysUseSelectionForDBT = false;
               }
               if (!Boolean.TryParse(m_IniFile.IniReadValue(USER_SECTION, USE_CLIPBOARD_FOR_SELECTIONS), out m_UseClipboardForSelections)) {
                  m_UseClipboardForSelections = false;
               }
               Int32 parsedUserType = 0;
               // A non-numeric entry such as "abc" gives the default. A number goes through
               // UserTypeFromInt, so "1" loads BANA and "9" loads Standard.
               if (!int.TryParse(m_IniFile.IniReadValue(USER_SECTION, USER_TYPE_KEY), out parsedUserType)) {
                  m_UserType = DefaultUserType;
               }
               else {
                  m_UserType = UserTypeFromInt(parsedUserType);
               }

               if (!Boolean.TryParse(m_IniFile.IniReadValue(USER_SECTION, SHOW_SETUP_AT_STARTUP_KEY), out m_ShowSetupAtStartup)) {
                  m_ShowSetupAtStartup = SHOW_SETUP_AT_STARTUP_DEFAULT;
               }

               // A missing or empty entry falls back to "B"; any non-empty string is kept as read.
               m_BrailleRibbonKeystroke = m_IniFile.IniReadValue(USER_SECTION, BRAILLE_RIBBON_KEYSTROKE_KEY);
               if (String.IsNullOrEmpty(m_BrailleRibbonKeystroke)) {
                  m_BrailleRibbonKeystroke = BRAILLE_RIBBON_KEYSTROKE_DEFAULT;
               }

               m_BANATemplate = m_IniFile.IniReadValue(USER_SECTION, BANA_TEMPLATE_KEY);
               if (String.IsNullOrEmpty(m_BANATemplate)) {
                  m_BANATemplate = BANA_TEMPLATE_DEFAULT;
               }

               ///Development Stuff
               if (!Boolean.TryParse(m_IniFile.IniReadValue(DIAGNOSTICS_SECTION,
                                     FORCE_ADVANCED_WORD_TASK_PANES_KEY),
                                     out m_ForceAdvancedWordTaskPanes)) {
                  m_ForceAdvancedWordTaskPanes = false;
               }
               // Loaded straight into the field, but the UseAutoBuilds getter still returns false
               // unless IsAutoBuildUser holds.
               if (!Boolean.TryParse(m_IniFile.IniReadValue(DIAGNOSTICS_SECTION,
                                     USE_AUTO_BUILDS_KEY),
                                     out m_UseAutoBuilds)) {
                  m_UseAutoBuilds = false;
               }
               if (!Boolean.TryParse(m_IniFile.IniReadValue(DIAGNOSTICS_SECTION,
                                    SAVE_GENERATED_STYLE_MAPS_KEY),
                                    out m_SaveGeneratedStyleMaps)) {
                  m_SaveGeneratedStyleMaps = SAVE_GENERATED_STYLE_MAPS_DEFAULT;
               }
               if (!Boolean.TryParse(m_IniFile.IniReadValue(DIAGNOSTICS_SECTION,
                                    SAVE_SELECTION_FILES_KEY),
                                    out m_SaveSelectionFiles)) {
                  m_SaveSelectionFiles = SAVE_SELECTION_FILES_DEFAULT;
               }
            }
            catch (Exception e) {
               MyLogger.WriteDebugException(e);
               MessageBox.Show("Error reading from: "
                               + Options.IniFileName);
               result = false;
            }
         }
         return result;
      }

      /// <summary>
      /// Writes every persisted setting as text: booleans as "True" or "False" and the user type as
      /// an integer. When the constructor never created m_IniFile, nothing is written and the
      /// result is still true. A failed write is logged, shown and reported as false, and keys
      /// written before it stay in the file.
      /// </summary>
      public static Boolean Save() {
         Boolean result = true;
         if (m_IniFile != null) {
            try {
               m_IniFile.IniWriteValue(USER_SECTION, SHOW_RECOMMENDED_STYLES_KEY, m_ShowRecommendedStyles.ToString());
               m_IniFile.IniWriteValue(USER_SECTION, OPEN_DBT_FOREGROUND_KEY, m_OpenDBTInForeground.ToString());
               m_IniFile.IniWriteValue(USER_SECTION, ALWAYS_USE_SELECTION_FOR_DBT_KEY, m_AlwaysUseSelectionForDBT.ToString());
               m_IniFile.IniWriteValue(USER_SECTION, USE_CLIPBOARD_FOR_SELECTIONS, m_UseClipboardForSelections.ToString());
               m_IniFile.IniWriteValue(USER_SECTION, USER_TYPE_KEY, UserTypeToInt(m_UserType).ToString());
               m_IniFile.IniWriteValue(USER_SECTION, SHOW_SETUP_AT_STARTUP_KEY, m_ShowSetupAtStartup.ToString());
               m_IniFile.IniWriteValue(USER_SECTION, BRAILLE_RIBBON_KEYSTROKE_KEY, m_BrailleRibbonKeystroke);
               m_IniFile.IniWriteValue(USER_SECTION, BANA_TEMPLATE_KEY, m_BANATemplate);
               m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, FORCE_ADVANCED_WORD_TASK_PANES_KEY, m_ForceAdvancedWordTaskPanes.ToString());
               m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, USE_AUTO_BUILDS_KEY, m_UseAutoBuilds.ToString());
               m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, SAVE_GENERATED_STYLE_MAPS_KEY, m_SaveGeneratedStyleMaps.ToString());
               m_IniFile.IniWriteValue(DIAGNOSTICS_SECTION, SAVE_SELECTION_FILES_KEY, m_SaveSelectionFiles.ToString());

            }
            catch (Exception e) {
               MyLogger.WriteDebugException(e);
               MessageBox.Show("Error writing to: "
                  + Options.IniFileName + System.Environment.NewLine
                  + "Exception: " + e.Message);
               result = false;
            }
         }
         return result;
      }
   }
}
