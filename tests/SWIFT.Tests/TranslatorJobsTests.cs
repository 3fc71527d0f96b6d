// Jobs 2-4: Open in DBT, Emboss Direct and Print Braille clicked on the ribbon (or the Word 2003
// menu) of the stand-in Word with SWIFT loaded; the document (or the selection) goes through the
// translator API to the translator stand-in, which writes it, each paragraph with its mapped
// style, to its output folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SWIFT.Styles;
using VeldeZo.SYRERIO;
using Xunit;

public class TranslatorJobsTests : IClassFixture<TranslatorJobsTests.Translator>
{
	// The translator stand-in registered as the newest installation, with its own folders, window
	// registry and output folder; the translator SWIFT starts is ended with the fixture.
	public sealed class Translator : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "translator-jobs-" + Guid.NewGuid().ToString("N"));
		private readonly TranslatorInstallation m_Installation;
		private static readonly string[] Env = { "SWIFT_USER32_DIR", "SWIFT_TRANSLATOR_OUT" };
		private readonly string[] m_SavedEnv = Array.ConvertAll(Env, Environment.GetEnvironmentVariable);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr FindWindow(string cls, string title);

		[DllImport("user32.dll")]
		private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint pid);

		public Translator()
		{
			Environment.SetEnvironmentVariable("SWIFT_USER32_DIR", Path.Combine(Dir, "windows"));
			Environment.SetEnvironmentVariable("SWIFT_TRANSLATOR_OUT", Out);
			m_Installation = new TranslatorInstallation(Path.Combine(Dir, "data"));
		}

		public string Out { get { return Path.Combine(Dir, "out"); } }

		public void Dispose()
		{
			uint pid;
			if (GetWindowThreadProcessId(FindWindow("DBTFrame", null), out pid) != 0)
			{
				Process translator = Process.GetProcessById((int)pid);
				translator.Kill();
				translator.WaitForExit(5000);
			}
			m_Installation.Dispose();
			for (int i = 0; i < Env.Length; i++)
				Environment.SetEnvironmentVariable(Env[i], m_SavedEnv[i]);
			Directory.Delete(Dir, true);
		}
	}

	private const string Ini = "[User]\nUserType=2\nShowSetupAtStartup=False\n[Diagnostics]\nStyleScannerThreading=No\n";
	// Two styled paragraphs in the Word stand-in's format; the standard template maps Heading 1 to h1.
	private const string Report = "WordStandIn 1\nP: Heading 1|The title\nP: Normal|Body text.\n";
	private static readonly string[] Mapped = { "[h1.] The title", "[para.] Body text." };
	private const string Selected = "SWIFT: You have selected content in this document.\nWhat would you like to ";

	private readonly Translator m_Translator;

	public TranslatorJobsTests(Translator translator)
	{
		m_Translator = translator;
		if (Directory.Exists(translator.Out))
			foreach (string file in Directory.GetFiles(translator.Out))
				File.Delete(file);
	}

	private string Write(string name, string text)
	{
		string path = Path.Combine(m_Translator.Dir, name);
		File.WriteAllText(path, text);
		return path;
	}

	// The paragraphs of the translator's output for the document (its name, "(Copy)" for a temp
	// copy, and ext), or null when there is none.
	private string[] Output(string doc, string ext)
	{
		string[] files = Directory.Exists(m_Translator.Out) ? Directory.GetFiles(m_Translator.Out, Path.GetFileNameWithoutExtension(doc) + "*" + ext) : new string[0];
		return files.Length == 0 ? null : File.ReadAllLines(files.Single()).Where(line => !line.StartsWith("#")).ToArray();
	}

	[Fact]
	public void OpenInDBTFromRibbonOrMenuSendsTheDocumentWithItsStylesMappedOrOnlyTheSelection()
	{
		using (Harness h = Harness.Load(Ini))
		{
			h.Open(Write("Report.docx", Report));
			Assert.Empty(h.Click("OpenInDBT"));
			Assert.Equal(Mapped, Output("Report", ".txt"));

			h.Select("Body text");
			Assert.Equal(new[] { Selected + "appear in DBT?" }, h.Click("OpenInDBT", "Selection"));
			Assert.Equal(new[] { "[para.] Body text" }, Output("Report", ".txt"));
			h.Click("OpenInDBT", "Cancel");
			Assert.Equal(new[] { "[para.] Body text" }, Output("Report", ".txt"));
		}
		using (Harness h = Harness.Load(Ini, word2003: true))
		{
			h.Open(Write("Memo.docx", Report));
			Assert.Empty(h.ClickBar("Braille > Fenmeno Braille"));
			Assert.Equal(Mapped, Output("Memo", ".txt"));
		}
	}

	[Theory]
	[InlineData("EmbossDirect", ".brf", "emboss?")]
	[InlineData("PrintBraille", ".prn", "print?")]
	public void EmbossAndPrintWriteTheirFilesOfTheDocumentOrTheSelection(string id, string ext, string question)
	{
		using (Harness h = Harness.Load(Ini))
		{
			h.Open(Write("Report.docx", Report));
			Assert.Empty(h.Click(id));
			Assert.Equal(Mapped, Output("Report", ext));

			h.Select("Body");
			Assert.Equal(new[] { Selected + question }, h.Click(id, "Selection"));
			Assert.Equal(new[] { "[para.] Body" }, Output("Report", ext));
			h.Click(id, "Document");
			Assert.Equal(Mapped, Output("Report", ext));
		}
	}

	[Fact]
	public void OnlyWordDocumentsAndNoEmptyOnesAreSent()
	{
		using (Harness h = Harness.Load(Ini))
		{
			h.Open("Plain Notes.txt");
			foreach (string id in new[] { "OpenInDBT", "EmbossDirect", "PrintBraille" })
				Assert.Equal(new[] { "SWIFT: SWIFT and DBT can only use .doc and .docx files." }, h.Click(id));

			h.Open(Write("Empty.docx", "WordStandIn 1\nP: Normal|\n"));
			Assert.Equal(new[] { "SWIFT: You cannot emboss an empty document." }, h.Click("EmbossDirect"));
			Assert.Equal(new[] { "SWIFT: You cannot print an empty document in Braille." }, h.Click("PrintBraille"));
			Assert.Equal(new[] { "SWIFT: Do you really want to open an empty document in DBT?" }, h.Click("OpenInDBT", "No"));
			Assert.Empty(Directory.Exists(m_Translator.Out) ? Directory.GetFiles(m_Translator.Out, "*.*").Where(f => !f.EndsWith(".log")) : new string[0]);
			h.Click("OpenInDBT", "Yes");
			Assert.Equal(new[] { "[para.] " }, Output("Empty", ".txt"));
		}
	}

	[Fact]
	public void UnsavedMappingIsSentAndKeptWithoutAQuestion()
	{
		using (Harness h = Harness.Load(Ini))
		{
			h.Open(Write("Report.docx", Report));
			UICore ui = StyleMapperTests.Pane(h);
			StyleMapperTests.Map(ui, "gridParagraph", "Heading 1", "title.");
			// The scanner stops, so only the send itself could change the document's map.
			Scanner.Stop();
			Assert.Empty(h.Click("OpenInDBT"));
			Assert.Equal(new[] { "[title.] The title", "[para.] Body text." }, Output("Report", ".txt"));
			Assert.Equal("title.", ui.StyleMap.FindDataRow("Heading 1")["DBTStyle"]);
			Assert.NotNull(ui.StyleMap.FindDataRow("Emphasis"));
		}
	}

	[Fact]
	public void MappedCharacterStyleShowsWithItsTranslatorStyle()
	{
		using (Harness h = Harness.Load(Ini))
		{
			h.Open(Write("Report.docx", Report + "R: Strong|bold\nR: Emphasis| words\n"));
			StyleMapperTests.Map(StyleMapperTests.Pane(h), "gridCharacter", "Strong", "emph");
			Assert.Empty(h.Click("OpenInDBT"));
			Assert.Equal(new[] { "[h1.] The title", "[para.] Body text.{emph|bold} words" }, Output("Report", ".txt"));
		}
	}

	[Fact]
	public void RefusedCreateGivesItsMessage()
	{
		using (Harness h = Harness.Load(Ini))
		{
			// The template SWIFT chose is renamed under it, so the translator knows no template by its name.
			string template = Path.Combine(SWIFT.AddinModule.DBT_Installation.UserTemplateDir, "renamed.dxtp");
			File.WriteAllText(template, "ShortName=Before\nStyle=para.|[pa]|R\n");
			h.Open(Write("Report.docx", Report));
			ComboBox box = StyleMapperTests.Find<ComboBox>(StyleMapperTests.Pane(h), "comboBoxTemplate");
			box.SelectedItem = box.Items.Cast<ObmetroTemplateFile>().Single(t => t.ShortName == "Before");
			File.WriteAllText(template, "ShortName=After\nStyle=para.|[pa]|R\n");
			Assert.StartsWith("SWIFT: Unable to create a DBT document.", Assert.Single(h.Click("OpenInDBT")));
			Assert.Null(Output("Report", ".txt"));
		}
	}

	// The temporary style map can't be written (its path is a folder): its message, and nothing is sent.
	[Fact]
	public void UnwritableTemporaryStyleMapSendsNothing()
	{
		string tempMap = Path.Combine(Path.GetTempPath(), "temp.mws");
		File.Delete(tempMap);
		Directory.CreateDirectory(tempMap);
		try
		{
			using (Harness h = Harness.Load(Ini))
			{
				h.Open(Write("Report.docx", Report));
				Assert.Contains("Unable to create the required temporary style map.", Assert.Single(h.Click("OpenInDBT", "OK")));
				Assert.Null(Output("Report", ".txt"));
			}
		}
		finally
		{
			Directory.Delete(tempMap);
		}
	}

	[Fact]
	public void BusyTranslatorGivesTheBusyMessage()
	{
		using (Harness h = Harness.Load(Ini))
		{
			h.Open(Write("Report.docx", Report));
			// Another request to the translator is under way: it waits in its messenger (the
			// add-in's, which encodes it) until released.
			ObmetroInstallation installation = new ObmetroInstallations().Best(false);
			ObmetroFrame frame = installation.Connect();
			ObmetroMessengerFactory encode = (ObmetroMessengerFactory)Delegate.CreateDelegate(typeof(ObmetroMessengerFactory), h.Module,
				typeof(SWIFT.AddinModule).GetMethod("DBT_CreateMessenger", BindingFlags.NonPublic | BindingFlags.Instance));
			ManualResetEvent sending = new ManualResetEvent(false), release = new ManualResetEvent(false);
			frame.CreateMessengerDelegate = (w, msg, wParam, lParam) => { sending.Set(); release.WaitOne(); return encode(w, msg, wParam, lParam); };
			bool created = false;
			Thread pending = new Thread(() => created = frame.CreateDocument(Path.Combine(m_Translator.Dir, "Slow.docx"), Write("Slow.tmp", Report), "Standard Literary", Path.Combine(installation.TemplateDir, "standard.mws"), null));
			pending.IsBackground = true;
			pending.Start();
			Assert.True(sending.WaitOne(10000));

			Assert.Equal(new[] { "SWIFT: DBT is busy. Please try again in a moment." }, h.Click("PrintBraille"));
			Assert.Null(Output("Report", ".prn"));
			release.Set();
			Assert.True(pending.Join(10000) && created);
			Assert.Equal(Mapped, Output("Slow", ".txt"));
			frame.Close();
			Assert.Empty(h.Click("PrintBraille"));
			Assert.Equal(Mapped, Output("Report", ".prn"));
		}
	}
}
