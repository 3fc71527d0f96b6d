// Test harness: SWIFT loaded headless into the stand-in Word host (stubs/Word/AddinHost.cs) as Word
// loads it, with its dialogs answered. Shared by the SWIFT tests.
//
//   using (Harness h = Harness.Load())        SWIFT in a new stand-in Word "16.0", ribbon loaded
//   Harness.Load(ini, word2003)               SWIFT.ini holds ini first ("" = no SWIFT.ini: a first
//                                             start, SWIFT's static options back to their defaults);
//                                             word2003: Word "11.0", no ribbon, h.Host.CommandBars
//   h.App, h.Host, h.Module                   the Word Application, the AddinHost, SWIFT's AddinModule
//   h.Dialogs                                 every dialog this harness saw (load, open, clicks)
//   h.Open("BANA Literary.doc")               opens a sample by name (or any path): the active document
//   h.Select(start, end), h.Select("word")    sets the active window's selection (1st occurrence)
//   h.Click("Options", "Cancel")              clicks a ribbon control, pressing these buttons on the
//                                             dialogs it shows; gives their texts
//   h.ClickBar("Braille > Options", "OK")     Word 2003: clicks a menu or toolbar button by its
//                                             caption path, answering as Click does
//   Harness.Answering(action, "Yes", "OK")    runs action, pressing these buttons in turn on the
//                                             modal dialogs it shows; gives the dialogs' texts
//   Harness.Answering(action, form => "OK")   ... or lets a function fill in each dialog and name
//                                             its button; the function may call Answering for the
//                                             dialogs it opens (the dialog it answers is left alone)
//   Harness.IniPath                           SWIFT.ini beside SWIFT.dll
//   new TranslatorInstallation(data)          the translator stand-in registered as the newest
//                                             installation, its writable folders in data; Dispose
//                                             removes the registration
// A dialog's text is "<title>: <message>" (message boxes) or "<title>: <its labels>". Captions
// match without '&' and a trailing "..." or line break. A dialog with no answer left, or without
// the named button, is cancelled. Each harness works on its own copy of the stand-in Word data (Templates,
// Startup, Samples); Dispose quits Word (Quit reaches SWIFT), puts SWIFT.ini back, deletes the copy.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using Word;
using Xunit;
using WordApp = Microsoft.Office.Interop.Word.Application;

// SWIFT keeps its options in static fields and shares SWIFT.ini: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Harness : IDisposable
{
    public static readonly string IniPath = Path.Combine(Path.GetDirectoryName(typeof(SWIFT.AddinModule).Assembly.Location), "SWIFT.ini");

    private readonly string m_Data = Path.Combine(Path.GetTempPath(), "swift-tests-" + Guid.NewGuid().ToString("N"));
    private readonly byte[] m_Ini = File.Exists(IniPath) ? File.ReadAllBytes(IniPath) : null;

    public WordApp App { get; private set; }
    public AddinHost Host { get; private set; }
    public SWIFT.AddinModule Module { get { return (SWIFT.AddinModule)Host.Module; } }
    public readonly List<string> Dialogs = new List<string>();

    public static Harness Load(string ini = null, bool word2003 = false)
    {
        Harness h = new Harness();
        CopyFolder(Path.Combine(Path.GetDirectoryName(typeof(WordApp).Assembly.Location), "data"), h.m_Data);
        if (ini == "")
        {
            File.Delete(IniPath);
            typeof(SWIFT.AddinModule).Assembly.GetType("SWIFT.Options").TypeInitializer.Invoke(null, null);
        }
        else if (ini != null)
            File.WriteAllText(IniPath, ini);
        h.App = new WordApp(h.m_Data) { Version = word2003 ? "11.0" : "16.0" };
        h.Host = new AddinHost(h.App);
        h.Dialogs.AddRange(Answering(h.Host.Load));
        return h;
    }

    private static void CopyFolder(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from))
            CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    public Document Open(string name)
    {
        Document doc = null;
        Dialogs.AddRange(Answering(() => doc = App.Documents.Open(Path.Combine(m_Data, "Samples", name))));
        return doc;
    }

    public void Select(int start, int end) { App.ActiveWindow.Selection.SetRange(start, end); }

    public void Select(string text)
    {
        int at = App.ActiveDocument.Content.Text.IndexOf(text, StringComparison.Ordinal);
        Assert.True(at >= 0, "no '" + text + "' in the document");
        Select(at, at + text.Length);
    }

    public List<string> Click(string id, params string[] answers)
    {
        List<string> seen = Answering(() => Host.Click(id), answers);
        Dialogs.AddRange(seen);
        return seen;
    }

    public List<string> ClickBar(string path, params string[] answers)
    {
        string[] captions = path.Split(new[] { " > " }, StringSplitOptions.None);
        ADXCommandBarControls controls = null;
        ADXCommandBarButton button = null;
        foreach (ADXCommandBar bar in Host.CommandBars)
        {
            controls = bar.Controls;
            for (int i = 0; i < captions.Length && controls != null; i++)
            {
                ADXCommandBarControl c = controls.FirstOrDefault(x => x.Visible && Plain(x.Caption) == Plain(captions[i]));
                controls = c is ADXCommandBarPopup ? ((ADXCommandBarPopup)c).Controls : null;
                if (i == captions.Length - 1)
                    button = c as ADXCommandBarButton;
            }
            if (button != null)
                break;
        }
        Assert.True(button != null && button.Enabled, "no enabled button " + path);
        List<string> seen = Answering(button.PerformClick, answers);
        Dialogs.AddRange(seen);
        return seen;
    }

    private static string Plain(string caption)
    {
        return (caption ?? "").Replace("&", "").TrimEnd('.', ' ', '\r', '\n');
    }

    public static List<string> Answering(Action action, params string[] answers)
    {
        Queue<string> queue = new Queue<string>(answers);
        return Answering(action, form => queue.Count > 0 ? queue.Dequeue() : null);
    }

    private static readonly HashSet<Form> s_Answering = new HashSet<Form>();

    public static List<string> Answering(Action action, Func<Form, string> answer)
    {
        List<string> seen = new List<string>();
        HashSet<Form> done = new HashSet<Form>();
        using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
        {
            timer.Tick += delegate
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Modal || !form.Visible || s_Answering.Contains(form) || !done.Add(form))
                        continue;
                    s_Answering.Add(form);
                    try
                    {
                        seen.Add(TextOf(form));
                        Press(form, answer(form));
                    }
                    finally
                    {
                        s_Answering.Remove(form);
                    }
                }
            };
            timer.Start();
            action();
        }
        return seen;
    }

    private static void Press(Form form, string caption)
    {
        Button button = caption == null ? null : Controls(form).OfType<Button>().FirstOrDefault(b => Plain(b.Text) == Plain(caption));
        if (button != null)
            button.PerformClick();
        if (form.Visible && form.DialogResult == DialogResult.None)
            form.DialogResult = button != null && button.DialogResult != DialogResult.None ? button.DialogResult : DialogResult.Cancel;
    }

    private static IEnumerable<Control> Controls(Control parent)
    {
        foreach (Control c in parent.Controls)
        {
            yield return c;
            foreach (Control inner in Controls(c))
                yield return inner;
        }
    }

    private static string TextOf(Form form)
    {
        FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        string text = message != null ? (string)message.GetValue(form)
            : string.Join(" ", Controls(form).Where(c => c is Label || (c is TextBox && ((TextBox)c).ReadOnly)).Select(c => c.Text.Replace("&", "")));
        return form.Text + ": " + text;
    }

    public void Dispose()
    {
        try
        {
            Dialogs.AddRange(Answering(Host.Quit));
        }
        finally
        {
            if (m_Ini != null)
                File.WriteAllBytes(IniPath, m_Ini);
            else
                File.Delete(IniPath);
            try
            {
                Directory.Delete(m_Data, true);
            }
            catch (IOException)
            {
            }
        }
    }
}

public sealed class TranslatorInstallation : IDisposable
{
	private readonly string m_Name = "swift-" + Guid.NewGuid().ToString("N");

	public TranslatorInstallation(string data)
	{
		string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "../../../../../stubs/Translator/bin/Debug/net48/Translator.exe"));
		System.Diagnostics.Process p = System.Diagnostics.Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --install --name {1} --data \"{2}\" --package-date \"2099-12-31 23:59:59\"", exe, m_Name, data)) { UseShellExecute = false });
		p.WaitForExit();
		Assert.Equal(0, p.ExitCode);
	}

	public void Dispose()
	{
		Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Fenmeno\DBT\Installations\" + m_Name, false);
	}
}
