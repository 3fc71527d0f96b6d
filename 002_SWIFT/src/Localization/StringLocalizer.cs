/*
 * Looks strings up in the "Strings" dictionary, which is loaded once on first use. Unknown strings
 * come back as entries that hold only the English text. The Format overloads run string.Format on
 * both the English and the local forms with the same arguments.
 */
using System;
using System.Windows.Forms;
using DBTDebug;

// Project-based using clauses
using SWIFT.Localization.Serialization;
using System.Collections;

namespace SWIFT.Localization
{
	public class StringLocalizer : Dictionary
	{

		static private Dictionary m_OriginalStrings = new Dictionary();
		static private Dictionary m_Strings = null;

		public StringLocalizer() { }

		static public Dictionary OriginalStrings { get { return m_OriginalStrings; } }
		static private Dictionary Strings { get { return SWIFT.Localization.Dictionary.Load (ref m_Strings, "Strings"); } }

		public static DictionaryEntry Localize (string input)
		{
			// The lookup uses the entry key, which is the Id or the English text.
			if (Strings.Contains (input)) { return Strings [input]; }
			// Local is null, so Display shows the input unchanged.
			return new DictionaryEntry (input, null);
		}

		public static DictionaryEntry Format (DictionaryEntry format, object arg0, object arg1)
		{
			string english = string.Format (format.English, arg0, arg1);
			string local = null;
			// A missing translation stays null, so Display falls back to the formatted English.
			if (format.Local != null)
			{
				local = string.Format (format.Local, arg0, arg1);
			}

			return new DictionaryEntry (english, local);
		}

		/// <summary>
		/// The second argument is null, so a {1} placeholder is rendered as empty.
		/// </summary>
		public static DictionaryEntry Format (string format, object arg0) { return Format (format, arg0, (object) null); }

		public static DictionaryEntry Format (string format, object arg0, object arg1)
		{
			return Format (Localize (format), arg0, arg1);
		}

		/// <summary>
		/// Unlike ControlLocalizer's version, this one always adds the control name to the key and
		/// does not visit child controls.
		/// </summary>
		private static void Localize (string prefix, Control control)
		{
			Panel p = new Panel();
			string typeName = p.GetType().FullName;

			string name = prefix;
			name += control.Name;
			prefix = name + ".";

			if (!OriginalStrings.Contains (name))
			{
				OriginalStrings.Add (name, control.Text, null);
				if (Strings.Contains (name)) { control.Text = Strings [name].Display; }
			}
		}
	} // class
} // namespace
