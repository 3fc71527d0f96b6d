// Job 5 (style mapper): Braille > Style Mapper shows the Style Map pane for the active document: its
// Word styles against the target template's translator styles, in use as the scanner finds them;
// the map is saved to the user template folder (.mws), follows the target template, and is read
// and written as .mws and XML.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SWIFT.Styles;
using VeldeZo.SYRERIO;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so every test gets its own temp folder, its own
/// translator installation under data and a freshly loaded Word. Dispose closes Word, then the
/// installation, then deletes the folder recursively.
/// </summary>
public class StyleMapperTests : IDisposable
{
	/// <summary>
	/// UserType=2 puts Style Mapper and AcronymTables on the ribbon, as StartTests checks, and
	/// setup is kept from showing.
	/// </summary>
	private const string Ini = "[User]\nUserType=2\nShowSetupAtStartup=False\n[Diagnostics]\nStyleScannerThreading=No\n";
	// A common map (read before the template's own) with an aggregate level, centering and an advanced block.
	private const string CommonMap = "BuiltIn \"Heading 1\"\n{\n  MappedName = \"h1\"\n  AggregateForward = IfSameName\n  AggregateBackward = IfSameName\n  Level = 2\n}\n"
		+ "BuiltIn \"Normal\"\n{\n  MappedName = \"para\"\n  IgnoreCentering = true\n}\nUser \"Poetry\"\n{\n  MappedName = \"para\"\n  IgnoreContents = true\n}\n";

	/// <summary>
	/// The "N" format gives the Guid as 32 hex digits with no hyphens, so each instance gets a
	/// folder name of its own.
	/// </summary>
	private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "style-mapper-" + Guid.NewGuid().ToString("N"));
	private readonly TranslatorInstallation m_Installation;
	private readonly Harness m_Word;

	public StyleMapperTests()
	{
		m_Installation = new TranslatorInstallation(Path.Combine(m_Dir, "data"));
		// The installation is created before Word loads, and Show later checks that the add-in's
		// user template folder is this installation's data\UserTemplates.
		m_Word = Harness.Load(Ini);
	}

	public void Dispose()
	{
		m_Word.Dispose();
		m_Installation.Dispose();
		Directory.Delete(m_Dir, true);
	}

	/// <summary>
	/// Save writes the map here, and the tests read this file to see what was saved.
	/// </summary>
	private string UserMap { get { return Path.Combine(m_Dir, "data", "UserTemplates", "standard.mws"); } }

	// Opens a document with these paragraphs and clicks Style Mapper; returns the pane once scanned.
	private UICore Show(string paragraphs)
	{
		string path = Path.Combine(m_Dir, "Report.docx");
		// The content is a header line, then a declaration of the paragraph style Centered Heading
		// based on Normal, then the caller's P: and R: lines. So every document holds a user style
		// that the standard template leaves unmapped.
		File.WriteAllText(path, "WordStandIn 1\nStyle: Centered Heading|paragraph|base=Normal\n" + paragraphs);
		m_Word.Open(path);
		UICore ui = Pane(m_Word);
		Assert.Equal(Path.GetDirectoryName(UserMap), SWIFT.AddinModule.DBT_Installation.UserTemplateDir);
		return ui;
	}

	// Clicks Style Mapper; returns the pane of the active window once scanned.
	internal static UICore Pane(Harness h)
	{
		// Click returns the texts of the dialogs it raised, so an empty result means the click
		// showed none.
		Assert.Empty(h.Click("StyleMapper"));
		// There is one pane per Word window, looked up by the active window.
		UICore ui = (UICore)h.Module.StyleMapPane[h.App.ActiveWindow].Control;
		// The wait ends once any paragraph row reads like "Heading 1|True|h1.", that is, once the
		// scanner has marked a style as in use.
		Until(() => Listed(ui, "gridParagraph").Any(r => r.Contains("|True|")));
		return ui;
	}

	internal static void Until(Func<bool> condition)
	{
		Stopwatch watch = Stopwatch.StartNew();
		// Between checks the loop sleeps 20 ms and pumps Windows messages, so pane updates posted
		// to the UI thread can run. After 15 s, about 750 rounds, it fails with "timed out".
		for (; !condition(); Thread.Sleep(20), Application.DoEvents())
			Assert.True(watch.ElapsedMilliseconds < 15000, "timed out");
	}

	internal static T Find<T>(Control ui, string name) where T : Control
	{
		// The search covers all nested controls, and Single throws on zero or several matches, so
		// each name looked up must occur once in the pane.
		return (T)ui.Controls.Find(name, true).Single();
	}

	// The rows a list shows, as "Word style|in use|translator style".
	internal static string[] Listed(UICore ui, string grid)
	{
		return Find<DataGridView>(ui, grid).Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells[0].Value, r.Cells[1].Value, r.Cells[2].Value)).ToArray();
	}

	internal static void Map(UICore ui, string grid, string style, string translatorStyle)
	{
		// This sets the translator-style cell of the one row whose Word style matches, and Single
		// throws if the style is missing or listed twice. The later tests show such an edit turns
		// the status to Modified.
		Find<DataGridView>(ui, grid).Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == style).Cells[2].Value = translatorStyle;
	}

	[Fact]
	public void ListsTheDocumentsStylesInUseAsTheDocumentChanges()
	{
		// P: lines are paragraphs and R: lines are runs, each written as style|text.
		UICore ui = Show("P: Heading 1|The title\nP: Centered Heading|Sub\nP: Normal|Body \nR: Strong|text\n");
		Assert.Equal("Standard Literary", Find<ComboBox>(ui, "comboBoxTemplate").Text);
		Assert.Equal("Default", Find<Label>(ui, "labelStatus").Text);
		string[] para = Listed(ui, "gridParagraph");
		Assert.Contains("Heading 1|True|h1.", para);
		// Heading 2 is listed with the template's mapping even though no paragraph uses it.
		Assert.Contains("Heading 2|False|h2.", para);
		Assert.Contains("Centered Heading|True|", para);
		Assert.Contains("Strong|True|", Listed(ui, "gridCharacter"));
		Assert.Contains("Emphasis|False|", Listed(ui, "gridCharacter"));

		object style = "Heading 2";
		// Word's Range.set_Style takes an object by ref, and Paragraphs is 1-based, so index 3 is
		// the Normal "Body " paragraph.
		m_Word.App.ActiveDocument.Paragraphs[3].Range.set_Style(ref style);
		Until(() => Listed(ui, "gridParagraph").Contains("Heading 2|True|h2."));

		Find<CheckBox>(ui, "checkBoxInUse").Checked = true;
		// Once the in-use filter is on, the unused Heading 3 row disappears.
		Assert.DoesNotContain("Heading 3|False|h3.", Listed(ui, "gridParagraph"));
		// Adding the unmapped filter also drops the mapped Heading 2, so only in-use rows with no
		// translator style, such as Centered Heading, remain.
		Find<CheckBox>(ui, "checkBoxUnmapped").Checked = true;
		para = Listed(ui, "gridParagraph");
		Assert.Contains("Centered Heading|True|", para);
		Assert.DoesNotContain("Heading 2|True|h2.", para);

		// Only the recommended translator styles of the list's own kind to choose from: pg is not one.
		Func<string, string[]> choices = grid => ((DataGridViewComboBoxColumn)Find<DataGridView>(ui, grid).Columns[2]).Items.Cast<string>().ToArray();
		Find<CheckBox>(ui, "checkBoxRecommended").Checked = false;
		Assert.Contains("pg.", choices("gridParagraph"));
		Find<CheckBox>(ui, "checkBoxRecommended").Checked = true;
		// The first choice is an empty entry, which leaves a style unmapped.
		Assert.Equal(new[] { "", "para.", "h1.", "h2.", "h3.", "title.", "list." }, choices("gridParagraph"));
		Assert.Equal(new[] { "", "emph", "acronym" }, choices("gridCharacter"));
	}

	[Fact]
	public void SavedMapIsInTheUserTemplateFolderAndReadsBackWhole()
	{
		// The common map is written before the pane opens so that it is read ahead of the
		// template's own map.
		File.WriteAllText(Path.Combine(m_Dir, "data", "CommonTemplates", "standard.mws"), CommonMap);
		UICore ui = Show("P: Heading 1|The title\nP: Centered Heading|Sub\n");
		Map(ui, "gridParagraph", "Centered Heading", "h2.");
		Assert.Equal("Modified", Find<Label>(ui, "labelStatus").Text);
		// Answering runs the click and presses OK on each dialog it raises, then returns their
		// texts; the single message here names the saved file.
		string saved = Assert.Single(Harness.Answering(Find<Button>(ui, "buttonSave").PerformClick, "OK"));
		Assert.Contains("standard.mws", saved);
		Assert.Equal("Default", Find<Label>(ui, "labelStatus").Text);
		// The grid value "h2." is saved in the classic file as MappedName = "h2", without the dot,
		// and reading it back at the next step restores "h2.".
		Assert.Contains("  MappedName = \"h2\"", File.ReadAllText(UserMap));

		StyleMap map = ui.StyleMap;
		Assert.True(map.ReadClassic(UserMap, false));
		Assert.Equal("h2.", map.FindDataRow("Centered Heading")["DBTStyle"]);
		// These values come from the common map's Heading 1 block: Level = 2 is kept as the string
		// "2", and AggregateForward/AggregateBackward = IfSameName reads back as IsAggregate true.
		Assert.Equal(new object[] { "h1.", "2", true }, new[] { "DBTStyle", "Level", "IsAggregate" }.Select(c => map.FindDataRow("Heading 1")[c]));
		Assert.Equal(true, map.FindDataRow("Normal")["Center"]);
		// The Poetry block uses IgnoreContents, so it gets no data row and is kept line for line
		// as advanced text instead.
		Assert.Null(map.FindDataRow("Poetry"));
		Assert.Equal(new[] { "User \"Poetry\"", "{", "  MappedName = \"para\"", "  IgnoreContents = true", "}" }, map.AdvancedEntriesClassicText);
	}

	[Fact]
	public void ChangingTheTargetTemplateLoadsItsMap()
	{
		UICore ui = Show("P: Heading 1|The title\n");
		Map(ui, "gridParagraph", "Heading 1", "title.");
		ComboBox box = Find<ComboBox>(ui, "comboBoxTemplate");
		// Selecting another template with an unsaved edit raises a question about unsaved changes;
		// "Yes" saves the edit into standard.mws, as the next checks show, and "OK" closes the
		// following dialog.
		var seen = Harness.Answering(() => box.SelectedItem = box.Items.Cast<ObmetroTemplateFile>().Single(t => t.ShortName == "BANA (UEB) Literary"), "Yes", "OK");
		Assert.Contains(seen, d => d.Contains("unsaved changes"));
		Assert.Contains("  MappedName = \"title\"", File.ReadAllText(UserMap));
		Assert.Equal("BANA (UEB) Literary", ui.StyleMap.CurrentTemplate.ShortName);
		Assert.Equal("Default", Find<Label>(ui, "labelStatus").Text);
		Assert.Equal("poetry.", ui.StyleMap.FindDataRow("Poetry")["DBTStyle"]);
		// After the switch, Heading 1 shows the new template's h1. mapping rather than the unsaved
		// title. edit.
		Until(() => Listed(ui, "gridParagraph").Contains("Heading 1|True|h1."));
	}

	[Fact]
	public void ImportedMapMapsTheDocumentsOwnStyles()
	{
		UICore ui = Show("P: Heading 1|The title\nP: Centered Heading|Sub\n");
		string file = Path.Combine(m_Dir, "exported.mws");
		// The file maps one BuiltIn style and one User style, so both kinds of entry are checked.
		File.WriteAllText(file, "BuiltIn \"Heading 1\"\n{\n  MappedName = \"title\"\n}\nUser \"Centered Heading\"\n{\n  MappedName = \"h2\"\n}\n");
		Harness.Answering(Find<Button>(ui, "buttonImport").PerformClick, form =>
		{
			// Mono's file dialog: the file name is its editable combo box.
			form.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
			return "Open";
		});
		Assert.Equal("Imported", Find<Label>(ui, "labelStatus").Text);
		Assert.Equal(new object[] { "title.", "h2." }, new[] { "Heading 1", "Centered Heading" }.Select(s => ui.StyleMap.FindDataRow(s)["DBTStyle"]));
		// The import adds no mapping for Heading 2, so it is listed with an empty translator
		// style.
		Until(() => Listed(ui, "gridParagraph").Contains("Heading 2|False|"));
	}

	[Fact]
	public void ClassicMapParseRules()
	{
		StyleMap map = Show("P: Heading 1|The title\n").StyleMap;
		string file = Path.Combine(m_Dir, "rules.mws");
		// The # lines are comments both at top level and inside a block, and the line "Bogus" in
		// the Normal block has no "=".
		File.WriteAllText(file, "# comment\nBuiltIn \"Heading 1\"\n{\n  # comment\n  MappedName = \"h1\"\n}\nUser \"Quote\"\n{\n  MappedName = \"para\"\n}\n"
			+ "BuiltIn \"Normal\"\n{\n  Bogus\n  MappedName = \"para\"\n}\nUser \"Poetry\"\n{\n  MappedName = \"list\"\n}\n");
		bool read = true;
		var seen = Harness.Answering(() => read = map.ReadClassic(file, false), "OK");
		// The read reports failure with a single message, yet the entries around the bad line
		// still land in the map. Quote, however, gets no row.
		Assert.False(read);
		Assert.Equal(new[] { "SWIFT: Unable to parse .mws file." }, seen);
		Assert.Equal("h1.", map.FindDataRow("Heading 1")["DBTStyle"]);
		Assert.Null(map.FindDataRow("Quote"));
		Assert.Equal("para.", map.FindDataRow("Normal")["DBTStyle"]);
		Assert.Equal("list.", map.FindDataRow("Poetry")["DBTStyle"]);
	}

	// A map file that can't be written gives its error, and the map is free again for the
	// scanner's thread. So is a user style read from a .mws, of no known type until a scan, in XML.
	[Fact]
	public void FailedWritesGiveTheErrorAndFreeTheMap()
	{
		UICore ui = Show("P: Heading 1|The title\n");
		// This runs a lookup on a pool thread and waits up to 5 s; false means the lookup never
		// finished because the map was still held.
		Func<bool> free = () => System.Threading.Tasks.Task.Run(() => ui.StyleMap.FindDataRow("Heading 1")).Wait(5000);
		// A folder at the map's own path makes the save fail.
		Directory.CreateDirectory(UserMap);
		string error = Assert.Single(Harness.Answering(Find<Button>(ui, "buttonSave").PerformClick, "OK"));
		Assert.True(free(), "the map stayed locked");
		Assert.Contains("standard.mws", error);
		Assert.Throws<DBTDebug.DBTException>(() => ui.StyleMap.WriteXml(UserMap));

		string file = Path.Combine(m_Dir, "user.mws");
		File.WriteAllText(file, "User \"Poetry\"\n{\n  MappedName = \"list\"\n}\n");
		Assert.True(ui.StyleMap.ReadClassic(file, false));
		// The Poetry entry read from the .mws has no style type yet, so WriteXml refuses it with
		// this message.
		Assert.Equal("Unknown style type found in style map", Assert.Throws<DBTDebug.DBTException>(() => ui.StyleMap.WriteXml(Path.Combine(m_Dir, "user.xml"))).Message);
		Assert.True(free(), "the map stayed locked");
	}

	[Fact]
	public void XmlMapIsWrittenAndReadBack()
	{
		File.WriteAllText(Path.Combine(m_Dir, "data", "CommonTemplates", "standard.mws"), CommonMap);
		UICore ui = Show("P: Normal|Body \nR: Strong|text\n");
		Map(ui, "gridCharacter", "Strong", "title.");
		string file = Path.Combine(m_Dir, "map.xml");
		Assert.True(ui.StyleMap.WriteXml(file));
		string xml = File.ReadAllText(file);
		// A paragraph style's map element carries level, aggregate and center, while a character
		// style's element (next line) carries only class and style.
		Assert.Contains("<map class=\"Heading 1\" style=\"h1.\" level=\"2\" aggregate=\"yes\" center=\"false\" />", xml);
		Assert.Contains("<map class=\"Strong\" style=\"title.\" />", xml);

		StyleMap map = ui.StyleMap;
		Assert.True(map.ReadAny(file, false));
		Assert.Equal(new object[] { "h1.", "2", true }, new[] { "DBTStyle", "Level", "IsAggregate" }.Select(c => map.FindDataRow("Heading 1")[c]));
		// The style type is stored in the row as the int value of the enum.
		Assert.Equal(new object[] { "title.", (int)StyleMapStyleType.STYLE_TYPE_CHAR }, new[] { "DBTStyle", "Type" }.Select(c => map.FindDataRow("Strong")[c]));
		Assert.Null(map.FindDataRow("Emphasis"));
	}
}
