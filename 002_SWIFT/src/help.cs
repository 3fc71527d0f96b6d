/*
 * Opens pages of the add-in's compiled HTML Help file by building a path of the form
 * "<chm>::/working_with_word/SWIFT/<topic>#<bookmark>><window>" and passing it to the native
 * HtmlHelp function with the desktop as owner. ShowHelpBookmark falls back to ShowHelpTopic when
 * the bookmark is empty. Both fall back to the introductory page through ShowHelp when the topic
 * is empty. The public constants name the topic files and bookmarks that callers pass in, and
 * failures are shown through the add-in's error dialog rather than thrown.
 */
using System;

namespace SWIFT {
   public class Help {
      public const string HELP_PREFIX = "::/working_with_word/SWIFT/";
      public const string HELP_BOOKMARK_PREFIX = "::/working_with_word/SWIFT/";
      public const string HELP_BOOKMARK_INDICATOR = @"#";
      /// <summary>
      /// Separates the topic part from the help window name appended after it.
      /// </summary>
      public const string HELP_SUFFIX = ">";
      public const string HELP_INTRO = "swift.htm";
      public const string HELP_ACRONYMS_TOPIC = "swift_acronyms.htm";
      public const string HELP_ACRONYM_TABLE_BOOKMARK = "Tables";
      public const string HELP_ACRONYM_APPEND_BOOKMARK = "Append";
      public const string HELP_STYLE_MAP_TOPIC = "swift_style_map.htm";
      public const string HELP_STYLE_MAP_ADVANCED_BOOKMARK = "Advanced";
      public const string HELP_STYLE_MAP_STATUS_BOOKMARK = "Map_Status";
      public const string HELP_STYLE_MAP_TARGET_TEMPLATE_BOOKMARK = "Target_DBT_Template";
      public const string HELP_STYLE_MAP_SAVE_BOOKMARK = "Save_Map";
      public const string HELP_STYLE_MAP_REVERT_BOOKMARK = "Revert";
      public const string HELP_STYLE_MAP_IMPORT_BOOKMARK = "Import";
      public const string HELP_STYLE_MAP_EXPORT_BOOKMARK = "Export";
      public const string HELP_STYLE_MAP_CLOSE_BOOKMARK = "Close";
      //Show
      public const string HELP_STYLE_MAP_SHOW_IN_USE_BOOKMARK = "Show_In-Use";
      public const string HELP_STYLE_MAP_SHOW_UNMAPPED_BOOKMARK = "Show_Unmapped";
      public const string HELP_STYLE_MAP_SHOW_RECOMMENDED_BOOKMARK = "Show_Only_Recommended";
      public const string HELP_STYLE_MAP_PARA_BOOKMARK = "Paragraph_Styles";
      public const string HELP_STYLE_MAP_CHAR_BOOKMARK = "Character_Styles";
      public const string HELP_CHOOSE_TEMPLATE = "swift_choose_template.htm";
      public const string HELP_EMBOSS_DIRECT = "swift_emboss_direct.htm";
      public const string HELP_HELP = "swift_help.htm";
      public const string HELP_HOLD = "swift_hold.htm";
      public const string HELP_INSTALLATION = "swift_installation.htm";
      public const string HELP_OPEN_IN_DBT = "swift_open_in_DBT.htm";
      public const string HELP_OPTIONS = "swift_options.htm";
      public const string HELP_OPTIONS_BANA_BOOKMARK = "bana";
      public const string HELP_OPTIONS_STANDARD_BOOKMARK = "standard";
      public const string HELP_OPTIONS_ALL_CONTROLS_BOOKMARK = "all";
      public const string HELP_OPTIONS_RECOMMENDED_STYLES_BOOKMARK = "recommend";
      public const string HELP_OPTIONS_DBT_IN_FOREGROUND_BOOKMARK = "foreground";
      public const string HELP_OPTIONS_USE_SELECTION_BOOKMARK = "selection";
      public const string HELP_OPTIONS_SAVE_GENERATED_STYLE_MAP_BOOKMARK = "Other";
      public const string HELP_OPTIONS_SHOW_OPTIONS_AT_STARTUP_BOOKMARK = "";
      public const string HELP_OPTIONS_BRAILLE_RIBBON_KEY_BOOKMARK = "Braille_Ribbon_Key";
      public const string HELP_OPTIONS_SAVE_SELECTION_FILES = "Save_Selection_Files";
      public const string HELP_OPTIONS_BANA_TEMPLATE = "Bana_Template";
      public const string HELP_OPTIONS_VERSION_INFO = "Version_Info";
      public const string HELP_OPTIONS_AUTO_BUILD_BOOKMARK = "other";
      public const string HELP_OPTIONS_RESET_BOOKMARK = "reset";
      public const string HELP_OPTIONS_OK_BOOKMARK = "ok";
      public const string HELP_OPTIONS_CANCEL_BOOKMARK = "cancel";
      public const string HELP_VERSION_INFO = "swift_version_info.htm";
      public const string HELP_OUTPUT = "swift_output.htm";
      public const string HELP_PRINT_BRAILLE = "swift_print_braille.htm";
      public const string HELP_SETTINGS = "swift_settings.htm";
      public const string HELP_TOOLS = "swift_tools.htm";
      public const string HELP_WORD_STYLES_LISTER = "swift_word_styles_lister.htm";

      /// <summary>
      /// The HtmlHelp command that displays a single topic; it is the command each call below uses.
      /// </summary>
      private const uint HH_DISPLAY_TOPIC = 0x0000;
      private const uint HH_HELP_CONTEXT = 0x0111;
      private const uint HH_DISPLAY_TOC = 0x0001;

      //Member:  NewAcronymTable
      //Type  :  String
      //Desc  :  This constant defines the span wrapper ID for all newly created
      //         acronym tables.
      public const string NEW_ACRONYM_TABLE = "NewAcronymTable";

      /// <summary>
      /// Binds to the HtmlHelp export of hhctrl.ocx, with CharSet.Auto choosing how the path string
      /// is marshalled. The callers below do not check its return value.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("hhctrl.ocx", EntryPoint = "HtmlHelp", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
      private static extern IntPtr HtmlHelp(
      IntPtr hwndCaller, string pszFile,
      uint uCommand, uint dwData);

      [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetDesktopWindow", SetLastError = true)]
      private static extern IntPtr GetDesktopWindow();

      /// <summary>
      /// Locates SWIFT.chm relative to the running assembly rather than the working directory.
      /// CodeBase is a file URI, so the path is taken from AbsolutePath and escapes such as %20 are
      /// undone before the folder part is cut off.
      /// </summary>
      public static string HelpFileNameAndPath {
         get {
            Uri uri = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            String path = System.Uri.UnescapeDataString(System.IO.Path.GetFullPath(uri.AbsolutePath));
            // Everything up to and including the last directory separator is the add-in's folder,
            // so the help file is expected in Documentation\EN beside the assembly.
            return path.Substring(0, path.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1) + @"Documentation\EN\SWIFT.chm";
         }
      }

      /// <summary>
      /// Example: ("swift_options.htm", "bana") yields the chm path +
      /// "::/working_with_word/SWIFT/swift_options.htm#bana&gt;" + the window name. A null or empty
      /// topic ignores the bookmark and opens the intro page.
      /// </summary>
      public static void ShowHelpBookmark(String strTopic, String strBookmark) {

         if (string.IsNullOrEmpty(strTopic)) {
            ShowHelp();
         }
         else if (string.IsNullOrEmpty(strBookmark)) {
            ShowHelpTopic(strTopic);
         }
         else {
            try {
               String strWindow = "Fenmeno New Window";
               String strHelpBookmark = HELP_BOOKMARK_PREFIX + strTopic + HELP_BOOKMARK_INDICATOR + strBookmark;
               String strFullFileName = HelpFileNameAndPath + strHelpBookmark + HELP_SUFFIX + strWindow;
               // If hhctrl.ocx cannot be loaded, this call throws and the catch below shows the
               // error.
               HtmlHelp(GetDesktopWindow(), strFullFileName, HH_DISPLAY_TOPIC, 0);
            }
            catch (Exception e) {
               MessageBox.Show(e);
            }

         }
      }

      public static void ShowHelpTopic(String strTopic) {
         if (string.IsNullOrEmpty(strTopic)) {
            ShowHelp();
         }
         else {
            try {
               String strWindow = "Fenmeno New Window";
               String strFullFileName = HelpFileNameAndPath + HELP_PREFIX + strTopic + HELP_SUFFIX + strWindow;
               HtmlHelp(GetDesktopWindow(), strFullFileName, HH_DISPLAY_TOPIC, 0);
            }
            catch (Exception e) {
               MessageBox.Show(e);
            }
         }
      }

      /// <summary>
      /// The default page is given without the leading "::", which ShowHelp(topic) adds.
      /// </summary>
      public static void ShowHelp() {

         ShowHelp("/Working_with_word/SWIFT/swift.htm");
      }

      /// <summary>
      /// Takes a topic path already rooted inside the chm and starting with "/", and prepends only
      /// the "::" separator. ShowHelpTopic, by contrast, adds HELP_PREFIX.
      /// </summary>
      public static void ShowHelp(string topic) {
         try {
            String strWindow = "Fenmeno New Window";
            String strFullFileName = HelpFileNameAndPath + "::" + topic + HELP_SUFFIX + strWindow;
            HtmlHelp(GetDesktopWindow(), strFullFileName, HH_DISPLAY_TOPIC, 0);
         }
         catch (Exception e) {
            MessageBox.Show(e);
         }
      }
   }
}
