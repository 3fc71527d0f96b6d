// Job 1 (start): loading SWIFT gives the Braille tab from its ribbon XML with the placeholders
// filled, writes SWIFT.ini on a first start, and shows items by setup and user type.
using System.IO;
using AddinExpress.MSO;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartWritesIniAndShowsOnlySetup()
    {
        using (Harness h = Harness.Load(ini: ""))
        {
            Assert.Empty(h.Dialogs);
            // Harness.IniPath is read back after the load, and a first start must have written
            // ShowSetupAtStartup=True into it.
            Assert.Contains("ShowSetupAtStartup=True", File.ReadAllText(Harness.IniPath));
            Assert.Equal("Braille", h.Host.Find("BrailleTab").Label);
            Assert.Equal("B", h.Host.Find("BrailleTab").KeyTip);
            // The expected label is built from the add-in assembly's own version, so the test
            // follows whatever version the build stamps.
            Assert.Equal("SWIFT " + typeof(SWIFT.AddinModule).Assembly.GetName().Version, h.Host.Find("SWIFTVersion").Label);
            Assert.True(h.Host.Find("Setup").Shown);
            // Each id is also passed as the assertion message, so a failure names the item that
            // was shown.
            foreach (string id in new[] { "GroupTranslator", "GroupTemplate", "Options", "StyleMapper", "AcronymTables", "Error" })
                Assert.False(h.Host.Find(id).Shown, id);
            Assert.Empty(h.Host.CommandBars);
        }
    }

    [Theory]
    [InlineData(1, "GroupTemplate", "StyleMapper")]
    [InlineData(2, "StyleMapper", "GroupTemplate")]
    public void UserTypeChoosesTheItems(int userType, string shown, string hidden)
    {
        // The lines are separated by \n, and BrailleRibbonKeystroke=Y must come back as the tab's
        // key tip in place of the B seen on a first start.
        string ini = "[User]\nUserType=" + userType + "\nShowSetupAtStartup=False\nBrailleRibbonKeystroke=Y\n[Diagnostics]\nStyleScannerThreading=No\n";
        using (Harness h = Harness.Load(ini))
        {
            Assert.Empty(h.Dialogs);
            Assert.Equal("Y", h.Host.Find("BrailleTab").KeyTip);
            Assert.True(h.Host.Find(shown).Shown);
            Assert.False(h.Host.Find(hidden).Shown);
            // AcronymTables is shown only for user type 2, so with user type 1 the expected value
            // is false.
            Assert.Equal(userType == 2, h.Host.Find("AcronymTables").Shown);
            Assert.True(h.Host.Find("Options").Shown && h.Host.Find("GroupTranslator").Shown);
            Assert.False(h.Host.Find("Setup").Shown);
        }
    }

    [Fact]
    public void Word2003GetsTheBrailleMenuAndToolbar()
    {
        using (Harness h = Harness.Load(word2003: true))
        {
            // On the Word 2003 path the ribbon XML is empty and the Braille items come as command
            // bars instead: a main menu whose first control is captioned &Braille, and another bar
            // that has controls.
            Assert.Equal("", h.Host.RibbonXml);
            Assert.Contains(h.Host.CommandBars, b => b is ADXMainMenu && b.Controls[0].Caption == "&Braille");
            Assert.Contains(h.Host.CommandBars, b => !(b is ADXMainMenu) && b.Controls.Count > 0);
        }
    }
}
