/*
 * Asks the user to confirm, then creates a new visible Word document from the current document's
 * attached template. It fills that document with a title block, a notes section, one entry per
 * style of the new document, and the template's AutoText entries. Invoke drives the whole run and
 * writes everything through one Selection, mostly via AddParagraph, so the order of the calls is
 * the order of the output. DescribeColor, ColorName and AlignmentName turn Word enum values into
 * localized phrases for each style's details. Any exception during the run is caught in Invoke and
 * shown in a message box.
 */
using System;
using SWIFT.Localization;
using System.Windows.Forms;
using SWIFT.Word;
using word=SWIFT.Word;
using System.Reflection;

namespace SWIFT.Styles
{
	/// <summary>
	/// Writes a new document listing the styles of a document and some of their properties.
	/// </summary>
	public class WordStylesLister
	{

		/// <summary>
		/// Describe a color (WdColor).
		/// </summary>
		/// <param name="color">The color to describe.</param>
		private static string DescribeColor(SWIFT.Word.WdColor color)
		{
			// Automatic colour yields an empty string, so nothing is appended; the notes written
			// by Invoke already state that Automatic is the default colour.
			if(color == SWIFT.Word.WdColor.wdColorAutomatic)
			{
				return "";
			}

			// An empty name from ColorName means the value matched none of its named cases, so the
			// fallback below is used.
			string colorName = WordStylesLister.ColorName(color);
			if(colorName != "")
				return StringLocalizer.Format("; colour is {0}", colorName).Display;

			// Convert.ToString on the enum gives the member name when the value is a defined
			// member and the bare number otherwise, so colours outside the enum show as numbers.
			return StringLocalizer.Format("; user defined colour ({0})", Convert.ToString(color)).Display;
		}

		/// <summary>
		/// Get the name of a standard color (WdColor).
		/// </summary>
		/// <param name="color">The color for which to get a name.</param>
		/// <returns>The name of the color or an empty string for nonstandard colors.</returns>
		private static string ColorName(word.WdColor color)
		{
			// Each named case returns its localized display text; the default case returns an
			// empty string, which DescribeColor treats as a nonstandard colour.
			switch(color)
			{
				case word.WdColor.wdColorAqua:
					return StringLocalizer.Localize("aqua").Display;

				case word.WdColor.wdColorBlack:
					return StringLocalizer.Localize("black").Display;

				case word.WdColor.wdColorAutomatic:
					return StringLocalizer.Localize("automatic").Display;

				case word.WdColor.wdColorBlue:
					return StringLocalizer.Localize("blue").Display;

				case word.WdColor.wdColorBlueGray:
					return StringLocalizer.Localize("blue gray").Display;

				case word.WdColor.wdColorBrightGreen:
					return StringLocalizer.Localize("bright green").Display;

				case word.WdColor.wdColorBrown:
					return StringLocalizer.Localize("brown").Display;

				case word.WdColor.wdColorDarkBlue:
					return StringLocalizer.Localize("dark blue").Display;

				case word.WdColor.wdColorDarkGreen:
					return StringLocalizer.Localize("dark green").Display;

				case word.WdColor.wdColorDarkRed:
					return StringLocalizer.Localize("dark red").Display;

				case word.WdColor.wdColorDarkTeal:
					return StringLocalizer.Localize("dark teal").Display;

				case word.WdColor.wdColorDarkYellow:
					return StringLocalizer.Localize("dark yellow").Display;

				case word.WdColor.wdColorGold:
					return StringLocalizer.Localize("gold").Display;

				case word.WdColor.wdColorGray05:
					return StringLocalizer.Localize("gray 5%").Display;

				case word.WdColor.wdColorGray10:
					return StringLocalizer.Localize("gray 10%").Display;

				case word.WdColor.wdColorGray125:
					return StringLocalizer.Localize("gray 12.5%").Display;

				case word.WdColor.wdColorGray15:
					return StringLocalizer.Localize("gray 15%").Display;

				case word.WdColor.wdColorGray20:
					return StringLocalizer.Localize("gray 20%").Display;

				case word.WdColor.wdColorGray25:
					return StringLocalizer.Localize("gray 25%").Display;

				case word.WdColor.wdColorGray30:
					return StringLocalizer.Localize("gray 30%").Display;

				case word.WdColor.wdColorGray35:
					return StringLocalizer.Localize("gray 35%").Display;

				case word.WdColor.wdColorGray375:
					return StringLocalizer.Localize("gray 37.5%").Display;

				case word.WdColor.wdColorGray40:
					return StringLocalizer.Localize("gray 40%").Display;

				case word.WdColor.wdColorGray45:
					return StringLocalizer.Localize("gray 45%").Display;

				case word.WdColor.wdColorGray50:
					return StringLocalizer.Localize("gray 50%").Display;

				case word.WdColor.wdColorGray55:
					return StringLocalizer.Localize("gray 55%").Display;

				case word.WdColor.wdColorGray60:
					return StringLocalizer.Localize("gray 60%").Display;

				case word.WdColor.wdColorGray625:
					return StringLocalizer.Localize("gray 62.5%").Display;

				case word.WdColor.wdColorGray65:
					return StringLocalizer.Localize("gray 65%").Display;

				case word.WdColor.wdColorGray70:
					return StringLocalizer.Localize("gray 70%").Display;

				case word.WdColor.wdColorGray75:
					return StringLocalizer.Localize("gray 75%").Display;

				case word.WdColor.wdColorGray80:
					return  StringLocalizer.Localize("gray 80%").Display;

				case word.WdColor.wdColorGray85:
					return StringLocalizer.Localize("gray 85%").Display;

				case word.WdColor.wdColorGray875:
					return StringLocalizer.Localize("gray 87.5%").Display;

				case word.WdColor.wdColorGray90:
					return StringLocalizer.Localize("gray 90%").Display;

				case word.WdColor.wdColorGray95:
					return StringLocalizer.Localize("gray 95%").Display;

				case word.WdColor.wdColorGreen:
					return StringLocalizer.Localize("green").Display;

				case word.WdColor.wdColorIndigo:
					return StringLocalizer.Localize("indigo").Display;

				case word.WdColor.wdColorLavender:
					return StringLocalizer.Localize("lavender").Display;

				case word.WdColor.wdColorLightBlue:
					return StringLocalizer.Localize("light blue").Display;

				case word.WdColor.wdColorLightGreen:
					return StringLocalizer.Localize("light green").Display;

				case word.WdColor.wdColorLightOrange:
					return StringLocalizer.Localize("light orange").Display;

				case word.WdColor.wdColorLightTurquoise:
					return StringLocalizer.Localize("light turquoise").Display;

				case word.WdColor.wdColorLightYellow:
					return StringLocalizer.Localize("light yellow").Display;

				case word.WdColor.wdColorLime:
					return StringLocalizer.Localize("lime").Display;

				case word.WdColor.wdColorOliveGreen:
					return StringLocalizer.Localize("olive green").Display;

				case word.WdColor.wdColorOrange:
					return StringLocalizer.Localize("orange").Display;

				case word.WdColor.wdColorPaleBlue:
					return StringLocalizer.Localize("pale blue").Display;

				case word.WdColor.wdColorPink:
					return StringLocalizer.Localize("pink").Display;

				case word.WdColor.wdColorPlum:
					return StringLocalizer.Localize("plum").Display;

				case word.WdColor.wdColorRed:
					return StringLocalizer.Localize("red").Display;

				case word.WdColor.wdColorRose:
					return StringLocalizer.Localize("rose").Display;

				case word.WdColor.wdColorSeaGreen:
					return StringLocalizer.Localize("sea green").Display;

				case word.WdColor.wdColorSkyBlue:
					return StringLocalizer.Localize("sky blue").Display;

				case word.WdColor.wdColorTan:
					return StringLocalizer.Localize("tan").Display;

				case word.WdColor.wdColorTeal:
					return StringLocalizer.Localize("teal").Display;

				case word.WdColor.wdColorTurquoise:
					return StringLocalizer.Localize("turquoise").Display;

				case word.WdColor.wdColorViolet:
					return StringLocalizer.Localize("violet").Display;

				case word.WdColor.wdColorWhite:
					return StringLocalizer.Localize("white").Display;

				case word.WdColor.wdColorYellow:
					return StringLocalizer.Localize("yellow").Display;

				default:
					return "";
			}
		}
		
		/// <summary>
		/// Get a string equivalent for a WdParagraphAlignment.
		/// </summary>
		/// <param name="alignment">The alignment to describe.</param>
		private static string AlignmentName(word.WdParagraphAlignment alignment)
		{
			// Maps each listed alignment to a localized word; any other value reads "unknown"
			// rather than throwing.
			switch(alignment)
			{
				case SWIFT.Word.WdParagraphAlignment.wdAlignParagraphCenter:
					return StringLocalizer.Localize("centred").Display;

				case word.WdParagraphAlignment.wdAlignParagraphDistribute:
					return StringLocalizer.Localize("distributed").Display;

				case word.WdParagraphAlignment.wdAlignParagraphJustify:
					return StringLocalizer.Localize("justified").Display;

				case word.WdParagraphAlignment.wdAlignParagraphJustifyHi:
					return StringLocalizer.Localize("high justified").Display;

				case word.WdParagraphAlignment.wdAlignParagraphJustifyLow:
					return StringLocalizer.Localize("low justified").Display;

				case word.WdParagraphAlignment.wdAlignParagraphJustifyMed:
					return StringLocalizer.Localize("medium justified").Display;

				case word.WdParagraphAlignment.wdAlignParagraphLeft:
					return StringLocalizer.Localize("left justified").Display;

				case word.WdParagraphAlignment.wdAlignParagraphRight:
					return StringLocalizer.Localize("right justified").Display;

				default: return StringLocalizer.Localize("unknown").Display;
			}
		}

		/// <summary>
		/// Insert a paragraph with the specified properties into the document.
		/// </summary>
		/// <param name="sel">The selection to insert at.</param>
		/// <param name="strStyle">The style of the paragraph.</param>
		/// <param name="alignment">Paragraph alignment.</param>
		/// <param name="strText">Text of the paragraph.</param>
		private static void AddParagraph(Word.Selection sel, string strStyle, word.WdParagraphAlignment alignment, string strText)
		{
			// set_Style takes its argument by reference as an object, so the style name is boxed
			// into a local first.
			object style = strStyle;
			// The style and alignment are set before the text is typed so that the typed text
			// takes them on.
			sel.set_Style(ref style);
			sel.ParagraphFormat.Alignment = alignment;
			// TypeParagraph ends the paragraph, leaving the insertion point at the start of a
			// fresh paragraph, ready for the next AddParagraph call.
			sel.TypeText(strText);
			sel.TypeParagraph();
		}

		/// <summary>
		/// Main entry point.
		/// </summary>
		/// <param name="app">Word application.</param>
		/// <param name="docIn">Current document.</param>
		public static void Invoke(word._Application app, SWIFT.Word.Document docIn)
		{
			// Everything runs inside one try block, so any failure stops the listing at that
			// point.
			try
			{
				// Any answer other than Yes returns at once, before a document is created.
				switch (MessageBox.Show("Do you wish to create a new document, based on the current document , containing a list of Styles and some of their properties?",
					"Word Styles Lister", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					case DialogResult.Yes: break;
					default: return;
				}

                // Read once from Word's options and used only to choose inches or centimetres for
                // the indent values in the style details.
                bool inches = app.Options.MeasurementUnit == WdMeasurementUnits.wdInches;

				// Create a new document based on the current ones template.
				object template = docIn.get_AttachedTemplate().FullName;
				// These are the Add arguments in order: the template path, false so that the
				// result is a document rather than a template, Missing for the document type, and
				// true to make the window visible.
				object  newTemplate = false;
				object  docType0 = System.Reflection.Missing.Value;
				object  visible = true;
				// All later output goes to this new document; the current document is only read
				// for its template.
				Word.Document docOut = app.Documents.Add(ref template, ref newTemplate,	ref docType0, ref visible);

				// Get the count of styles to adjust the output description appropriately
				// in the subtitle: the styles listed below.
				int numStyles = docOut.Styles.Count;

				// Write the document.
				Word.Selection sel = docOut.ActiveWindow.Selection;
				
				// Delete anything in the document at this point.
				sel.WholeStory();
				// The Missing value is reused for both optional Delete arguments, so the call
				// removes whatever the template placed in the whole story.
				sel.Delete(ref docType0, ref docType0);

				// The title block is three centred paragraphs: a Heading 1 title, a Heading 2 line
				// and a Normal line with the style count.
				AddParagraph(sel, "Heading 1", WdParagraphAlignment.wdAlignParagraphCenter, 
					StringLocalizer.Localize("WORD STYLES LISTER").Display);
				AddParagraph(sel, "Heading 2", WdParagraphAlignment.wdAlignParagraphCenter, 
					StringLocalizer.Localize("Developed by DalreVel Systems Ltd").Display);					
				AddParagraph(sel, "Normal", WdParagraphAlignment.wdAlignParagraphCenter, 
					StringLocalizer.Format("Contains {0} styles", numStyles).Display);

				// Explain dependencies and some assumptions.
				sel.TypeParagraph();
				AddParagraph(sel, "Heading 3", WdParagraphAlignment.wdAlignParagraphLeft, StringLocalizer.Localize("Notes").Display);
				// Character 11 is a vertical tab, which Word treats as a line break inside a
				// paragraph, so each note, and later each detail line, stays in one paragraph.
				string vt = new string((char)(11), 1);  
				AddParagraph(sel, "Normal", word.WdParagraphAlignment.wdAlignParagraphLeft, 
					StringLocalizer.Localize("The following defaults apply to all styles, except where stated otherwise throughout the document.").Display + vt +
					StringLocalizer.Localize("Style Type is \"Paragraph\", except where \"(Character)\" appears after the style name.").Display + vt +
					StringLocalizer.Localize("Style is \"Built In\" except where specified as \"User Defined\".").Display + vt + 
					StringLocalizer.Localize("Font: bold is off; italic is off; underline is off; hidden is off; strike through is off.").Display + vt +
					StringLocalizer.Localize("Font colour default is \"Automatic\". Where the colour is 1 of 60 built-in colours, the name will be given; " +
							"for user defined colours, only its numerical value can be given.").Display + vt +
					StringLocalizer.Localize("\"Next Paragraph Style\" is only included where it differs from the current paragraph style.").Display + vt +
					StringLocalizer.Localize("Paragraph Formatting: indentation is 0; outline level is 10 (Body Text); " +
							"line spacing is single; space before is 0 points; space after is 0 points.").Display + vt
					);

				// Style numbers in the headings start at 1 and rise by one per style, in the order
				// the Styles collection yields them.
				int iStyleNo = 1;

				// This walks the styles of the new document. These come from the template and can
				// differ from the current document's; the subtitle counts these.
				foreach(Word.Style s in docOut.Styles)
				{
					// The heading text is built as number, dot, space, then the local style name,
					// for example "3. Heading 2".
					string strStyle = Convert.ToString(iStyleNo)+". ";

					strStyle += s.NameLocal;

					// Character styles get "(Character)" appended to the name.
					if (s.Type == Word.WdStyleType.wdStyleTypeCharacter)
					{
						// Character styles are marked here; paragraph styles carry no suffix,
						// matching the default described in the notes.
						strStyle += StringLocalizer.Localize(" (Character)").Display;
					}
					AddParagraph(sel, "Heading 3", WdParagraphAlignment.wdAlignParagraphLeft, strStyle);

					// These settings apply to the paragraph at the insertion point, which is the
					// one the style's details are typed into next.
					sel.ParagraphFormat.WidowControl = -1;  // -1 is Boolean TRUE
					sel.ParagraphFormat.KeepWithNext = 0;
					sel.ParagraphFormat.KeepTogether = -1;  // -1 is Boolean TRUE

					string  strDetails = "";

					// User defined?
					if(!s.BuiltIn)
					{
						// The flag is added only for user-defined styles; built-in styles get no
						// line, matching the default in the notes.
						strDetails = strDetails + 
							StringLocalizer.Localize("User defined").Display + vt;
					}

					// Based on another style?
					Word.Style baseStyle;
					baseStyle = (Style)s.get_BaseStyle();
					// The base style line is skipped when get_BaseStyle yields null or a style
					// with an empty local name.
					if(baseStyle != null)
					{
						if (baseStyle.NameLocal != "")
						{
							strDetails = strDetails +
								StringLocalizer.Format("Based on {0} style",baseStyle.NameLocal).Display + vt;
						}
					}
					// The font line has no leading separator; the later flags each begin with "; "
					// (or a space for sub/superscript) and all join onto this one line.
					strDetails += 
                        StringLocalizer.Format("Font: {0} {1} point", 
                            s.Font.Name, s.Font.Size).Display;

					// Typically, sub/superscript are padded out with spaces, e.g. "normal  sub".
					if(s.Font.Subscript != 0)
					{
						strDetails += StringLocalizer.Localize(" subscript").Display;
					}
					if(s.Font.Superscript != 0)
					{
						strDetails += StringLocalizer.Localize(" superscript").Display;
					}

					// Italic, bold?
					if(s.Font.Bold != 0)
					{
						strDetails += StringLocalizer.Localize("; Bold on").Display;
					}

					if(s.Font.Italic != 0)
					{
						strDetails += StringLocalizer.Localize("; Italic on").Display;
					}

					// Only values above zero count as underlined.
					if(s.Font.Underline > 0)
					{
						strDetails += StringLocalizer.Localize("; Underline on").Display;
					}

					if(s.Font.StrikeThrough != 0)
					{
						strDetails += StringLocalizer.Localize("; Strike Through on").Display;
					}

					if(s.Font.Hidden != 0)
					{
						strDetails += StringLocalizer.Localize("; Hidden on").Display;
					}


					if (s.Font.Color != SWIFT.Word.WdColor.wdColorAutomatic)
					{
						strDetails += WordStylesLister.DescribeColor(s.Font.Color);
					}
					// A line break always closes the font line, even when no flags were added.
					strDetails += vt;

					// Next paragraph style.
					Word.Style nextStyle;
					nextStyle = (Style)s.get_NextParagraphStyle();
					// The next-style line is written only when its name differs from the style's
					// own name, for example a Heading 1 whose next style is Normal.
					if(nextStyle.NameLocal != s.NameLocal)
					{
						strDetails = strDetails +
							StringLocalizer.Format("Next paragraph uses {0} style",nextStyle.NameLocal).Display + vt;
					}
					// Alignment, indent, outline level, spacing and space before and after are
					// listed only for paragraph styles.
					if (s.Type == Word.WdStyleType.wdStyleTypeParagraph)
					{
						// Some other paragraph properties.
						strDetails += StringLocalizer.Format("Paragraph format: alignment is {0}",
							AlignmentName(s.ParagraphFormat.Alignment)).Display;
						// Word gives indents in points, at 72 to the inch; for example, 36 points
						// prints as 0.5 inches, or as 36/72*2.54 = 1.27 cm.
						if (s.ParagraphFormat.LeftIndent > 0)
						{
							if (inches)
								strDetails += StringLocalizer.Format("; indent is {0} inches", 
									Convert.ToString(Math.Round(s.ParagraphFormat.LeftIndent/72d, 2))).Display;
							else
								strDetails += StringLocalizer.Format("; indent is {0} cm",
									Convert.ToString(Math.Round(s.ParagraphFormat.LeftIndent /72d*2.54, 2))).Display;
						}
						// Convert.ToString prints the enum member name for any level other than
						// body text, which is the default named in the notes.
						if (s.ParagraphFormat.OutlineLevel != Word.WdOutlineLevel.wdOutlineLevelBodyText)
						{
							strDetails += StringLocalizer.Format("; outline level is {0}",
								Convert.ToString(s.ParagraphFormat.OutlineLevel)).Display;
						}
						// The ratio of line spacing to font size stands in for a line count; for
						// example, 24 points at 12-point size gives 2 and is listed as about 2
						// lines. A ratio of 1 or less is left out as single spacing.
						if (s.ParagraphFormat.LineSpacing/s.Font.Size > 1)
						{
							strDetails += StringLocalizer.Format("; line spacing is {0} points ",
								Convert.ToString(s.ParagraphFormat.LineSpacing)).Display;
							strDetails += StringLocalizer.Format("(approx {0} lines)", 
								Convert.ToString(Math.Round((double)(s.ParagraphFormat.LineSpacing/s.Font.Size), 2))).Display;
						}
						// Space after and before are listed only when above zero and are given in
						// points and in lines of the font size; for example, 6 points at 12-point
						// size is about 0.5 lines.
						if (s.ParagraphFormat.SpaceAfter > 0)
						{
							strDetails += StringLocalizer.Format("; space after is {0} points, ",
								Convert.ToString(s.ParagraphFormat.SpaceAfter)).Display;
							strDetails += StringLocalizer.Format("(approx {0} lines)", 
								Convert.ToString(Math.Round((double)(s.ParagraphFormat.SpaceAfter/s.Font.Size), 2))).Display;
						}
						if (s.ParagraphFormat.SpaceBefore > 0)
						{
							strDetails += StringLocalizer.Format("; space Before is {0} points, ",
								Convert.ToString(s.ParagraphFormat.SpaceBefore)).Display;
							strDetails += StringLocalizer.Format("(approx {0} lines)", 
								Convert.ToString(Math.Round((double)(s.ParagraphFormat.SpaceBefore/s.Font.Size), 2))).Display;
						}
						// Paragraph styles get a closing line break here; character styles end on
						// the break written after the font or next-style line.
						strDetails += vt;
					}
					// The details go in one Normal paragraph, followed by an extra empty paragraph
					// as a gap before the next style's heading.
					AddParagraph(sel,"Normal", WdParagraphAlignment.wdAlignParagraphLeft, strDetails);
					sel.TypeParagraph();
					iStyleNo +=1;
				}

				// Now the autotext entries in the document's template
				IterateAutoTextEntries(docOut);

				// Tidy up and go home.
				sel.WholeStory();
                // With the whole story selected, paragraph numbering is stripped from every
                // paragraph written, and the cursor is then moved to the start of the document.
                object WdList = WdNumberType.wdNumberParagraph;
				sel.Range.ListFormat.RemoveNumbers(ref WdList);
				object wtStory = word.WdUnits.wdStory;
				object missing = System.Reflection.Missing.Value;
				sel.HomeKey(ref wtStory, ref missing);
			}

			catch(Exception retEx)
			{
				// Any failure part-way leaves the new document open with whatever was written up
				// to that point, and the error is shown.
				string strErr = retEx.Message;
				// The new document, if one was created, stays open with whatever had been written
				// before the exception.
				MessageBox.Show(strErr, "Word Styles Lister", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Describe autotext entries.
		/// </summary>
		/// <param name="doc">New document to write to.</param>
		private static void IterateAutoTextEntries(Document doc)
		{	
			// This is passed as the RichText argument of each Insert call and is reused for every
			// entry.
			object richText = 1;
			
			// Process autotext entries in the current template, if any.
			Word.Template template = (Word.Template)doc.get_AttachedTemplate();

			if (template.AutoTextEntries != null)
			{
				// Each entry gets a Heading 3 line with its name, the entry's own content inserted
				// at the selection, and then an empty Normal paragraph as a separator.
				foreach(AutoTextEntry entry in template.AutoTextEntries)
				{
					AddParagraph(doc.ActiveWindow.Selection, "Heading 3", WdParagraphAlignment.wdAlignParagraphLeft, 
						StringLocalizer.Localize("Autotext").Display + " " + entry.Name);
					// The entry is inserted at the selection's range after its heading, so its
					// content appears under that heading.
					entry.Insert(doc.ActiveWindow.Selection.Range, ref richText);
					AddParagraph(doc.ActiveWindow.Selection, "Normal", WdParagraphAlignment.wdAlignParagraphLeft, "");
				}
			}

		}
    }
}
