/*
 * Maps table names to AcronymTable objects and keeps one global instance, created on first Get.
 * When that instance is built, it registers one table per *.xml file in the user table directory
 * and always ensures a Normal table. Tables only load their rows when first used. SaveAll writes
 * only the dirty tables of the global instance.
 */
using SWIFT.Localization;
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using DBTDebug;

// Project-based using clauses
using DBTDebug.Logger;

namespace SWIFT.Acronyms
{
	public class AcronymTableCollection : DictionaryBase
	{
		static private AcronymTableCollection m_GlobalCollection;
		private string m_UserTableDir;

		static private AcronymTableCollection GlobalCollection { get
		{
			if (m_GlobalCollection == null)
			{
				// If no installation is available, the directory is null and Directory falls back
				// to the application data folder.
				if (AddinModule.DBT_Installation == null) { m_GlobalCollection = new AcronymTableCollection (null); }
				else { m_GlobalCollection = new AcronymTableCollection (AddinModule.DBT_Installation.UserAcronymTableDir); }
				m_GlobalCollection.AddAllUserTableFiles();
			}
			return m_GlobalCollection;
		}}

		public static AcronymTableCollection Get()
		{
			return GlobalCollection;
		}

		public AcronymTableCollection (string userAcronymTableDir)
		{
			m_UserTableDir = userAcronymTableDir;
		}

		/// <summary>
		/// When no user directory was given, the path under the roaming application data folder is
		/// used instead.
		/// </summary>
		public string Directory { get { if (m_UserTableDir != null) { return m_UserTableDir; } return System.Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData) + @"\Fenmeno\AcronymTables"; } }

		private void AddAllUserTableFiles()
		{
			// Files are scanned only when a user directory was given, so with the fallback folder
			// only Normal is registered.
			if (m_UserTableDir != null)
			{
				if (System.IO.Directory.Exists (Directory))
				{
					DirectoryInfo d = new DirectoryInfo (Directory);
					FileInfo[] files = d.GetFiles (AcronymTable.FileMatchPattern);
					foreach (FileInfo f in files)
					{
						string tableName = f.Name;
						// Strips the extension, so "Legal.xml" (9 characters) minus ".xml" (4)
						// gives the table name "Legal".
						tableName = tableName.Remove (tableName.Length - f.Extension.Length);
						CreateTable (tableName);
					}
				}
			}

			if (!this.Contains (AcronymTable.NormalName)) { CreateTable (AcronymTable.NormalName); }
		}

		public AcronymTable CreateTable (string name)
		{
			AcronymTable table = new AcronymTable (name);
			// DictionaryBase.Add throws if a table with this name already exists.
			this.Add (name, table);
			return table;
		}

		public static void SaveAll()
		{
			// Does nothing if the global collection was never built.
			if (m_GlobalCollection != null)
			{
				foreach (AcronymTable table in m_GlobalCollection.Values)
				{
					if (table.Dirty) { table.Save(); }
				}
			}
		}

		/// <summary>
		/// A missing name gives null rather than an exception.
		/// </summary>
		public AcronymTable this[string key] { get { return (AcronymTable)Dictionary[key]; }
											   set { Dictionary[key] = value; } }

		public ICollection Keys {get{return Dictionary.Keys;}}

		public ICollection Values {get{return Dictionary.Values;}}

		public void Add (string key, AcronymTable value) {Dictionary.Add(key, value);}

		public bool Contains (string key) {return Dictionary.Contains(key);}

		public void Remove (string key) {Dictionary.Remove(key);}
	} // class
} // namespace
