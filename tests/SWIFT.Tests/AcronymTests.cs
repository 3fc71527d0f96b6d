// Jobs 6, 7 and 18: the Acronym Tables pane, Append Acronym and saving the tables on quit, from the
// ribbon of the stand-in Word with SWIFT loaded. The tables live in the UserAcronymTableDir of a
// translator installation registered for each test.
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using SWIFT.Acronyms;
using Xunit;

/// <summary>
/// Drives the acronym features through a Harness-loaded Word. Each test opens a document written in
/// the harness text format, clicks ribbon controls or pane buttons, and checks three things: the
/// pane's current table, the Acronym-styled runs, and the table files on disk. The constructor
/// registers a TranslatorInstallation on m_Dir and then clears SWIFT's static table collection, so
/// the tables are read from this test's folder. Dispose clears the collection before it deletes
/// that folder.
/// </summary>
public class AcronymTests : IDisposable
{
	private const string Ini = "[User]\nUserType=2\nShowSetupAtStartup=False\n[Diagnostics]\nStyleScannerThreading=No\n";
	private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "acronym-tests-" + Guid.NewGuid().ToString("N"));
	private readonly TranslatorInstallation m_Installation;

	public AcronymTests()
	{
		m_Installation = new TranslatorInstallation(m_Dir);
		// This must come after the registration, so that the next read of the collection finds
		// this test's installation rather than a collection cached by an earlier test.
		ForgetTables();
	}

	public void Dispose()
	{
		ForgetTables();
		m_Installation.Dispose();
		Directory.Delete(m_Dir, true);
	}

	// SWIFT reads the table folder once a process, from the installation found then: this test's.
	private static void ForgetTables()
	{
		// The field is static, so the target is null. GetField returns null if the field does not
		// exist, and SetValue would then throw.
		typeof(AcronymTableCollection).GetField("m_GlobalCollection", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	private string Table(string name) { return Path.Combine(m_Dir, "AcronymTables", name + ".xml"); }

	private string Doc(string text)
	{
		string path = Path.Combine(m_Dir, "Doc.docx");
		// Writes a header, an Acronym character style and one Normal paragraph. The text may add
		// runs of its own through "\nR: style|text" lines. Each call overwrites Doc.docx.
		File.WriteAllText(path, "WordStandIn 1\nStyle: Acronym|character|base=Default Paragraph Font\nP: Normal|" + text + "\n");
		return path;
	}

	// The first paragraph with each run in the Acronym style in brackets.
	private static string Marked(Harness h)
	{
		// Paragraphs is 1-based. TrimEnd drops the paragraph mark. For example, the runs "The ",
		// "NASA" (Acronym) and " and" give "The [NASA] and".
		return string.Concat(h.App.ActiveDocument.Paragraphs[1].Runs.Select(r => r.CharacterStyle == "Acronym" ? "[" + r.Text + "]" : r.Text)).TrimEnd('\r');
	}

	private static string[] Acronyms(AcronymTable table)
	{
		return table.DataTable.Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray();
	}

	private static UICore Pane(Harness h)
	{
		return (UICore)h.Host.TaskPanes.Single(p => p.Title == "Acronym Tables").Control;
	}

	private static T Find<T>(Control pane, string name) where T : Control { return (T)pane.Controls.Find(name, true).Single(); }

	// Clicks New in the pane and enters the name; gives the dialogs seen.
	private static string[] NewTable(UICore ui, string name)
	{
		// Every dialog is answered OK, and only the create dialog gets the name. Success gives one
		// dialog text; a refused name gives a second one, the error, at index 1.
		return Harness.Answering(Find<Button>(ui, "buttonNew").PerformClick, form =>
		{
			if (form is AcronymTableCreateDialog)
				Find<TextBox>(form, "createAcronymTableName").Text = name;
			return "OK";
		}).ToArray();
	}

	[Fact]
	public void NewTableAppendAndApplyMarkTheWordAndQuitSavesOnlyChangedTables()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Table("Normal")));
		File.WriteAllText(Table("Normal"), "NATO\n");        // the one-acronym-per-line format
		UICore ui;
		using (Harness h = Harness.Load(Ini))
		{
			h.Open(Doc("The NASA and ESA teams met NATO."));
			Assert.Empty(h.Click("AcronymTables"));
			ui = Pane(h);
			Assert.Equal(new[] { "NATO" }, Acronyms(ui.CurrentTable));
			Assert.Single(NewTable(ui, "Space"));
			Assert.Equal("Space", ui.CurrentTable.Name);
			Assert.True(File.Exists(Table("Space")));
			h.Select("NASA");
			Assert.Empty(h.Click("AppendAcronym"));
			// A selection that is not a word adds nothing, so the table still holds only NASA.
			h.Select(" and ");
			Assert.Empty(h.Click("AppendAcronym"));
			Assert.Equal(new[] { "NASA" }, Acronyms(ui.CurrentTable));
			// Apply marks words listed in either table: NASA from Space and NATO from Normal. ESA
			// is in neither and stays plain.
			Find<Button>(ui, "buttonApply").PerformClick();
			Assert.Equal("The [NASA] and ESA teams met [NATO].", Marked(h));
		}
		Assert.Equal(new[] { "NASA" }, Acronyms(new AcronymTable("Space")));
		Assert.Contains("<Acronym>NASA</Acronym>", File.ReadAllText(Table("Space")));
		// Normal is still in its line format, so quitting rewrote only the changed table.
		Assert.Equal("NATO\n", File.ReadAllText(Table("Normal")));
	}

	[Fact]
	public void ApplyMarksOnlyListedWordsNotYetMarked()
	{
		using (Harness h = Harness.Load(Ini))
		{
			h.Open(Doc("At NASA, Nasa and ESA met the \nR: Acronym|FBI\nR: | and the FBIS of NASA."));
			h.Click("AcronymTables");
			UICore ui = Pane(h);
			NewTable(ui, "Legal");
			ui.Add("NASA");
			ui.Add("FBI");
			Find<Button>(ui, "buttonApply").PerformClick();
			// "Nasa" and "FBIS" stay plain because the match is exact and whole-word. FBI was
			// already styled, so it shows up bracketed once.
			Assert.Equal("At [NASA], Nasa and ESA met the [FBI] and the FBIS of [NASA].", Marked(h));
		}
	}

	[Fact]
	public void NamesAreCheckedAndADuplicateAcronymIsIgnored()
	{
		using (Harness h = Harness.Load(Ini))
		{
			h.Open(Doc("UNESCO and UNESCO."));
			h.Select("UNESCO");
			Assert.Empty(h.Click("AppendAcronym"));       // the pane opens with Normal current
			UICore ui = Pane(h);
			// "UNESCO and " is 11 characters, so offsets 11 to 17 select the second UNESCO.
			// Appending it again leaves a single entry.
			h.Select(11, 17);
			h.Click("AppendAcronym");
			Assert.Equal(new[] { "UNESCO" }, Acronyms(ui.CurrentTable));
			Assert.Equal("Normal", ui.CurrentTable.Name);
			Assert.Contains("name", NewTable(ui, " ")[1]);
			Assert.Contains("already exists", NewTable(ui, "Normal")[1]);
			Assert.Equal("Normal", ui.CurrentTable.Name);
			Assert.Single(NewTable(ui, "Trip"));
			ui.Add("UN");
			// Save writes only the current table. Normal gets no file until quitting saves it.
			Find<Button>(ui, "buttonSave").PerformClick();
			Assert.Equal(new[] { "UN" }, Acronyms(new AcronymTable("Trip")));
			Assert.False(File.Exists(Table("Normal")));
		}
		Assert.Contains("<Acronym>UNESCO</Acronym>", File.ReadAllText(Table("Normal")));
	}
}
