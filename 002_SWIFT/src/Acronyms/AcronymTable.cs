/*
 * Holds one named acronym table as an in-memory DataTable with an Acronym and a Meaning column,
 * keyed on the acronym. The table is built the first time DataTable is read and is then filled
 * from Directory/Name.xml. Adding, changing or deleting rows sets a dirty flag, which a successful
 * Save or Load clears and which the collection's SaveAll checks. Reading tries the XML form first
 * and then falls back to plain text with one acronym per line. Merge folds another table or file
 * into this one by key.
 */
using System.Data;
using System.IO;

// Project-based using clauses
using DBTDebug;
using DBTDebug.Logger;

namespace SWIFT.Acronyms
{
	public class AcronymTable
	{
		private string m_Name;
		private DataTable m_DataTable;
		private bool m_Dirty;

		/// <summary>
		/// The process-wide collection, built on first use; Directory and the Normal table are
		/// resolved through it.
		/// </summary>
		public static AcronymTableCollection Collection { get { return AcronymTableCollection.Get(); } }

		public AcronymTable (string name)
		{
			m_Name = name;
		}

		public DataTable DataTable
		{
			get
			{
				if (m_DataTable == null)
				{
					m_DataTable = new DataTable ("AcronymTableEntry");
					// Keys are compared with case, so "ABC" and "abc" are separate rows and
					// Rows.Find matches only the exact case.
					m_DataTable.CaseSensitive = true;
					m_DataTable.Columns.Add ("Acronym", typeof (string));
					m_DataTable.Columns.Add ("Meaning", typeof (string));

					DataColumn[] primaryKeyColumns = new DataColumn[1];
					// The primary key lets Rows.Find look rows up and lets DataTable.Merge update
					// rows with the same acronym instead of adding duplicates.
					primaryKeyColumns[0] = m_DataTable.Columns[0];
					m_DataTable.PrimaryKey = primaryKeyColumns;

					// The handlers are attached before Load, so rows added by Load mark the table
					// dirty until Load clears the flag on success.
					DataTable.RowChanged += new DataRowChangeEventHandler(OnRowChanged);
					DataTable.RowDeleted += new DataRowChangeEventHandler(OnRowChanged);

					Load();
				}
				return m_DataTable;
			}
		}

		public void OnRowChanged (object sender, DataRowChangeEventArgs e)
		{
			MyLogger.WriteDebugTraceEntry();
			m_Dirty = true;
			MyLogger.WriteDebugTraceExit();
		}

		public bool Dirty { get { return m_Dirty; } set { m_Dirty = value; } }

		public static string Extension { get { return ".xml"; } }
		public static string FileMatchPattern { get { return "*" + Extension; } }

		public string Name { get { return m_Name; } }
		public static string NormalName { get { return "Normal"; } }
		public static string NormalFileName { get { return NormalName + Extension; } }
		public string FileName { get { return m_Name + Extension; } }

		/// <summary>
		/// For example, a Directory of C:\T and a Name of Normal give C:\T\Normal.xml.
		/// </summary>
		public string FullName { get { return Directory + PathSep.ToString() + Name + Extension; } }

		public static string Directory { get { return Collection.Directory; } }
		private static char PathSep { get { return Path.DirectorySeparatorChar; } }

	// I/O

		public bool Write (string path)
		{
			try
			{
				// The stream is closed also when the write fails.
				using (FileStream oStream = new FileStream (path, FileMode.Create))
				{
				this.DataTable.WriteXml (oStream, XmlWriteMode.IgnoreSchema, true);
				oStream.Close();
				}
				return true;
			}
			catch { return false; }
		}

		public bool Save()
		{
			// Creates the table directory if it is missing, so the first save of a new table can
			// succeed. The flag stays set if the write fails.
			if (!System.IO.Directory.Exists (Directory)) { System.IO.Directory.CreateDirectory (Directory); }

			bool result = Write (FullName);
			if (result) { m_Dirty = false; }
			return result;
		}

		public bool Read (string path)
		{
			if (ReadXml (path)) { return true; }
			if (ReadClassic (path)) { return true; }
			return false;
		}

		private bool Merge (DataTable table)
		{
			// An empty source is skipped. This overload returns true in every case.
			if (table.Rows.Count > 0) { this.DataTable.Merge (table); }
			return true;
		}

		public bool Merge (AcronymTable table)
		{
			return Merge (table.DataTable);
		}

		public bool Merge (string path)
		{
			AcronymTable table = new AcronymTable ("");
			// Thanks to the short-circuit, the merge runs only if the file was read.
			return (table.Read (path)  &&  Merge (table));
		}

		public bool ReadXml (string path)
		{
			try
			{
				FileStream s = new FileStream (path, FileMode.Open);
				bool result = ReadXml (s);
				s.Close();
				return result;
			}
			catch { return false; }
		}

		public bool ReadXml (FileStream iStream)
		{
			try { this.DataTable.ReadXml (iStream); return true; }
			catch { return false; }
		}

		public bool ReadClassic (string path)
		{
			try
			{
				StreamReader s = new StreamReader (path);
				bool result = ReadClassic (s);
				s.Close();
				return result;
			}
			catch { return false; }
		}

		public bool ReadClassic (StreamReader iStream)
		{
			try
			{
				string[] value = new string[1];
				// Each line becomes a row with only the acronym and a null meaning. A repeated
				// acronym throws a constraint error, which ends the read with false. For "ABC",
				// "DEF", "ABC", the first two rows stay and the third fails.
				while ((value[0] = iStream.ReadLine()) != null)
				{
					object[] ovalue = value;
					this.DataTable.Rows.Add(ovalue);
				}
				return true;
			}
			catch { return false; }
		}

		public bool Load()
		{
			bool result = Read (FullName);
			if (result) { m_Dirty = false; }
			return result;
		}

		/// <summary>
		/// Adds an acronym with a null meaning; a duplicate or any other error is ignored.
		/// </summary>
		public void Add (string word)
		{
			try
			{
				string[] value = new string[1];
				value[0] = word;
				object[] ovalue = value;
				this.DataTable.Rows.Add (ovalue);
			}
			catch {}
		}
	} // class
} // namespace
