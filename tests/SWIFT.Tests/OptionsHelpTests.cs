// Jobs 9, 10, 11 and 19: Options and Setup (SWIFT.ini), Error, Help (the address handed to
// HtmlHelp, which libuser32.so appends to $SWIFT_HELP_LOG), and Word 2003 as the host. Options
// and Setup need a translator installation: one is registered for each test.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// Tests the Options and Setup dialogs, the SWIFT.ini they write, the ribbon key tip, the Error and
/// Help controls, and the Word 2003 menu, all through Harness. Each test gets its own installation
/// and data folder. It points SWIFT_HELP_LOG at help.log in that folder and keeps the ini's bytes
/// for Dispose to write back. Options hands only an OptionsDialog to the fill function; any other
/// dialog gets no answer and is cancelled. Fill functions answer nested message boxes themselves
/// with Harness.Answering. Ini checks trim each line and test presence only.
/// </summary>
public class OptionsHelpTests : IDisposable
{
	private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "options-tests-" + Guid.NewGuid().ToString("N"));
	private readonly TranslatorInstallation m_Installation;
	/// <summary>
	/// Read once per test instance, before any harness writes the ini.
	/// </summary>
	private readonly byte[] m_Ini = File.Exists(Harness.IniPath) ? File.ReadAllBytes(Harness.IniPath) : null;
	private readonly string m_HelpLog;
	/// <summary>
	/// The dll folder followed by "/" and a backslash path into the CHM, ending "::/". Each logged
	/// address is this prefix, the topic, then "&gt;" and a window name.
	/// </summary>
	private static readonly string Chm = Path.GetDirectoryName(typeof(SWIFT.AddinModule).Assembly.Location) + "/Documentation\\EN\\SWIFT.chm::/";

	public OptionsHelpTests()
	{
		m_Installation = new TranslatorInstallation(m_Dir);
		m_HelpLog = Path.Combine(m_Dir, "help.log");
		// This is process-wide, so the help hook logs into this test's folder. Dispose clears it
		// so later tests do not write here.
		Environment.SetEnvironmentVariable("SWIFT_HELP_LOG", m_HelpLog);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("SWIFT_HELP_LOG", null);
		if (m_Ini != null)
			File.WriteAllBytes(Harness.IniPath, m_Ini);
		m_Installation.Dispose();
		Directory.Delete(m_Dir, true);
	}

	private static string Ini(string user, string diagnostics = "")
	{
		// The user lines sit between the setup flag and [Diagnostics], and diagnostics is appended
		// at the end. Ini("") leaves an empty line in [User].
		return "[User]\nShowSetupAtStartup=False\n" + user + "\n[Diagnostics]\nStyleScannerThreading=No\n" + diagnostics;
	}

	private static string[] IniLines() { return File.ReadAllLines(Harness.IniPath).Select(l => l.Trim()).ToArray(); }

	/// <summary>
	/// Order and extra lines go unchecked: each expected line only has to appear somewhere among
	/// the trimmed lines.
	/// </summary>
	private static void AssertIni(params string[] lines)
	{
		string[] ini = IniLines();
		foreach (string line in lines)
			Assert.Contains(line, ini);
	}

	private static T Get<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true).Single(); }

	private static bool Checked(Form f, string name) { return Get<CheckBox>(f, name).Checked; }

	// Clicks a ribbon control (or runs the action) and lets fill handle the Options dialog it opens.
	private static void Options(Action click, Func<Form, string> fill)
	{
		// A non-Options dialog gets null, which Harness turns into Cancel.
		Harness.Answering(click, f => f is SWIFT.OptionsDialog ? fill(f) : null);
	}

	private static void F1(Control c)
	{
		// Raises HelpRequested the way pressing F1 would, by invoking the protected
		// OnHelpRequested with an empty point.
		typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new HelpEventArgs(Point.Empty) });
	}

	[Fact]
	public void SetupOkWritesTheIniRefreshesTheRibbonAndTheNextStartReadsItBack()
	{
		string saved;
		string[] templates = null;
		List<string> messages = null;
		// An empty ini deletes SWIFT.ini and resets SWIFT.Options, as on a first start.
		using (Harness h = Harness.Load(ini: ""))
		{
			Options(() => h.Host.Click("Setup"), f =>
			{
				ComboBox combo = Get<ComboBox>(f, "comboBoxBANATemplate");
				templates = combo.Items.Cast<string>().OrderBy(s => s).ToArray();
				Get<RadioButton>(f, "radioButtonBANA").PerformClick();
				Get<CheckBox>(f, "checkBoxAlwaysUseSelectionForDBT").Checked = true;
				Get<CheckBox>(f, "checkBoxOpenDBTInForeground").Checked = false;
				Get<CheckBox>(f, "checkBoxSaveSelectionFiles").Checked = false;
				Get<TextBox>(f, "textBoxBrailleRibbonKeystroke").Text = "k";
				combo.SelectedItem = "BANA Braille 2024.dotx";
				// OK is pressed from inside fill, and its two messages (keystroke, then template)
				// are answered here. Returning null afterwards only cancels the dialog if it is
				// still open and undecided.
				messages = Harness.Answering(Get<Button>(f, "buttonOK").PerformClick, "OK", "OK");
				return null;
			});
			// The items are sorted first, so the combo's own order is not tested.
			Assert.Equal(new[] { "BANA Braille 2017.dot", "BANA Braille 2024.dotx" }, templates);
			Assert.Equal(new[] { "SWIFT: You have changed the keystroke for the Braille ribbon. This change will not take effect until you close then reload Word.",
				"SWIFT: You have changed the default BANA template. If you want this change to affect your active documents, please re-select the correct template to use within the Braille ribbon." }, messages);
			// The key typed as "k" is stored as "K".
			AssertIni("UserType=1", "AlwaysUseSelectionForDBT=True", "OpenDBTInForeground=False", "SaveSelectionFiles=False", "ShowSetupAtStartup=False", "BrailleRibbonKeystroke=K", "BANATemplate=BANA Braille 2024.dotx");
			// Setup's OK refreshes the ribbon, so Setup hides and Options shows.
			Assert.False(h.Host.Find("Setup").Shown);
			Assert.True(h.Host.Find("Options").Shown);
			saved = File.ReadAllText(Harness.IniPath);
		}
		// Resetting the statics makes the second session show values read from the saved text, not
		// values left over from the first session.
		typeof(SWIFT.AddinModule).Assembly.GetType("SWIFT.Options").TypeInitializer.Invoke(null, null);
		using (Harness h = Harness.Load(saved))
		{
			Assert.Equal("K", h.Host.Find("BrailleTab").KeyTip);
			object[] shown = null;
			Options(() => h.Host.Click("Options"), f =>
			{
				shown = new object[] { Get<RadioButton>(f, "radioButtonBANA").Checked, Checked(f, "checkBoxAlwaysUseSelectionForDBT"), Checked(f, "checkBoxOpenDBTInForeground"),
					Get<TextBox>(f, "textBoxBrailleRibbonKeystroke").Text, Get<ComboBox>(f, "comboBoxBANATemplate").Text };
				// Changes followed by Cancel must leave the ini byte-equal to what was saved.
				Get<CheckBox>(f, "checkBoxShowRecommendedDBTStylesOnly").Checked = true;
				Get<RadioButton>(f, "radioButtonAllControls").PerformClick();
				return "Cancel";
			});
			Assert.Equal(new object[] { true, true, false, "K", "BANA Braille 2024.dotx" }, shown);
			Assert.Equal(saved, File.ReadAllText(Harness.IniPath));
		}
	}

	[Fact]
	public void LoadTakesDefaultsForBadValuesAndAMissingFileGetsTheCurrentSettings()
	{
		// This load only sets SWIFT's static options to non-default values. The next load must
		// replace its unreadable entries with defaults rather than keep these values.
		using (Harness.Load(Ini("UserType=1\nBrailleRibbonKeystroke=K\nOpenDBTInForeground=False\nShowRecommendedStyles=True\nBANATemplate=BANA Braille 2024.dotx")))
		{
		}
		// None of these values is valid. The expected result is: Setup shown, key B, Standard
		// user, OpenDBTInForeground true, recommended styles false and the 2017 template.
		using (Harness h = Harness.Load("[User]\nShowSetupAtStartup=no\nUserType=seven\nBrailleRibbonKeystroke=\nOpenDBTInForeground=0\nShowRecommendedStyles=1\nBANATemplate=\n"))
		{
			Assert.True(h.Host.Find("Setup").Shown);
			Assert.Equal("B", h.Host.Find("BrailleTab").KeyTip);
			object[] shown = null;
			Options(() => h.Host.Click("Setup"), f =>
			{
				shown = new object[] { Get<RadioButton>(f, "radioButtonStandard").Checked, Checked(f, "checkBoxOpenDBTInForeground"), Checked(f, "checkBoxShowRecommendedDBTStylesOnly"),
					Get<ComboBox>(f, "comboBoxBANATemplate").Text };
				return "Cancel";
			});
			Assert.Equal(new object[] { true, true, false, "BANA Braille 2017.dot" }, shown);
		}
		// Leaves UserType 0 and key Q in the statics for the session that follows.
		using (Harness.Load(Ini("UserType=0\nBrailleRibbonKeystroke=Q")))
		{
		}
		// With no file and no ini given, Load writes nothing. SWIFT must then create the file from
		// its current settings, which are UserType 0, Q and setup off.
		File.Delete(Harness.IniPath);
		using (Harness h = Harness.Load())
		{
			AssertIni("UserType=0", "BrailleRibbonKeystroke=Q", "ShowSetupAtStartup=False");
			Assert.Equal("Q", h.Host.Find("BrailleTab").KeyTip);
		}
	}

	// The stored number picks the radio button; OK stores the button's number.
	[Theory]
	[InlineData("0", "radioButtonAllControls", 0)]
	[InlineData("1", "radioButtonBANA", 1)]
	[InlineData("2", "radioButtonStandard", 2)]
	[InlineData("9", "radioButtonStandard", 2)]
	public void UserTypeNumbersGiveTheChoiceAndBack(string stored, string radio, int written)
	{
		using (Harness h = Harness.Load(Ini("UserType=" + stored)))
		{
			string chosen = null;
			Options(() => h.Host.Click("Options"), f =>
			{
				// Joining the names of all checked radios makes two checked radios fail. The
				// stored value 9, out of range, selects Standard, and OK then writes 2.
				chosen = string.Join(" ", new[] { "radioButtonAllControls", "radioButtonBANA", "radioButtonStandard" }.Where(r => Get<RadioButton>(f, r).Checked));
				return "OK";
			});
			Assert.Equal(radio, chosen);
			AssertIni("UserType=" + written);
		}
	}

	// Reset to Defaults writes at once (Cancel keeps it) and the dialog shows them; the ribbon key,
	// the BANA template and the setup flag stay.
	[Fact]
	public void ResetToDefaultsWritesTheDefaults()
	{
		using (Harness h = Harness.Load(Ini("ShowRecommendedStyles=True\nOpenDBTInForeground=False\nAlwaysUseSelectionForDBT=True\nUseClipboardForSelections=True\nUserType=1\nBrailleRibbonKeystroke=K\nBANATemplate=BANA Braille 2024.dotx",
			"ForceAdvancedWordTaskPanes=True\nSaveSelectionFiles=False\n")))
		{
			string before = File.ReadAllText(Harness.IniPath), afterNo = null;
			List<string> seen = new List<string>();
			bool[] boxes = null;
			Options(() => h.Host.Click("Options"), f =>
			{
				// Answering No leaves the file as it was. Answering Yes writes the defaults at
				// once, and the later Cancel does not undo them.
				seen.AddRange(Harness.Answering(Get<Button>(f, "buttonReset").PerformClick, "No"));
				afterNo = File.ReadAllText(Harness.IniPath);
				seen.AddRange(Harness.Answering(Get<Button>(f, "buttonReset").PerformClick, "Yes"));
				boxes = new[] { "checkBoxShowRecommendedDBTStylesOnly", "checkBoxOpenDBTInForeground", "checkBoxAlwaysUseSelectionForDBT", "checkBoxSaveSelectionFiles", "checkBoxUseClipboard" }.Select(b => Checked(f, b))
					.Concat(new[] { Get<RadioButton>(f, "radioButtonStandard").Checked }).ToArray();
				return "Cancel";
			});
			Assert.Equal(before, afterNo);
			Assert.Equal(Enumerable.Repeat("SWIFT: This will reset your options back to the default values. Are you sure that you want to continue?", 2), seen);
			// The booleans follow the box order and then Standard: for example, recommended styles
			// false, foreground true and Standard checked.
			Assert.Equal(new[] { false, true, false, true, false, true }, boxes);
			// The key, the template and the setup flag keep their values from before the reset.
			AssertIni("ShowRecommendedStyles=False", "OpenDBTInForeground=True", "AlwaysUseSelectionForDBT=False", "UseClipboardForSelections=False", "UserType=2",
				"ForceAdvancedWordTaskPanes=False", "SaveSelectionFiles=True", "BrailleRibbonKeystroke=K", "BANATemplate=BANA Braille 2024.dotx", "ShowSetupAtStartup=False");
		}
	}

	// Leaving the key box checks it; OK stores the key in capitals.
	[Theory]
	[InlineData("", "SWIFT: You must provide a single alphabetic character as a Braille ribbon keystroke")]
	[InlineData("1", "SWIFT: You are only allowed to provide an alphabet letter as a Braille ribbon keystroke")]
	[InlineData("x", "SWIFT: The letter X is reserved by Microsoft Word, so please choose another keystroke.")]
	[InlineData("k", null)]
	public void RibbonKeyMustBeOneLetterOtherThanX(string key, string message)
	{
		using (Harness h = Harness.Load(Ini("")))
		{
			List<string> seen = null;
			Options(() => h.Host.Click("Options"), f =>
			{
				TextBox box = Get<TextBox>(f, "textBoxBrailleRibbonKeystroke");
				box.Text = key;
				// ValidateChildren runs the key box's check. After a rejected key the box is set
				// back to "B", the unchanged default, so OK shows no keystroke message. With "k",
				// only OK's message appears, so seen holds exactly one text in every case.
				seen = Harness.Answering(() => f.ValidateChildren(), "OK");
				if (message != null)
					box.Text = "B";
				seen.AddRange(Harness.Answering(Get<Button>(f, "buttonOK").PerformClick, "OK"));
				return null;
			});
			Assert.Equal(message ?? "SWIFT: You have changed the keystroke for the Braille ribbon. This change will not take effect until you close then reload Word.", Assert.Single(seen));
			AssertIni("BrailleRibbonKeystroke=" + (message == null ? "K" : "B"));
		}
	}

	/// <summary>
	/// An IRibbonUI whose Invalidate throws. Its message is the text the Error control is expected
	/// to report.
	/// </summary>
	private sealed class FailingRibbon : IRibbonUI
	{
		public void Invalidate() { throw new COMException("The ribbon is not available."); }
	}

	// Word 2003 always has the Error item; the ribbon shows Error only after a load error.
	[Fact]
	public void ErrorShowsTheLoadErrorOrThatNoneWasRecorded()
	{
		using (Harness h = Harness.Load(Ini(""), word2003: true))
			Assert.Equal(new[] { "SWIFT: Unable to retrieve the error information." }, h.ClickBar("Braille > Error", "OK"));
		using (Harness h = Harness.Load(Ini("")))
		{
			Assert.False(h.Host.Find("Error").Shown);
			// The failing ribbon is loaded first. The module then reconnects and gets a working
			// ribbon, so Refresh can show Error while GroupTranslator stays hidden.
			h.Module.CallbackOnRibbonLoaded(new FailingRibbon());
			h.Module.ConnectToHost(h.App);
			h.Module.CallbackOnRibbonLoaded(new ADXRibbonUI());
			h.Host.Refresh();
			Assert.True(h.Host.Find("Error").Shown);
			Assert.False(h.Host.Find("GroupTranslator").Shown);
			Assert.Equal(new[] { "SWIFT: The ribbon is not available." }, h.Click("Error", "OK"));
		}
	}

	[Fact]
	public void HelpHandsOverTheIntroductionATopicOrABookmark()
	{
		using (Harness h = Harness.Load(Ini("")))
		{
			h.Click("Help");
			h.Click("HelpStyleMap");
			Options(() => h.Host.Click("Options"), f =>
			{
				F1(Get<RadioButton>(f, "radioButtonBANA"));
				F1(Get<TextBox>(f, "textBoxUserTypeDescription"));
				return "Cancel";
			});
			// Lines are expected in click order. Help and HelpStyleMap give their topics. F1 on
			// the BANA radio adds the #bana bookmark, and F1 on the description box gives the
			// plain options topic.
			Assert.Equal(new[] { "Working_with_word/SWIFT/swift.htm", "Working_with_word/SWIFT/swift_style_map.htm", "working_with_word/SWIFT/swift_options.htm#bana", "working_with_word/SWIFT/swift_options.htm" }
				.Select(a => Chm + a + ">Fenmeno New Window"), File.ReadAllLines(m_HelpLog));
		}
	}

	// AdjustUIForUserType picks the menu items; Setup, Options and Help run from the menu and toolbar.
	[Theory]
	[InlineData(1, "Attach Template", "&Style Mapper")]
	[InlineData(2, "&Style Mapper", "Attach Template")]
	public void Word2003MenuFollowsTheUserTypeAndRunsTheJobs(int userType, string shown, string hidden)
	{
		// The setup flag is turned on so that Setup runs. Its OK must write the flag back as
		// False.
		using (Harness h = Harness.Load(Ini("UserType=" + userType).Replace("ShowSetupAtStartup=False", "ShowSetupAtStartup=True"), word2003: true))
		{
			// The main menu's first control is the Braille popup. Captions here are compared with
			// their '&' left in.
			ADXCommandBarControls menu = ((ADXCommandBarPopup)h.Host.CommandBars.OfType<ADXMainMenu>().Single().Controls[0]).Controls;
			Assert.True(menu.Single(c => c.Caption == shown).Visible);
			Assert.False(menu.Single(c => c.Caption == hidden).Visible);
			h.Open("Welcome.docx");
			Assert.StartsWith("SWIFT Options: ", Assert.Single(h.ClickBar("Braille > Setup", "OK")));
			AssertIni("ShowSetupAtStartup=False", "UserType=" + userType);
			// A single caption makes ClickBar search the top-level controls of every command bar,
			// not just the menu.
			Assert.StartsWith("SWIFT Options: ", Assert.Single(h.ClickBar("Options", "Cancel")));
			h.ClickBar("Help");
			Assert.Equal(new[] { Chm + "Working_with_word/SWIFT/swift.htm>Fenmeno New Window" }, File.ReadAllLines(m_HelpLog));
		}
	}

	[Fact]
	public void ForcedWord2003TaskPanesShowTheStyleMapAndTheAcronymTables()
	{
		// Forcing the panes with UserType 0 gives SWIFT.Styles.TaskPane and then
		// SWIFT.Acronyms.TaskPane, in the order the controls were clicked.
		using (Harness h = Harness.Load(Ini("UserType=0", "ForceAdvancedWordTaskPanes=True\n")))
		{
			h.Open("Welcome.docx");
			h.Click("StyleMapper");
			h.Click("AcronymTables");
			Assert.Equal(new[] { typeof(SWIFT.Styles.TaskPane), typeof(SWIFT.Acronyms.TaskPane) }, h.Host.TaskPanes.Select(p => p.Control.GetType()));
		}
	}
}
