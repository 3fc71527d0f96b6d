/*
 * Replaces control texts with translations from the "Controls" dictionary. Each key is the calling
 * type's full name followed by a dotted chain of control names. The first time a key is seen, the
 * control's original text is recorded in OriginalStrings, and only then is a translation applied.
 * Later passes over the same key leave the text alone.
 */
using System;
using System.Windows.Forms;
using DBTDebug;

// Project-based using clauses
using SWIFT.Localization.Serialization;
using System.Collections;

namespace SWIFT.Localization
{
	public class ControlLocalizer : Dictionary
	{

		static private Dictionary m_OriginalStrings = new Dictionary();
		static private Dictionary m_Strings = null;

		public ControlLocalizer() { }

		static public Dictionary OriginalStrings { get { return m_OriginalStrings; } }
		static private Dictionary Strings { get { return SWIFT.Localization.Dictionary.Load (ref m_Strings, "Controls"); } }

		public static void Localize (Control control)
		{
			// Frame 1 is the caller, so a call from the AcronymTableCreateDialog constructor gives
			// the prefix "SWIFT.Acronyms.AcronymTableCreateDialog.".
			System.Diagnostics.StackFrame f = new System.Diagnostics.StackFrame (1, true);
			System.Reflection.MethodBase mb = f.GetMethod();
			Localize (mb.ReflectedType + ".", control);
		}

		private static void Localize (string prefix, Control control)
		{
			Panel p = new Panel();
			string typeName = p.GetType().FullName;

			string name = prefix;

			// A control with empty text adds no key and passes its prefix unchanged, so its name
			// does not appear in its children's keys. The form's own text makes the OK button's
			// key
			// "SWIFT.Acronyms.AcronymTableCreateDialog.AcronymTableCreateDialog.createAcronymTableOK".
			if (control.Text != "")
			{
				name += control.Name;
				prefix = name + ".";			// Proceed to children of this control using new dot-syntax prefix

				if (!OriginalStrings.Contains (name))
				{
					OriginalStrings.Add (name, control.Text, null);
					if (Strings.Contains (name)) { control.Text = Strings [name].Display; }
				}
			}

			// recursion
			IEnumerator it = control.Controls.GetEnumerator();
			while (it.MoveNext())
			{
				Control child = (Control)(it.Current);
				if (child.GetType().FullName.EndsWith (".UICore")) { continue; }			// certain controls can't have children

				Localize (prefix, child);
			}
		}
	} // class
} // namespace
