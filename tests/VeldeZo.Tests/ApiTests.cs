/*
 * These tests cover how translator installations are found from registry entries and how template
 * style names are looked up. Registrations empties the machine's installations key, saving each
 * subkey's values, and lets a test register its own entries with an exe path, package date,
 * autobuild flag and template location; its Dispose puts the saved entries back. Exe and template
 * files are written into a per-test temp folder so that the registered paths exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DBTDebug;
using Microsoft.Win32;
using VeldeZo.SYRERIO;
using Xunit;

// The tests change the machine's translator registrations: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh folder is created for each test instance and deleted recursively with everything in it.
/// </summary>
public class ApiTests : IDisposable
{
	private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "veldezo-tests-" + Guid.NewGuid().ToString("N"));

	public ApiTests()
	{
		Directory.CreateDirectory(m_Dir);
	}

	public void Dispose()
	{
		Directory.Delete(m_Dir, true);
	}

	private string Write(string name, string text)
	{
		string path = Path.Combine(m_Dir, name);
		System.IO.File.WriteAllText(path, text);
		return path;
	}

	[Fact]
	public void BestIsTheNewestValidInstallationAndAutobuildsOnlyWhenIncluded()
	{
		Write("t.dxtp", "ShortName=Test Template\n");
		using (Registrations reg = new Registrations())
		{
			reg.Add("Old", Write("old.exe", ""), "2016-01-01 00:00:00", false);
			reg.Add("New", Write("new.exe", ""), "2020-06-01 12:00:00", false, m_Dir, "t.dxtp");
			reg.Add("Auto", Write("auto.exe", ""), "2024-01-01 00:00:00", true);
			// Gone has the latest date but no file at its path, so Best skips it.
			reg.Add("Gone", Path.Combine(m_Dir, "missing.exe"), "2030-01-01 00:00:00", false);
			ObmetroInstallation best = new ObmetroInstallations().Best(false);
			// New wins even though Auto is newer, because Best(false) leaves the autobuild entry
			// out; Best(true) below picks Auto.
			Assert.Equal(Path.Combine(m_Dir, "new.exe"), best.ExeFile);
			// The default template is found from the entry's TemplateDir and DefaultTemplateFile,
			// and its ShortName comes from the ShortName= line.
			Assert.Equal("Test Template", best.DefaultTemplateFile.ShortName);
			Assert.Equal(Path.Combine(m_Dir, "auto.exe"), new ObmetroInstallations().Best(true).ExeFile);
		}
	}

	[Fact]
	public void NoValidInstallationGivesDBTException()
	{
		using (Registrations reg = new Registrations())
		{
			Assert.Throws<DBTException>(() => new ObmetroInstallations().Best(true));
			reg.Add("Gone", Path.Combine(m_Dir, "missing.exe"), "2030-01-01 00:00:00", false);
			// Both an empty key and one whose only entry has a missing exe throw.
			Assert.Throws<DBTException>(() => new ObmetroInstallations().Best(true));
		}
	}

	[Fact]
	public void TemplateStyleLookup()
	{
		// Each Style line gives name|start codes|flag, where R marks the style as recommended.
		string path = Write("bana.dxtp", "# test\nShortName=BANA (UEB)\nStyle=word:mws|bana-ueb|\nStyle=para|[pa]|R\nStyle=h1.|[h1]|R\n");
		ObmetroTemplateFile template = new ObmetroTemplateFile(null, path, (int)ObmetroTemplateFile.eLocation.USER_TEMPLATES);
		Assert.Equal("bana-ueb", template.StyleNames.Def("word:mws").StartCodes);
		Assert.True(template.StyleNames.Def("para").IsRecommended);
		// The lookup is exact: "h1." is defined, so "h1" without the dot finds nothing.
		Assert.Null(template.StyleNames.Def("h1"));
		Assert.Null(template.StyleNames.Def("missing"));
	}

	/// <summary>
	/// Hides the installations registered before (restored on Dispose) and registers test ones.
	/// </summary>
	private sealed class Registrations : IDisposable
	{
		/// <summary>
		/// This records whether the key existed before the constructor's CreateSubKey, so Dispose
		/// removes the key only if it was made here.
		/// </summary>
		private readonly bool m_RootExisted;
		private readonly Dictionary<string, Dictionary<string, object>> m_Saved = new Dictionary<string, Dictionary<string, object>>();

		public Registrations()
		{
			using (RegistryKey existing = Registry.LocalMachine.OpenSubKey(ObmetroInstallations.InstallationsKey))
				m_RootExisted = existing != null;
			using (RegistryKey root = Registry.LocalMachine.CreateSubKey(ObmetroInstallations.InstallationsKey))
			{
				// Every existing installation's values are copied into m_Saved and its key
				// deleted, so Best sees only the entries the test adds.
				foreach (string name in root.GetSubKeyNames())
				{
					Dictionary<string, object> values = new Dictionary<string, object>();
					using (RegistryKey key = root.OpenSubKey(name))
						foreach (string value in key.GetValueNames())
							values[value] = key.GetValue(value);
					m_Saved[name] = values;
					root.DeleteSubKeyTree(name);
				}
			}
		}

		public void Add(string name, string exeFile, string packageDate, bool autobuild, string templateDir = "", string defaultTemplate = "")
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ObmetroInstallations.InstallationsKey + "\\" + name))
			{
				key.SetValue("ExeFile", exeFile);
				key.SetValue("PackageDate", packageDate);
				// Autobuild is stored as the string "1" or "0".
				key.SetValue("Autobuild", autobuild ? "1" : "0");
				key.SetValue("TemplateDir", templateDir);
				key.SetValue("DefaultTemplateFile", defaultTemplate);
			}
		}

		public void Dispose()
		{
			using (RegistryKey root = Registry.LocalMachine.CreateSubKey(ObmetroInstallations.InstallationsKey))
			{
				// The test's own entries are removed first, then the saved ones are recreated with
				// their values.
				foreach (string name in root.GetSubKeyNames())
					root.DeleteSubKeyTree(name);
				foreach (KeyValuePair<string, Dictionary<string, object>> saved in m_Saved)
					using (RegistryKey key = root.CreateSubKey(saved.Key))
						foreach (KeyValuePair<string, object> value in saved.Value)
							key.SetValue(value.Key, value.Value);
			}
			if (!m_RootExisted)
				Registry.LocalMachine.DeleteSubKeyTree(ObmetroInstallations.InstallationsKey);
		}
	}
}
