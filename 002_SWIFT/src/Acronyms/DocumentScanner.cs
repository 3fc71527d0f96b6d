/*
 * Applies a character style named "Acronym" to every word in a Word document that matches an
 * acronym from a table. Scan first copies the given table merged with the Normal table, then makes
 * sure the style exists. It then walks the selection word by word from the start of the story and
 * looks each trimmed word up by key. For each match it extends the selection over the acronym and
 * styles it. Any failure is rethrown as a DBTException.
 */
using System;
using System.Data;

// Project-based using clauses
using SWIFT;
using SWIFT.Word;

namespace SWIFT.Acronyms
{
	public class DocumentScanner
	{
		private	SWIFT.Word.Window	m_Window;
		private	SWIFT.Word.Document	m_Doc;

		/// <summary>
		/// These are boxed once as objects because the interop calls take them by ref.
		/// </summary>
		private object m_StyleName = DocumentScanner.AcronymStyleName;
		private object m_wdStory = SWIFT.Word.WdUnits.wdStory;
		private object m_wdWord = SWIFT.Word.WdUnits.wdWord;
		private object m_wdCharacter = SWIFT.Word.WdUnits.wdCharacter;
		private object m_wdMove = SWIFT.Word.WdMovementType.wdMove;
		private object m_wdExtend = SWIFT.Word.WdMovementType.wdExtend;

	// Constructors & Destructors

		public DocumentScanner (SWIFT.Word.Window window)
		{
			m_Window = window;
			m_Doc = window.Document;
		}

	// Accessor Methods

		public SWIFT.Word.Document Doc { get { return m_Doc; } }
		public SWIFT.Word.Window Window { get { return m_Window; } }
		private SWIFT.Word.Selection Selection { get { return Window.Selection; } }

	// EXECUTIVE METHODS

		public void Scan (AcronymTable table)
		{
			try { DoScan (table); }
			catch (Exception e) { throw new DBTDebug.DBTException (e.Message, e); }
		}

	// Style Methods

		private static string AcronymStyleName { get { return "Acronym"; } }
		private SWIFT.Word.Style AcronymStyle { get {
			// Styles.Item throws when the style is missing; the error is swallowed and turned into
			// null.
			try { return Doc.Styles.Item (ref m_StyleName); }
			catch {}
			return null;																} }

		public bool DocumentHasAcronymStyle () { return (AcronymStyle != null); }

		private string CharactersToString (SWIFT.Word.Characters chars)
		{
			string r = "";
			// Word collections start at 1, so the loop runs from 1 to Count inclusive.
			for (int i = 1; i <= chars.Count; i++) { r += chars.Item(i).Text; }
			return r;
		}

		public SWIFT.Word.Style EnsureDocumentHasAcronymStyle()
		{
			if (AcronymStyle == null)
			{
				object type = SWIFT.Word.WdStyleType.wdStyleTypeCharacter;
				// The style is created as a character style, so applying it changes only the
				// selected characters.
				Doc.Styles.Add ("Acronym", ref type);
			}

			return this.AcronymStyle;
		}

		private void DoScan (AcronymTable table)
		{
			long nApplied = 0;
			long moveResult;

		// get a copy of table merged with the Normal table

			AcronymTable tabletocopy = new AcronymTable ("");
			// Working on a copy keeps the merge from changing the given table or Normal.
			tabletocopy.Merge (table);
			// Normal is not merged into itself when it is the table being scanned.
			if (table.Name != AcronymTable.NormalName)
			{
				tabletocopy.Merge (AcronymTable.Collection[AcronymTable.NormalName]);
			}

			DataTable datatable = tabletocopy.DataTable;

			if (datatable.Rows.Count > 0)
			{
				this.EnsureDocumentHasAcronymStyle();
				Selection.HomeKey (ref this.m_wdStory, ref this.m_wdMove);
				do
				{
					object howMany0;

					// Words already in the Acronym style are skipped, so scanning again leaves
					// them as they are.
					if (Selection.get_StyleName().Equals (this.m_StyleName))
					{
					// this word is already styled: skip word
					}
					else
					{
						// Word includes the trailing space in a word, so "NATO " is trimmed to
						// "NATO" before the lookup.
						string s = CharactersToString (this.Selection.Words.Item (1).Characters).Trim();
						if (s != "")			// protect against empty string
						{
							DataRow dr = datatable.Rows.Find (s);
							if (dr != null)
							{
								// The selection is collapsed at the start of the word, so
								// extending by the key length (4 for "NATO") covers just the
								// acronym and not the space.
								object howMany = dr[0].ToString().Length;
								Selection.MoveRight (ref this.m_wdCharacter, ref howMany, ref this.m_wdExtend);
								Selection.set_Style (this.AcronymStyle);
								nApplied++;
							}
						}
					}

					howMany0 = 1;
					// MoveRight returns the number of words moved; 0 at the end of the story ends
					// the loop.
					moveResult = Selection.MoveRight (ref this.m_wdWord, ref howMany0, ref this.m_wdMove);
				} while (moveResult > (long) 0);

				// Leaves the cursor at the start of the document.
				Selection.HomeKey (ref this.m_wdStory, ref this.m_wdMove);
			}
		}
	} // class
} // namespace
