// Stands in for Microsoft Word's window: the program users start (see ./start at the repository
// root). Loads the add-in (AddinHost) into a stand-in Word and opens the document named on the
// command line, or a new one.
//
//   mono Word.exe [--word2003] [document]
//   --word2003   start as Word 2003 (Application.Version "11.0"): no ribbon; the add-in's menus
//                and toolbars show instead
using System;
using System.Windows.Forms;
using WordApp = Microsoft.Office.Interop.Word.Application;

namespace Word
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string version = "16.0", path = null;
            foreach (string arg in args)
            {
                if (arg == "--word2003")
                    version = "11.0";
                else if (arg.StartsWith("--", StringComparison.Ordinal) || path != null)
                {
                    Console.Error.WriteLine("usage: Word.exe [--word2003] [document]");
                    return 2;
                }
                else
                    path = arg;
            }
            System.Windows.Forms.Application.EnableVisualStyles();
            WordApp app = new WordApp { Version = version };
            using (MainWindow window = new MainWindow(app))
            {
                window.LoadAddin();
                window.Shown += delegate
                {
                    try
                    {
                        if (path != null)
                            app.Documents.Open(path);
                        else
                        {
                            object m = System.Reflection.Missing.Value;
                            app.Documents.Add(ref m, ref m, ref m, ref m);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(window, ex.Message, "Word", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                };
                System.Windows.Forms.Application.Run(window);
            }
            return 0;
        }
    }
}
