// Stands in for the DBTDebug logging library: its log viewer window.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DBTDebug;
using DBTDebug.Logger;

namespace DBTServer
{
	/// <summary>
	/// Shows the log file MyLogger writes, only the entries at or below LogLevel. Reload reads the
	/// file again.
	/// </summary>
	public class LogViewer : Form
	{
		private readonly TextBox m_Text;
		private LogLevel m_LogLevel = LogLevel.TRACE;

		public LogViewer()
		{
			Text = "Log";
			Size = new Size(800, 500);
			m_Text = new TextBox();
			m_Text.Multiline = true;
			m_Text.ReadOnly = true;
			m_Text.WordWrap = false;
			m_Text.ScrollBars = ScrollBars.Both;
			m_Text.Font = new Font(FontFamily.GenericMonospace, 9f);
			m_Text.Dock = DockStyle.Fill;
			Button reload = new Button();
			reload.Text = "&Reload";
			reload.Dock = DockStyle.Bottom;
			reload.Click += delegate { Reload(); };
			Controls.Add(m_Text);
			Controls.Add(reload);
			Reload();
		}

		public LogLevel LogLevel
		{
			get { return m_LogLevel; }
			set
			{
				m_LogLevel = value;
				Reload();
			}
		}

		private void Reload()
		{
			string path = MyLogger.LogFilePath;
			Text = string.Format("Log {0} ({1})", path, m_LogLevel);
			if (!File.Exists(path))
			{
				m_Text.Text = "The log file " + path + " has not been written yet.";
				return;
			}
			StringBuilder shown = new StringBuilder();
			bool showEntry = false;
			string[] lines;
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (StreamReader reader = new StreamReader(stream))
			{
				lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
			}
			foreach (string line in lines)
			{
				LogLevel level;
				// Lines that do not start an entry continue the one before (an exception's stack).
				if (MyLogger.TryParseEntryLevel(line, out level))
					showEntry = level != LogLevel.LogNone && level <= m_LogLevel;
				if (showEntry)
					shown.Append(line).Append(Environment.NewLine);
			}
			m_Text.Text = shown.ToString();
		}
	}
}
