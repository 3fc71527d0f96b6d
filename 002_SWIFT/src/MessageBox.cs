using System;
using System.Windows.Forms;
using SWIFT.Localization;

namespace SWIFT {
   /// <summary>
   /// Wrappers for MessageBox
   /// </summary>
   public class MessageBox {
      //Member:  Caption
      //Type  :  string
      //Desc  :  Message box caption
      public static readonly string Caption = "SWIFT";

      /// <summary>
      /// Both exception overloads hand the exception to the current Add-in Express module's error
      /// dialog, so they need that module to exist.
      /// </summary>
      public static void Show(Exception e) {
         AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(AddinExpress.MSO.ADXAddinModule.CurrentInstance, e);
      }
      public static void Show(DBTDebug.DBTException dbtE) {
         AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(AddinExpress.MSO.ADXAddinModule.CurrentInstance, dbtE);
      }

      /// <summary>
      /// Shows a modal dialog with default localized buttons and icon
      /// </summary>
      /// <param name="message"> The message to display. </param>
      /// <returns></returns>
      public static DialogResult Show(string message) {
         // The call resolves to the DictionaryEntry overload; the string is localized once and
         // only the Display text is shown.
         return Show(StringLocalizer.Localize(message));
      }

      /// <summary>
      /// Shows a modal dialog with default localized buttons and icon
      /// </summary>
      /// <param name="message"> The localized message to display. </param>
      /// <returns></returns>
      public static DialogResult Show(DictionaryEntry message) {
         // Every box uses the fixed "SWIFT" caption, which is not localized.
         return System.Windows.Forms.MessageBox.Show(message.Display, Caption);
      }

      /// <summary>
      /// Shows a modal dialog with specified buttons and icon
      /// </summary>
      /// <param name="message"> The message to display</param>
      /// <param name="buttons"> The button configuration to display</param>
      /// <param name="icon">The icon to display</param>
      /// <returns></returns>
      public static DialogResult Show(string message, MessageBoxButtons buttons, MessageBoxIcon icon) {
         return Show(StringLocalizer.Localize(message), buttons, icon);
      }

      /// <summary>
      /// Shows a modal dialog with specified buttons and icon
      /// </summary>
      /// <param name="message"> The localized message to display</param>
      /// <param name="buttons"> The button configuration to display</param>
      /// <param name="icon">The icon to display</param>
      /// <returns></returns>
      public static DialogResult Show(DictionaryEntry message, MessageBoxButtons buttons, MessageBoxIcon icon) {
         return System.Windows.Forms.MessageBox.Show(message.Display, Caption, buttons, icon);
      }

      /// <summary>
      /// Shows a modal dialog with the caller's caption and specified buttons and icon
      /// </summary>
      public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
         return Show(StringLocalizer.Localize(message), caption, buttons, icon);
      }

      public static DialogResult Show(DictionaryEntry message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
         return System.Windows.Forms.MessageBox.Show(message.Display, caption, buttons, icon);
      }

      /// <summary>
      /// The localized counterpart of the overload below; the default button choice is passed
      /// through unchanged.
      /// </summary>
      public static DialogResult Show(string message, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) {
         return Show(StringLocalizer.Localize(message), buttons, icon, defaultButton);
      }

      public static DialogResult Show(DictionaryEntry message, MessageBoxButtons buttons, MessageBoxIcon icon,
                                      MessageBoxDefaultButton defaultButton) {
         return System.Windows.Forms.MessageBox.Show(message.Display, Caption, buttons, icon, defaultButton);
      }
   }
}
