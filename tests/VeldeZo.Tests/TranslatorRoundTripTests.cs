using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using TorleRen;
using VeldeZo.SYRERIO;
using Xunit;

// The translator stand-in (stubs/Translator) installed in a registry entry and folders of its own,
// started by Connect, driven through the API as the add-in drives it.
public class TranslatorRoundTripTests : IDisposable
{
	private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "translator-tests-" + Guid.NewGuid().ToString("N"));
	private readonly string m_Name = "test-" + Guid.NewGuid().ToString("N");
	private readonly string m_Exe = Path.Combine(Path.GetDirectoryName(typeof(TranslatorRoundTripTests).Assembly.Location), "Translator.exe");
	private readonly string[] m_Env = { "SWIFT_USER32_DIR", "SWIFT_TRANSLATOR_OUT" };
	private readonly string[] m_SavedEnv;
	private Process m_Translator;

	[DllImport("user32.dll")]
	private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, UIntPtr wParam, IntPtr lParam);

	[DllImport("user32.dll", CharSet = CharSet.Auto)]
	private static extern IntPtr FindWindow(string cls, string title);

	[DllImport("user32.dll")]
	private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint pid);

	public TranslatorRoundTripTests()
	{
		m_SavedEnv = Array.ConvertAll(m_Env, Environment.GetEnvironmentVariable);
		Environment.SetEnvironmentVariable("SWIFT_USER32_DIR", Path.Combine(m_Dir, "windows"));
		Environment.SetEnvironmentVariable("SWIFT_TRANSLATOR_OUT", Path.Combine(m_Dir, "out"));
		Process install = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --install --name {1} --data \"{2}\" --package-date \"2099-12-31 23:59:59\"", m_Exe, m_Name, Path.Combine(m_Dir, "data"))) { UseShellExecute = false });
		install.WaitForExit();
		Assert.Equal(0, install.ExitCode);
	}

	public void Dispose()
	{
		uint pid;
		// The translator this test started, even when Connect failed after starting it.
		if (m_Translator == null && GetWindowThreadProcessId(FindWindow("DBTFrame", null), out pid) != 0)
			m_Translator = Process.GetProcessById((int)pid);
		if (m_Translator != null && !m_Translator.HasExited)
		{
			m_Translator.Kill();
			m_Translator.WaitForExit(5000);
		}
		Registry.LocalMachine.DeleteSubKeyTree(ObmetroInstallations.InstallationsKey + "\\" + m_Name, false);
		for (int i = 0; i < m_Env.Length; i++)
			Environment.SetEnvironmentVariable(m_Env[i], m_SavedEnv[i]);
		Directory.Delete(m_Dir, true);
	}

	[Fact]
	public async Task DocumentIsCreatedPrintedEmbossedAndClosed()
	{
		ObmetroInstallation installation = new ObmetroInstallations().Best(false);
		Assert.Equal(m_Exe, installation.ExeFile);
		Assert.True(Directory.Exists(installation.UserTemplateDir));
		Assert.Equal("Standard Literary", installation.DefaultTemplateFile.ShortName);
		ObmetroFrame frame = installation.Connect();
		m_Translator = frame.dbtProcess;
		frame.CreateMessengerDelegate = Encrypting;
		string styleMap = Path.Combine(installation.TemplateDir, "bana-ueb.mws");
		string copy = Path.Combine(m_Dir, "copy.tmp");
		File.WriteAllText(copy, DocumentText);

		Completion completion = new Completion();
		Assert.True(frame.CreateDocument(Path.Combine(m_Dir, "Report.docx"), copy, "BANA (UEB) Literary", styleMap, completion));
		string[] expected = { "[h1.] The title", "[para.] Body text." };
		Assert.Equal(expected, Output("Report.txt"));
		ObmetroDocument doc = completion.Document;
		Assert.True(doc.Emboss(null));
		Assert.Equal(expected, Output("Report.brf"));
		Assert.True(doc.Print(false, true, false, null));
		Assert.Equal(expected, Output("Report.prn"));
		doc.Dispose();

		// While a request runs (its copy is a pipe nobody writes yet) any other request is busy.
		string pipe = Path.Combine(m_Dir, "pipe");
		Process.Start("mkfifo", "\"" + pipe + "\"").WaitForExit();
		Task<bool> pending = Task.Run(() => frame.CreateDocument(Path.Combine(m_Dir, "Slow.docx"), pipe, "BANA (UEB) Literary", styleMap, null));
		long answer = 0;
		for (int i = 0; i < 100 && answer != 996; i++, Thread.Sleep(100))
			answer = (long)SendMessage(frame.hWnd, (uint)VeldeZo.SYRERIO.wm.OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_FRAME_IDENTIFY, (UIntPtr)12u, (IntPtr)1);
		Assert.Equal(996, answer);
		File.WriteAllText(pipe, DocumentText);
		Assert.True(await pending);
		Assert.Equal(expected, Output("Slow.txt"));
		frame.Close();
	}

	// Two styled paragraphs in the Word stand-in's document format (stubs/Office/DocumentFile.cs).
	private const string DocumentText = "WordStandIn 1\nStyle: Centered Heading|paragraph|base=Normal\nP: Centered Heading|The title\nP: Normal|Body \nR: Acronym|text\nR: |.\n";

	private string[] Output(string name)
	{
		return Array.FindAll(File.ReadAllLines(Path.Combine(m_Dir, "out", name)), line => !line.StartsWith("#"));
	}

	// As the add-in's messenger (AddinModule.DBT_CreateMessenger) encodes a request's words.
	private static ObmetroMessenger Encrypting(ObmetroWindow win, uint msg, UIntPtr wParam, IntPtr lParam)
	{
		if (msg >= ObmetroWindow.WM_APP + 100 && msg < ObmetroWindow.WM_APP + 1000)
		{
			for (int offset = 0; offset + 4 <= wParam.ToUInt32(); offset += 4)
			{
				IntPtr at = win.SharedMemory.InternalAtOffset(offset);
				Marshal.WriteInt32(at, Marshal.ReadInt32(at) ^ 0x734228 ^ win.hWnd.ToInt32() ^ (offset - 1) ^ lParam.ToInt32());
			}
		}
		return new ObmetroMessenger(win.hWnd, msg, wParam, lParam);
	}

	private sealed class Completion : IAsyncRequestCompletion
	{
		public ObmetroDocument Document;

		public void OnRequestSuccess(object oRequestProduct) { Document = (ObmetroDocument)oRequestProduct; }

		public void OnRequestFailure(uint uiResult, object oRequestProduct) { throw new Exception("request failed: " + uiResult); }

		public void OnRequestCompletionException(Exception e) { throw e; }
	}
}
