// Jobs 8 and 12-17: Choose Template, BANA styles, AutoText, reference page numbers, Reset, the
// translator template kept in the document, and the Word Styles Lister, clicked on the ribbon (and
// the Word 2003 menu) of the stand-in Word with SWIFT loaded.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// Exercises the BANA ribbon controls through Harness. Load builds each ini from a template file
/// name, a user type and an optional Word 2003 host. The tests open samples, click controls and
/// check several results: the attached template, the styles present, the paragraph and selection
/// styles, the inserted text, the DocumentTypeMenu label and which controls are shown. All tests
/// share one Translator fixture, so the installation is registered once and removed after the last
/// test.
/// </summary>
public class BanaTests : IClassFixture<BanaTests.Translator>
{
	// The translator stand-in registered as the newest installation, with folders of its own.
	public sealed class Translator : IDisposable
	{
		/// <summary>
		/// A single folder is shared by the whole class and deleted once in Dispose.
		/// </summary>
		private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "bana-tests-" + Guid.NewGuid().ToString("N"));
		private readonly TranslatorInstallation m_Installation;

		public Translator()
		{
			m_Installation = new TranslatorInstallation(m_Dir);
		}

		public void Dispose()
		{
			m_Installation.Dispose();
			Directory.Delete(m_Dir, true);
		}
	}

	private static Harness Load(string banaTemplate = "BANA Braille 2017.dot", int userType = 1, bool word2003 = false)
	{
		// The defaults are the 2017 .dot template, UserType 1 and the ribbon host. word2003
		// switches to the command-bar menu that ClickBar walks.
		return Harness.Load("[User]\nUserType=" + userType + "\nShowSetupAtStartup=False\nBANATemplate=" + banaTemplate + "\n[Diagnostics]\nStyleScannerThreading=No\n", word2003);
	}

	private static string Label(Harness h) { return h.Host.Find("DocumentTypeMenu").Label; }

	/// <summary>
	/// A null style yields null instead of failing the cast.
	/// </summary>
	private static string StyleName(object style) { return style == null ? null : ((Style)style).NameLocal; }

	private static string Paragraph(Harness h, int n) { return StyleName(h.App.ActiveDocument.Paragraphs[n].get_Style()); }

	private static string Selected(Harness h) { return StyleName(h.App.ActiveWindow.Selection.Range.get_Style()); }

	/// <summary>
	/// If any style name contains "Nemeth", the test takes that as a sign that a Nemeth template's
	/// styles are in the document.
	/// </summary>
	private static bool HasNemethStyles(Document doc) { return doc.Styles.Cast<Style>().Any(s => s.NameLocal.Contains("Nemeth")); }

	[Fact]
	public void ChooseTemplateAttachesTheBanaTemplateAndRefPageFollowsIt()
	{
		using (Harness h = Load())
		{
			Document doc = h.Open("BANA Math.docx");
			Assert.True(HasNemethStyles(doc));
			h.Click("AttachTemplateUEB");
			// Attaching replaces the document's styles: the Nemeth styles go, Cell 7 Heading
			// arrives, and the view switches to Normal view.
			Assert.Equal("BANA Braille 2017.dot", ((Template)doc.get_AttachedTemplate()).Name);
			Assert.False(HasNemethStyles(doc));
			Assert.Contains(doc.Styles.Cast<Style>(), s => s.NameLocal == "Cell 7 Heading");
			Assert.Equal(WdViewType.wdNormalView, doc.ActiveWindow.ActivePane.View.Type);
			Assert.Equal("BANA UEB", Label(h));
			// The paragraph style depends on the attached template type: RefPageNumber under UEB,
			// and RefPageNemeth after switching to UEB with Nemeth.
			h.Click("RefPageNumber");
			Assert.Equal("RefPageNumber", Paragraph(h, 1));

			h.Click("AttachTemplateUEBNemeth");
			Assert.True(HasNemethStyles(doc));
			Assert.Equal("BANA UEB with Nemeth", Label(h));
			h.Click("RefPageNumber");
			Assert.Equal("RefPageNemeth", Paragraph(h, 1));
			h.Select("Fractions");
			// The Embed variant styles the selection rather than the whole paragraph.
			h.Click("RefPageNumberEmbed");
			Assert.Equal("RefPageNemethEmbed", Selected(h));
		}
		using (Harness h = Load("BANA Braille 2026.dotx"))
		{
			Document doc = h.Open("Welcome.docx");
			// The template named in the ini is missing. The message names Word's startup and user
			// templates folders, and the document keeps Normal.dotm.
			Assert.Equal(new[] { "SWIFT: Unable to attach the BANA template, as the file BANA Braille 2026.dotx does not exist in " + h.App.Options.get_DefaultFilePath(WdDefaultFilePath.wdStartupPath) + " or " + h.App.Options.get_DefaultFilePath(WdDefaultFilePath.wdUserTemplatesPath) }, h.Click("AttachTemplateUEB", "OK"));
			Assert.Equal("Normal.dotm", ((Template)doc.get_AttachedTemplate()).Name);
		}
		using (Harness h = Load(word2003: true))
		{
			Document doc = h.Open("BANA Math.docx");
			// The same attach jobs, run from the Braille menu by caption path.
			h.ClickBar("Braille > Attach Template > BANA Literary");
			Assert.False(HasNemethStyles(doc));
			h.ClickBar("Braille > Attach Template > BANA Nemeth");
			Assert.True(HasNemethStyles(doc));
		}
	}

	// The label, and which BANA controls show, follow the translator template on a BANA Word
	// template; Standard users see none of them.
	[Theory]
	[InlineData("Welcome.docx", "AttachTemplateUEBNemeth", 1, "BANA UEB with Nemeth", "MenuNemethParagraphs MenuUEB CharNemethInlineUEB AutoTextMathMenu")]
	[InlineData("Welcome.docx", "AttachTemplateEBAE", 1, "BANA EBAE", "ParaPoetry MenuEBAE CharNoContractionsEBAE")]
	[InlineData("Welcome.docx", "AttachTemplateEBAENemeth", 1, "BANA EBAE Nemeth", "MenuNemethParagraphs MenuEBAE CharNemethInlineEBAE AutoTextMathMenu")]
	[InlineData("Welcome.docx", null, 1, "Choose Template", "-")]
	[InlineData("BANA Literary.doc", null, 2, "BANA EBAE", "-")]
	public void LabelAndBanaControlsFollowTheTemplate(string sample, string button, int userType, string label, string shown)
	{
		using (Harness h = Load(userType: userType))
		{
			h.Open(sample);
			if (button != null)
				h.Click(button);
			Assert.Equal(label, Label(h));
			string[] ids = { "ParaPoetry", "MenuNemethParagraphs", "MenuUEB", "CharNemethInlineUEB", "CharNoContractionsUEB", "MenuEBAE", "CharNemethInlineEBAE", "CharNoContractionsEBAE", "AutoTextMathMenu" };
			// A hidden group gives "-" whatever its controls say. Otherwise the shown ids are
			// joined in array order; for example, attaching EBAE gives "ParaPoetry MenuEBAE
			// CharNoContractionsEBAE".
			Assert.Equal(shown, h.Host.Find("GroupParagraphStyles").Shown ? string.Join(" ", ids.Where(id => h.Host.Find(id).Shown)) : "-");
		}
	}

	[Fact]
	public void StyleButtonsApplyTheStyleOfTheTemplateYear()
	{
		using (Harness h = Load("BANA Braille 2024.dotx"))
		{
			h.Open("Welcome.docx");
			h.Click("AttachTemplateUEB");
			h.Click("ParaPoetry");
			// With the 2024 template the button applies "Poetry Line". Later, with the 2017
			// default, the same button applies "Poetry".
			Assert.Equal("Poetry Line", Paragraph(h, 1));
			h.Select("UNESCO");
			h.Click("CharAcronym");
			Assert.Equal("Acronym", Selected(h));
			h.Click("ResetCharacterStyle");
			// After the character reset, the selection reads as the paragraph's Normal style.
			Assert.Equal("Normal", Selected(h));
		}
		using (Harness h = Load())
		{
			h.Open("BANA Literary.doc");
			h.Select("Chapter One");
			// Before any template is attached, Cell 7 Heading is missing. Exactly one message
			// appears, and paragraph 2 keeps its style.
			string message = Assert.Single(h.Click("ParaCell7Heading", "OK"));
			Assert.StartsWith("SWIFT: Style Cell 7 Heading does not exist in this document.", message);
			Assert.Equal("Centered Heading", Paragraph(h, 2));
			h.Click("AttachTemplateUEB");
			h.Click("ParaPoetry");
			Assert.Equal("Poetry", Paragraph(h, 2));
		}
	}

	[Fact]
	public void AutoTextButtonsInsertEntriesAndBuildingBlocks()
	{
		using (Harness h = Load())
		{
			Document doc = h.Open("BANA Literary.doc");
			h.Click("CodeNewPage");
			h.Click("ExactStart");
			Assert.StartsWith("<<new page>><<exact>>1\r", doc.Content.Text);
			h.Select("<<new page>>");
			// The inserted code carries the Translator Code character style.
			Assert.Equal("Translator Code", Selected(h));

			doc = h.Open("BANA Math.docx");
			h.Click("CodeNewPage");
			h.Click("CodeBlankLine");
			Assert.StartsWith("<<new page>><<blank line>>12\r", doc.Content.Text);
			// {AutoText} asks for the classic store only, which a 2024 template leaves empty.
			string message = Assert.Single(Harness.Answering(() => h.Module.RibbonInsertAutoTextAsDBTCode(new ADXRibbonControl("CodeBlankLine", "{AutoText}Blank Line", h.App.ActiveWindow)), "OK"));
			Assert.StartsWith("SWIFT: Autotext {AutoText}Blank Line does not exist in this document.", message);
			Assert.StartsWith("<<new page>><<blank line>>12\r", doc.Content.Text);
		}
	}

	[Fact]
	public void SavingKeepsTheTranslatorTemplateAndOpeningRestoresIt()
	{
		using (Harness h = Load())
		{
			Document doc = h.Open("Welcome.docx");
			// A document SWIFT has not given an ID has no style map yet.
			Assert.Null(SWIFT.Styles.StyleMap.GetForDocument(new SWIFT.Word.Document(new SWIFT.EntryGuard(), doc), false));
			h.Click("AttachTemplateEBAENemeth");
			doc.Save();
			string text = File.ReadAllText(doc.FullName);
			// Saving writes the chosen translator template into the file as a DBTTemplate string
			// property.
			Assert.Contains("\nProperty: DBTTemplate|String|bana-ebae-nemeth.dxtp\n", text);
			// The same document in a new Word session: SWIFT has no style map for it yet.
			string again = Path.Combine(Path.GetDirectoryName(doc.FullName), "Again.docx");
			// The replacement keeps the "Variable: SWIFT.StyleMap.GUID|" prefix through ${1} and
			// puts a new GUID after it. The label must then come from the stored property alone.
			File.WriteAllText(again, System.Text.RegularExpressions.Regex.Replace(text, @"(Variable: SWIFT\.StyleMap\.GUID\|).*", "${1}" + Guid.NewGuid()));
			h.Open(again);
			Assert.Equal("BANA EBAE Nemeth", Label(h));
		}
	}

	[Fact]
	public void WordStylesListerListsEveryStyleAndAutoText()
	{
		using (Harness h = Load())
		{
			h.Open("BANA Literary.doc");
			// Answering No creates nothing. Answering Yes adds a second document, which becomes
			// active, holding the list.
			Assert.Equal("Word Styles Lister: Do you wish to create a new document, based on the current document , containing a list of Styles and some of their properties?", Assert.Single(h.Click("WordStylesLister", "No")));
			Assert.Equal(1, h.App.Documents.Count);
			h.Click("WordStylesLister", "Yes");
			Assert.Equal(2, h.App.Documents.Count);
			string text = h.App.ActiveDocument.Content.Text;
			// Each style appears as its number and name, then properties separated by \v (Word's
			// manual line break), ending with \r. Character styles carry "(Character)".
			Assert.Contains(". Centered Heading\rUser defined\vBased on Normal style\vFont: Calibri 14 point; Bold on\vNext paragraph uses Normal style\vParagraph format: alignment is centred; outline level is wdOutlineLevel1; space after is 6 points, (approx 0.43 lines); space Before is 12 points, (approx 0.86 lines)\v\r", text);
			Assert.Contains(". Typeform Italic (Character)\rUser defined\vBased on Default Paragraph Font style\vFont: Calibri 11 point; Italic on\v\r", text);
			Assert.Contains(". Translator Code (Character)\rUser defined\vBased on Default Paragraph Font style\vFont: Courier New 11 point; colour is red\v\r", text);
			Assert.Contains("\rAutotext Emphasis Start\r<<emphasis>>", text);
		}
	}
}
