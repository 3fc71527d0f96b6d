using System;
using System.Collections.Generic;
using DBTDebug;
using Microsoft.Win32;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// The translator installations registered on this machine, one key each under
	/// HKEY_LOCAL_MACHINE\SOFTWARE\Fenmeno\DBT\Installations (see ObmetroInstallation for the
	/// values). They are read again on every call.
	/// </summary>
	public class ObmetroInstallations : IObmetroInstallations
	{
		public const string InstallationsKey = @"SOFTWARE\Fenmeno\DBT\Installations";

		/// <summary>
		/// The valid installation with the newest package date; autobuilds only when
		/// bInclAutobuilds. Throws DBTException when there is none.
		/// </summary>
		public ObmetroInstallation Best(bool bInclAutobuilds)
		{
			ObmetroInstallation best = null;
			foreach (ObmetroInstallation installation in Read())
			{
				if (!installation.IsValid || (installation.IsAutobuild && !bInclAutobuilds) || !installation.HasPackageDate)
					continue;
				if (best == null || installation.PackageDate > best.PackageDate)
					best = installation;
			}
			if (best == null)
				throw new DBTException(string.Format("No valid translator installation{0} is registered under HKEY_LOCAL_MACHINE\\{1}.",
					bInclAutobuilds ? "" : " (other than autobuilds)", InstallationsKey));
			return best;
		}

		public ObmetroDocument FindDocument(long hWindow)
		{
			return ObmetroDocument.FindOpen(hWindow);
		}

		public ObmetroDocument FindDocument(int hWindow)
		{
			return ObmetroDocument.FindOpen(hWindow);
		}

		/// <summary>
		/// The installations in the order of their key names.
		/// </summary>
		private static List<ObmetroInstallation> Read()
		{
			List<ObmetroInstallation> installations = new List<ObmetroInstallation>();
			using (RegistryKey root = Registry.LocalMachine.OpenSubKey(InstallationsKey))
			{
				if (root == null)
					return installations;
				string[] names = root.GetSubKeyNames();
				Array.Sort(names, StringComparer.OrdinalIgnoreCase);
				foreach (string name in names)
				{
					using (RegistryKey key = root.OpenSubKey(name))
					{
						if (key != null)
							installations.Add(new ObmetroInstallation(key));
					}
				}
			}
			return installations;
		}
	}
}
