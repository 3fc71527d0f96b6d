using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DBTDebug;
using DBTDebug.Logger;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// The templates (*.dxtp) of an installation: those in TemplateDir, then CommonTemplateDir,
	/// then UserTemplateDir, each folder in file name order. A file that is not a template is left
	/// out (and logged).
	/// </summary>
	public class ObmetroTemplateFiles : IEnumerable<ObmetroTemplateFile>
	{
		private List<ObmetroTemplateFile> m_Files = new List<ObmetroTemplateFile>();

		internal ObmetroTemplateFiles(ObmetroInstallation installation)
		{
			Add(installation, ObmetroTemplateFile.eLocation.MY_DBT_TEMPLATES);
			Add(installation, ObmetroTemplateFile.eLocation.COMMON_TEMPLATES);
			Add(installation, ObmetroTemplateFile.eLocation.USER_TEMPLATES);
		}

		public IEnumerator<ObmetroTemplateFile> GetEnumerator()
		{
			return m_Files.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private void Add(ObmetroInstallation installation, ObmetroTemplateFile.eLocation location)
		{
			string folder = installation.TemplateFolder(location);
			if (folder.Length == 0 || !Directory.Exists(folder))
				return;
			string[] paths = Directory.GetFiles(folder, "*.dxtp");
			Array.Sort(paths, StringComparer.OrdinalIgnoreCase);
			foreach (string path in paths)
			{
				try
				{
					m_Files.Add(new ObmetroTemplateFile(installation, path, (int)location));
				}
				catch (DBTException e)
				{
					MyLogger.WriteDebugException(e);
				}
			}
		}
	}
}
