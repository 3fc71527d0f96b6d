using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Threading;

using DBTDebug;
using Logger = DBTDebug.Logger;
using Microsoft.Office.Interop;
using VeldeZo.SYRERIO;
using SWIFT.Localization;
using SWIFT.Word;


namespace SWIFT.Styles
{
	public class StyleMap
	{
		public static string STYLE_DATA_TABLE_NAME = "StyleDataTable";

        public static string ROOT_ELEMENT_NAME = "dbtstylemap";
        public static string NAME_ATTRIBUTE_NAME = "name";
        public static string MAP_ELEMENT_NAME = "map";
        public static string CLASS_ATTRIBUTE_NAME = "class";
        public static string STYLE_ATTRIBUTE_NAME = "style";
        public static string AGGREGATE_ATTRIBUTE_NAME = "aggregate";
        public static string CENTER_ATTRIBUTE_NAME = "center";
        public static string LEVEL_ATTRIBUTE_NAME = "level";

		private const string HEADER_COMMENT_NAME = "ObmetroSwiftHeaderComment";
		private const string MAPPING_PREFIX = "ObmetroSwift";
		private const char mapDelimiter = '|';
		/// <summary>
		/// This is the longest property value that WriteCustomDocumentProperties will store.
		/// </summary>
		private const int MAX_PROPERTY_LENGTH = 255;

		/// <summary>
		///  This is a local variable holding a value that indicates whether
		///  Style map is changed
		/// </summary>
		bool m_isDirty;

		/// <summary>
		/// This is created on first use by StyleMapCollection and maps a DocID to its StyleMap.
		/// </summary>
		static Hashtable m_StyleMapCollection = null;

		DataTable m_tableMappings;
		StyleMapDictionary m_advancedMappings = new StyleMapDictionary();

		/// <summary>
		/// Default, Imported and Unmodified are plain values, while Modified is the bit 0x10. They
		/// are assigned to DataDescription.
		/// </summary>
		public const int Default = 1;
		public const int Imported = 2;
		public const int Unmodified = 0;
		public const int Modified = 0x10;

		Hashtable m_taskPanes;

		ObmetroTemplateFile m_currentTemplate;

		int m_DataDescription = -1;
		string m_docID;

		/// <summary>
		/// Mutex ownership belongs to a thread, so each WaitOne must be matched by one ReleaseMutex
		/// on the same thread.
		/// </summary>
		System.Threading.Mutex m_Mutex;

		private StyleMap( string docID )
		{
			Init( docID, new DataTable() );
		}

		public string DocID
		{
			get { return m_docID; }
			set
			{
				// A null value is replaced by a new GUID string, so DocID is never null after
				// assignment.
				if ( value == null )
				{
					m_docID = System.Guid.NewGuid().ToString();
				}
				else
				{
					m_docID = value;
				}
			}
		}

		private void Init( string docID, DataTable tableMappings )
		{
		   m_Mutex = new Mutex();

			m_docID = docID;
			Dirty = false;
			m_taskPanes = new Hashtable();

			try
			{
				// The table columns must be defined before CurrentTemplate is set, because that
				// setter calls Revert, which loads rows into this table.
				m_tableMappings = tableMappings;

				StyleMapEntry.DefineTableColumns( m_tableMappings );

				CurrentTemplate = AddinModule.DBT_Installation.DefaultTemplateFile;
			}
			catch ( Exception e )
			{
				// Any failure during setup is rethrown as DBTException, with the original
				// exception kept as the inner exception.
				throw new DBTException( e.Message, e );
			}

		}

		public IEnumerable TaskPanes
		{
			get
			{
				return m_taskPanes.Keys;
			}
		}

		public void AddDisplayInstance( UICore pane )
		{
			// m_taskPanes is used as a set; only its keys matter, and each pane is added at most
			// once.
			if ( !m_taskPanes.Contains( pane ) )
			{
				m_taskPanes.Add( pane, null );
			}
		}

		public void RemoveDisplayInstance( UICore pane )
		{
			if ( m_taskPanes.Contains( pane ) )
			{
				m_taskPanes.Remove( pane );
			}
		}


		public int DataDescription
		{
			get { return m_DataDescription; }
			set
			{
				// Panes are notified only on an actual change, so repeated assignments of the same
				// value raise no events.
				if ( m_DataDescription != value )
				{
					m_DataDescription = value;
					foreach ( UICore taskPane in TaskPanes )
					{
						taskPane.OnDataDescriptionChanged();
					}
				}
			}
		}


		public ObmetroTemplateFile CurrentTemplate
		{
			get { return m_currentTemplate; }
			// Panes are told before the template changes and again after Revert has reloaded the
			// mappings for the new template. Assigning the same template does nothing.
			set
			{
				if ( m_currentTemplate != value )
				{
					foreach ( UICore taskPane in TaskPanes )
					{
						taskPane.OnTemplateChanging( value );
					}
					m_currentTemplate = value;
					Revert();
					foreach ( UICore taskPane in TaskPanes )
					{
						taskPane.OnTemplateChanged();
					}
				}
			}
		}


		/// <summary>
		/// 
		/// Revert the mapping to saved mappings.
		/// 
		/// </summary>
		public void Revert()
		{
			string fileBaseName = StyleMapForTemplate( m_currentTemplate );
			ReadAny( fileBaseName );

			// After a reload the data description is set to Default. Panes are notified only if
			// the value actually changes.
			DataDescription = StyleMap.Default;
		}

        /// <summary>
        /// Read the custom document properties from Word
        /// that represent style mapping data.
        /// </summary>
        /// <param name="strStyleMapping">
        /// This is the style mapping data from one of the custom
        /// properties. 
        /// </param>
        /// <returns></returns>
        private bool ReadDocumentStyleMapping(
            string strStyleMapping
            )
        {
            bool fSuccess = true;

            // This is a little primative but it works...
            // Check the incoming string to see if we need to deal with
            // the basic type mapping data of the "advanced" stuff.
            // I just take the easy way out and remember some state
            // as I strip out the tokens.
            string strStyleName = "";
            string strDBTStyleName = "";
            string strLevel = "";
            bool fAggregate = false;
            bool fAggregateForward = false;
            bool fAggregateBackward = false;
            bool fAdvanced = false;
            bool fBuiltin = false;
            bool fCenter = false;

            ArrayList arrayLines = new ArrayList();

            // The document property stores the .mws lines joined by '|'. Splitting on '|' recovers
            // the same line sequence that ReadClassic reads from a file.
            string[] rgStyleMapping = strStyleMapping.Split('|');

            // The mutex is released once after the loop. Per-entry failures are caught inside the
            // loop, so none of them can skip the release.
            this.m_Mutex.WaitOne();
            Logger.MyLogger.WriteMutexTrace("Mutex locked in ReadDocumentStyleMapping");
            foreach (string strOriginalStyleMapping in rgStyleMapping)
            {
                string strStyleMappingTemp =
                    strOriginalStyleMapping.Trim();

                // Here we are just going look for keyphrase at the beginning of each input 
                // line. Note that in this one legacy case we are reading classic format
                // that is embeeded in a larger string.

                if (strStyleMappingTemp.StartsWith("#" ) || strStyleMappingTemp == "" ) continue;

                char[] equal = { '=' };
                char[] quote = { '"' };

                string[] strs = strStyleMappingTemp.Split( equal );
                string strValue = null;
                int cParts = strs.GetUpperBound( 0 );
                if ( cParts > 0 )
                {
                    strValue = strs[ cParts ].Trim( );
                }

                // The "User" test stands apart from the else-if chain that follows. The Quote
                // check directly after it renames only a User block whose name is "Quote".
                if ( strStyleMappingTemp.StartsWith( "User" ) )
                {
                    strStyleName =
                        strStyleMappingTemp.Substring( 4 ).Trim().Trim( quote );
                    fBuiltin = false;
                    fAdvanced = false;
                    arrayLines.Clear();
                }
                // The remaining lines of the block fall through to the normal keyword branches.
                if ( strStyleMappingTemp.StartsWith( "User" ) && strStyleName == "Quote" )
                {
                    // Special hack! When Word can't understand the Builtin Quote style
                    // it actually changes that to User/Quote. We do not want to maintain
                    // that. So we make the style name unique so that we can discard it.
                    strStyleName = "Quote" + "###ShouldBeBuiltin";
                }
                else if ( strStyleMappingTemp.StartsWith( "BuiltIn" ) )
                {
                    strStyleName =
                        strStyleMappingTemp.Substring( 7 ).Trim().Trim( quote );
                    fBuiltin = true;
                    fAdvanced = false;
                    arrayLines.Clear();
                }
                else if ( strStyleMappingTemp == "AltText" ) // a BuiltIn name
                {
                    strStyleName = "AltText";
                    fBuiltin = true;
                    fAdvanced = true;
                    arrayLines.Clear();
                }
                else if ( strStyleMappingTemp == "{" )
                {
                    // Ignore
                }
                else if ( strStyleMappingTemp.StartsWith( "MappedName" ) )
                {
                    strDBTStyleName = strValue.Trim( quote );
                    arrayLines.Add( strStyleMappingTemp );
                }
                else if ( strStyleMappingTemp.StartsWith( "Level" ) )
                {
                    strLevel = strValue;
                    arrayLines.Add( strStyleMappingTemp );
                }
                else if ( strStyleMappingTemp.StartsWith( "AggregateForward" ) )
                {
                    fAggregate = true;
                    fAggregateForward = strStyleMappingTemp.Contains( "IfSameName" );
                    arrayLines.Add( strStyleMappingTemp );
                }
                else if ( strStyleMappingTemp.StartsWith( "AggregateBackward" ) )
                {
                    fAggregate = true;
                    fAggregateBackward = strStyleMappingTemp.Contains( "IfSameName" );
                    arrayLines.Add( strStyleMappingTemp );
                }
                else if ( strStyleMappingTemp.StartsWith( "AggregationStyle" ) )
                {
                    fAdvanced = true;
                    arrayLines.Add( strStyleMappingTemp );
                }
                else if ( strStyleMappingTemp.StartsWith( "IgnoreCentering" ) )
                {
                    fCenter = strStyleMappingTemp.Contains( "true" );
                    arrayLines.Add( strStyleMappingTemp );
                }
                else if ( strStyleMappingTemp.StartsWith( "IgnoreContents" ) )
                {
                    arrayLines.Add( strStyleMappingTemp );
                    fAdvanced = true;
                }
                else if ( strStyleMappingTemp.StartsWith( "IgnoreEmphases" ) )
                {
                    arrayLines.Add( strStyleMappingTemp );
                    fAdvanced = true;
                }
                else if ( strStyleMappingTemp.StartsWith( "Ignore" ) )
                {
                    arrayLines.Add( strStyleMappingTemp );
                    fAdvanced = true;
                }
                else if ( strStyleMappingTemp.StartsWith( "DisableInToc" ) )
                {
                    arrayLines.Add( strStyleMappingTemp );
                    fAdvanced = true;
                }
                else if ( strStyleMappingTemp == "}" )
                {
                    // This restores the trailing '.' removed on write, as in ReadClassic. For
                    // example, "heading" becomes "heading." when only the dotted name is a defined
                    // style.
                    if (m_currentTemplate.StyleNames.Def( strDBTStyleName ) == null &&
                        m_currentTemplate.StyleNames.Def( strDBTStyleName + "." ) != null)
                    {
                        strDBTStyleName = strDBTStyleName + ".";
                    }

                    if ( fAggregate &&
                         ( fAggregateForward == false ||
                           fAggregateBackward == false ) )
                    {
                        // This is an advanced aggregate that we can't handle here since
                        // the advanced control has no way to edit this.
                        fAdvanced = true;
                    }

                    // Now add the information to the style maps for both 
                    // classic and advanced mappings. If it is advanced we need to store the full
                    // string for each entry. The string for advanced entries is just 
                    // written back as is.

                    if ( !fAdvanced )
                    {
                        // This is a BuiltIn and not Advanced To map it if it exists in the background 
                        // table and update the background table.

                        try
                        {
                            // Unlike ReadClassic, an entry that already exists is updated in place
                            // rather than added again. Document properties can therefore override
                            // mappings already loaded from a file.
                            if (m_tableMappings.Rows.Find( strStyleName ) == null )
                            {
                                // Create a new data row from the style name and DBT Style Name
                                // and add it to the data table.
                                m_tableMappings.Rows.Add( new StyleMapEntry( strStyleName, strDBTStyleName, strLevel, fAggregate, fCenter ).DataRow );
                                Logger.MyLogger.WriteMutexTrace( "New: " + strStyleName + " mapped to " + strDBTStyleName );
                            }
                            else
                            {
                                //  Yes it exists in the data store - update the value
                                DataRow rowToUpdate = m_tableMappings.Rows.Find( strStyleName );
                                rowToUpdate[ "DBTStyle" ] = strDBTStyleName;
                                rowToUpdate[ "Level" ] = strLevel;
                                rowToUpdate[ "IsAggregate" ] = fAggregate;
                                rowToUpdate[ "Center" ] = fCenter;
                                Logger.MyLogger.WriteMutexTrace( "Updated table mapping: " + strStyleName + " mapped to " + strDBTStyleName );
                            }
                        }
                        catch ( Exception e )
                        {
                            Logger.MyLogger.WriteDebugError(
                                "Unable to add/update table mapping: " + strStyleName +
                                ". Exception: " + e.Message );
                        }
                    }
                    else
                    {
                        string strDebugMessageString = "Name: " + strStyleName + Environment.NewLine + "Lines:";
                        foreach ( string strLine in arrayLines )
                        {
                            strDebugMessageString = strDebugMessageString + Environment.NewLine + strLine;
                        }

                        try
                        {
                            this.m_advancedMappings.Add(
                                new StyleMapEntry(fBuiltin, strStyleName, arrayLines));
                            Logger.MyLogger.WriteMutexTrace(
                                "Added advanced mapping: " + strStyleName + " mapped to " + strDebugMessageString);
                        }
                        catch (Exception e)
                        {
                            Logger.MyLogger.WriteDebugError(
                                "Unable to add Advanced mapping: " + strStyleName +
                                ". Exception: " + e.Message );
                        }
                    }

                    strStyleName = "";
                    strDBTStyleName = "";
                    strLevel = "";
                    fAggregate = false;
                    fAggregateForward = false;
                    fAggregateBackward = false;
                    fAdvanced = false;
                    fBuiltin = false;
                    fCenter = false;

                    arrayLines.Clear();
                }
            }

			m_Mutex.ReleaseMutex();
            Logger.MyLogger.WriteMutexTrace("Mutex released in ReadDocumentStyleMapping");

            return fSuccess;
        }

        /// <summary>
        /// This function reads the "Header Comment" property 
        /// that is used by DBTWord to decribe style mapping.
        /// </summary>
        /// <param name="myDoc">
        /// </param>
        /// <returns>
        /// It returns null if it could not read the data.
        /// </returns>
        private string ReadDocumentHeaderComment(
            Document myDoc
            )
        {
            try
            {
                string strHeaderComment = 
                    myDoc.CustomDocumentProperties.Item( HEADER_COMMENT_NAME ).ToString();
                return strHeaderComment;
            }
            catch ( Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Read the style maps from the custom document properties.
        /// </summary>
        /// <param name="myDoc">
        /// This is the document to read
        /// </param>
        private void ReadDocumentStyleMap( 
            Document myDoc 
            )
        {
            // Every property whose name starts with MAPPING_PREFIX is parsed. This covers both the
            // simple and the advanced "ObmetroSwift|..." keys written below.
            try
            {
                // The CustomDocumentProperties are evaluated in order.
                // We recognize custom document properties whose names
                // start with "ObmetroSwift"

                foreach ( DocumentProperty currentProperty in myDoc.CustomDocumentProperties)
                {
                    if ( currentProperty.Name.StartsWith( MAPPING_PREFIX ) )
                    {
                        if ( !ReadDocumentStyleMapping( currentProperty.Value.ToString() ) )
                        {
                            Logger.MyLogger.WriteDebugError(
                                "Unable to read style map data entry for CustomDocumentProperty: Name = " +
                                currentProperty.Name + ". Value: '" + currentProperty.Value.ToString() + "'" );

                            MessageBox.Show( "Error reading document style map.",
                                MessageBoxButtons.OK, MessageBoxIcon.Error );
                            // Reading stops at the first property that fails, so properties
                            // enumerated after it are not read.
                            break;
                        }
                    }
                }
            }
            catch ( Exception e )
            {
                Logger.MyLogger.WriteDebugError(
                    "Unable to extract CustomDocumentProperty. Excettion: " + e.Message );
                MessageBox.Show( "Error reading document style map.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// This function is used to clear the style map's CustomDocumentProperty
        /// entries from a document.
        /// </summary>
        /// <param name="myDoc">
        /// </param>
        private void ClearCustomDocumentProperties(
            Document myDoc
            )
        {
            // COM enumerators are not allowed to be modified during enumeration, so the names
            // are collected first. Only the properties this class writes (their names start with
            // MAPPING_PREFIX) are deleted; the document's other properties stay.
            List<string> names = new List<string>();
            foreach (DocumentProperty oDoc in myDoc.CustomDocumentProperties)
            {
                if (oDoc.Name.StartsWith(MAPPING_PREFIX))
                    names.Add(oDoc.Name);
            }
            foreach (string name in names)
            {
                myDoc.CustomDocumentProperties.Item(name).Delete();
            }
        }

        /// <summary>
        /// Write out the style map information to the 
        /// Word CustomDocumentProperties.
        /// </summary>
        /// <param name="myDoc">
        /// The document to write the settings to.
        /// </param>
        private void WriteDocumentStyleMap( 
            Document myDoc 
            )
        {
            // The style map's properties are cleared first so that no mappings removed since the
            // last write survive. The mappings themselves are written only after the header property
            // has been added.
            this.ClearCustomDocumentProperties( myDoc );
            if (this.WriteDocumentHeaderComment(myDoc))
            {
                this.WriteCustomDocumentProperties(myDoc);
            }
            else
            {
                Logger.MyLogger.WriteDebugError(
                    "Unable to write CustomDocumentProperty for style map header comment.");
            }
        }

        /// <summary>
        /// This function is used to create a document property that will
        /// hold useful information about the style mappings in this document.
        /// </summary>
        /// <param name="myDoc">
        /// The document to write the attribute out to.
        /// </param>
        /// <returns>
        /// This function returns true if the attribute was created or false if 
        /// it could not be created.
        /// </returns>
        private bool WriteDocumentHeaderComment( 
            Document myDoc 
            )
        {
            // Create a string that holds some information about what the
            // style map information is used for.
            // Start by deleting (if it exists) the current Header Comment
            // (There is no way to write the comment..only to delete it.)
            try
            {
                myDoc.CustomDocumentProperties.Item(
                    HEADER_COMMENT_NAME ).Delete();
            }
            catch ( Exception )
            {
            }

            bool fSuccess;

            // Now add it back to the document.
            try
            {
                // The header holds the current user name and time. It must be added successfully
                // before any mapping properties are written.
                myDoc.CustomDocumentProperties.Add(
                    SWIFT.Styles.StyleMap.HEADER_COMMENT_NAME, // Name of the property.
                    false, // Link to content.
                    Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString, // Type
                    "# Stylesheet mappings generated by " +
                    Environment.UserName +
                    " using SWIFT on " +
                    DateTime.Now.ToString(), // Value
                        ""
                        );
                fSuccess = true;
            }
            catch (
                Exception e
                )
            {
                Logger.MyLogger.WriteDebugException(e);
                fSuccess = false;
            }

            return fSuccess;
        }

        /// <summary>
        /// Writes a set of additional properties to the document.
        /// </summary>
        /// <param name="myDoc">
        /// This is the document to write the attribute data to.
        /// </param>
        private bool WriteCustomDocumentProperties( 
            Document myDoc 
            )
        {
            // To work around a COM limitation on property size, we split
            // the mapping data up and place it in multiple strings.
            // Each of those strings is added as a CustomDocumentProperty
            // named ObmetroSwiftMappings .....
            bool fSuccess = true; 
    
            foreach ( DataRow currentRows in this.m_tableMappings.Rows)
            {
                // For each mapping we need to write a data structure similar
                // to what you would find in the .mws file format.
                // The header comment is optional, but if present we need to
                // make sure it is not too long.

                System.Text.StringBuilder mapValueString = new System.Text.StringBuilder();
    
                // The key value is a key phrase we use to show the database in memory corresponds
                // to a style mapping setting in a document.
                // It is effectively the map header. That map header is the custom document packet property
                // name.
                string mapKeyString = null;

                StyleMapEntry entry = new StyleMapEntry(currentRows);

                if ( entry.HasAssignedDBTStyle())
                {
                    // The property name is MAPPING_PREFIX and '|' before the entry header. The value
                    // repeats that header and the block lines, each ended by '|', in the layout
                    // ReadDocumentStyleMapping splits.
                    mapKeyString = MAPPING_PREFIX + "|" + entry.ClassicMapHeader;

                    mapValueString.Append(entry.ClassicMapHeader + "|");
                    mapValueString.Append("{|");

                    // Now write resulting key and value to a single line.
                    // Take the last character off the MappedName because it
                    // represents the level and is written as "Level"
                    // which we tested above
                    string dbtStyleName = entry.DBTStyle;
                    // TrimEnd removes every trailing '.', so "heading." is stored as "heading".
                    // The reader adds the dot back when only the dotted name is defined.
                    dbtStyleName = dbtStyleName.TrimEnd('.');

                    mapValueString.Append( "  MappedName = " +
                        dbtStyleName + "|" );
                    if ( entry.IsAggregate )
                    {
                        mapValueString.Append( "  AggregateForward = IfSameName|" );
                        mapValueString.Append( "  AggregateBackward = IfSameName|" );
                    }

                    if ( entry.Level != null && entry.Level != "" )
                    {
                        mapValueString.Append( "  Level = " + entry.Level + "|" );
                    }

                    if ( entry.Center == true )
                    {
                        mapValueString.Append( "  IgnoreCentering = true|" );
                    }

                    mapValueString.Append( "}|" );
                    

                    }
                    // A value longer than MAX_PROPERTY_LENGTH (255) characters stops the loop.
                    // That row and all rows after it are left out of the document.
                    if (mapValueString.ToString().Length > MAX_PROPERTY_LENGTH)
                    {
                        // The result of the value string is too long. That is a
                        // COM property length limitation. We need to give up here.
                        // Better to have part of the mappings show up.
                        Logger.MyLogger.WriteDebugError(
                            "Unable to write CustomDocumentProperty: " +
                            mapKeyString + " - Value string exceeds " + MAX_PROPERTY_LENGTH +
                            " characters. Data: " + mapValueString.ToString());
                        break;
                    }

                // Last we write a property with the Key (mappingHeader)
                // and the value (mapValueString)
                // Once we have finished writing all of these out
                // we can write the advanced maps.

                if ( !String.IsNullOrEmpty(mapKeyString) )
                {
                    // Clear the value before trying to set it, if it already exists.
                    try 
                    {
                        myDoc.CustomDocumentProperties.Item(mapKeyString).Delete();
                    }
                    catch 
                    {
                    }

                    // Add the property. This can fail if the string length is too long.
                    try
                    {
                        myDoc.CustomDocumentProperties.Add(
                            mapKeyString,
                            false,
                            Microsoft.Office.Core.DocProperties.offPropertyTypeString,
                            mapValueString.ToString(),
                            ""
                            );
                    }
                    catch
                    {
                            Logger.MyLogger.WriteDebugError(
                            "Unable to create custom document property: " );
                        MessageBox.Show( StringLocalizer.Localize( "Unable to create property: " ) +
                            mapKeyString );
                        fSuccess = false;
                        break;
                    }
                }
            }

            // Write the advanced maps as their own custom property.

            if (fSuccess) // No need to write unless the previous code succeeded.
            {
                // Advanced entries are written only if every simple mapping was stored. Their key
                // carries the full MAPPING_PREFIX so the reader picks them up as well.
                foreach ( StyleMapEntry entry in this.m_advancedMappings.Values )
                {
                    // For each mapping we need to write a data structure similar
                    // to what you would find in the .mws file format.
                    // The header comment is optional, but if present we need to
                    // make sure it is not too long.

                    System.Text.StringBuilder mapValueString = new System.Text.StringBuilder();

                    // The key value is a key phrase we use to show the database in memory corresponds
                    // to a style mapping setting in a document.
                    // It is effectively the map header. That map header is the custom document packet property
                    // name.
                    string mapKeyString = "ObmetroSwift" + '|' + entry.ClassicMapHeader; // Same as above with no {

                    mapValueString.Append(entry.ClassicMapHeader + "|");
                    mapValueString.Append("{|");

                    // Advanced lines are written back exactly as they were read, with only
                    // indentation and the '|' separator added.
                    foreach ( string strOriginalStyleMapLine in entry.AdvancedEntryLines )
                    {
                        mapValueString.Append( 
                            "  " + strOriginalStyleMapLine + "|" 
                            );
                    }

                    mapValueString.Append( "}|" );

                    // Clear the value before trying to set it, if it already exists.
                    try 
                    {
                        myDoc.CustomDocumentProperties.Item(mapKeyString).Delete();
                    }
                    catch {};

                    // Add the property. This can fail if the string length is too long.
                    try
                    {
                        myDoc.CustomDocumentProperties.Add(
                            mapKeyString,
                            false,
                            Microsoft.Office.Core.DocProperties.offPropertyTypeString,
                            mapValueString.ToString(),
                            ""
                            );
                    }
                    catch
                    {
                        Logger.MyLogger.WriteDebugError(
                            "Unable to create custom document property: " );
                        MessageBox.Show( StringLocalizer.Localize( "Unable to create Custom Property for an advanced mapping: ") +
                            mapKeyString );
                        fSuccess = false;
                        break;
                    }
                }
            }

            return fSuccess;
        }
            
		public bool SaveCurrentMappings( object sender )
		{
			bool rtn = false;
			EntryGuard guard = null;

			try
			{
				// The guard is entered with the sender and released in finally, on every path
				// including exceptions.
				guard = EntryGuard.OnOtherEntry.Enter( sender );

				string userStyleMapPath = AddinModule.DBT_Installation.UserTemplateDir;
				if ( !Directory.Exists( userStyleMapPath ) )
				{
					Directory.CreateDirectory( userStyleMapPath );
				}

				string mapName = StyleMapForTemplate( CurrentTemplate );
				// The file name is the user template directory plus the template's map base name
				// and ".mws", for example "<UserTemplateDir>\dbt.mws".
				string styleMapFile = userStyleMapPath + @"\" + mapName + ".mws";

				if ( this.WriteClassic( styleMapFile ) )
				{
					MessageBox.Show( "Your style mappings for the " + CurrentTemplate.ShortName + " template have been saved to:"
									 + '\n' + styleMapFile );
					DataDescription = Default;
					rtn = true;
				}
				else
				{
					MessageBox.Show( "Failed to save the style map for the " + CurrentTemplate + " template.", MessageBoxButtons.OK, MessageBoxIcon.Error );
				}

				// The diagnostic copy is offered whether or not the main save succeeded.
				SaveDiagnosticStyleFile( styleMapFile );
			}
			catch ( DBTDebug.DBTException e )
			{
				Logger.MyLogger.WriteDebugException( e );
				MessageBox.Show( e.Message, MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			catch ( Exception e )
			{
				Logger.MyLogger.WriteDebugException( e );
				MessageBox.Show( "Failed to save the style map for the " + CurrentTemplate + " template.", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			finally
			{
				if ( guard != null )
				{
					guard.Leave();
				}
			}

			return rtn;
		}

		public static ObmetroTemplateFiles TemplateFiles
		{
			get
			{
				return AddinModule.DBT_Installation.TemplateFiles;
			}
		}

		public static string StyleMapForTemplate( ObmetroTemplateFile template )
		{
			// The template's "word:mws" style definition supplies the map base name in its
			// StartCodes. Without that definition the base name is "dbt".
			ObmetroStyleDef wordmwsDef = template.StyleNames.Def( "word:mws" );
			return wordmwsDef == null ? "dbt" : wordmwsDef.StartCodes;
		}



		/// <summary>
		/// The search order is fixed: .xml is tried before .mws, and within each format the user
		/// directory comes before the common directory, which comes before the template directory.
		/// The first file that reads successfully wins, and none of the later files are merged in.
		/// </summary>
		bool ReadAny( string fileBaseName )
		{
			ObmetroInstallation inst = AddinModule.DBT_Installation;
			string userDir = inst.UserTemplateDir + @"\";
			string commonDir = inst.CommonTemplateDir + @"\";
			string templateDir = inst.TemplateDir + @"\";

			// Prefer the old .xml format first.
			if ( ReadXml( userDir + fileBaseName + ".xml", false ) )
			{
				return true;
			}

			if ( ReadXml( commonDir + fileBaseName + ".xml", false ) )
			{
				return true;
			}

			if ( ReadXml( templateDir + fileBaseName + ".xml", false ) )
			{
				return true;
			}

			// Failing that, try to read the .mws format.
			if ( ReadClassic( userDir + fileBaseName + ".mws", false ) )
			{
				return true;
			}

			if ( ReadClassic( commonDir + fileBaseName + ".mws", false ) )
			{
				return true;
			}

			if ( ReadClassic( templateDir + fileBaseName + ".mws", false ) )
			{
				return true;
			}

			// We failed.
			return false;
		}

		public bool ReadAny( string fileName, bool bMerge )
		{
			if ( ReadXml( fileName, bMerge ) )
			{
				return true;
			}

			if ( ReadClassic( fileName, bMerge ) )
			{
				return true;
			}

			// We failed.
			return false;
		}

		/// <summary>
		/// Unless merging, the existing mappings are cleared before the file is opened. A file that
		/// exists but fails to parse therefore leaves the map empty.
		/// </summary>
		private bool ReadXml( string fileName, bool bMerge )
		{
			if ( !File.Exists( fileName ) )
			{
				return false;
			}

			if ( !bMerge )
			{
				m_tableMappings.Clear();
			}

			if ( !bMerge )
			{
				m_advancedMappings.Clear();
			}

			FileStream iStream = null;
			bool rtn = false;
			try
			{
				iStream = new FileStream( fileName, FileMode.Open, FileAccess.Read );

				rtn = ReadXml( iStream );

			}
			catch
			{
				rtn = false;
			}

			if ( iStream != null )
			{
				iStream.Close();
			}

			return rtn;
		}

		private bool ReadXml( System.IO.FileStream iStream )
		{
			bool rtn = true;

			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreComments = true;
				settings.IgnoreProcessingInstructions = true;
				settings.IgnoreWhitespace = true;
				XmlReader xmlReader = XmlReader.Create( iStream, settings );
				XDocument inputDocument = XDocument.Load( xmlReader );
				xmlReader.Close();

				// Every map element below the root is added as a new row. A class that is already
				// present makes Rows.Add throw, which ends the read with false.
				XElement root = inputDocument.Element( ROOT_ELEMENT_NAME );

				this.m_Mutex.WaitOne();
				Logger.MyLogger.WriteMutexTrace("Mutex locked in ReadXML");
				foreach ( XElement map in root.Elements( MAP_ELEMENT_NAME ) )
				{
					m_tableMappings.Rows.Add( new StyleMapEntry( map ).DataRow );
				}
			}
			catch
			{
				rtn = false;
			}

			this.m_Mutex.ReleaseMutex();
			Logger.MyLogger.WriteMutexTrace("Mutex released in ReadXML");

			return rtn;
		}

		/// <summary>
		///  
		///     Get/Set indicating whether Style map is changed.
		///  
		/// </summary>
		public bool Dirty
		{
			get
			{
				return m_isDirty;
			}
			set
			{
				m_isDirty = value;
			}
		}

		public bool WriteXml( string fileName )
		{
			bool rtn = true;
			FileStream oStream = null;

			try
			{
				XDocument outputDocument = new XDocument(
					new XDeclaration( "1.0", "UTF-8", "yes" ),
					new XComment( "Style map for DBT" )
				);

				// Only rows with an assigned braille style are written. Level, aggregate and
				// center are attributes only for paragraph styles.
				XElement root = new XElement( ROOT_ELEMENT_NAME );
				outputDocument.Add( root );

				this.m_Mutex.WaitOne();
				Logger.MyLogger.WriteMutexTrace("Mutex locked in WriteXML");
				foreach ( DataRow entry in m_tableMappings.Rows )
				{
					StyleMapEntry mapEntry = new StyleMapEntry( entry );
					if ( mapEntry.HasAssignedDBTStyle() )
					{
						XElement eleMap = new XElement( MAP_ELEMENT_NAME );

						eleMap.Add( new XAttribute( CLASS_ATTRIBUTE_NAME, mapEntry.Name ) );
						eleMap.Add( new XAttribute( STYLE_ATTRIBUTE_NAME, mapEntry.DBTStyle ) );

						// NOTE: NOT LOCALIZED xml attribute Name
						if ( mapEntry.Type == StyleMapStyleType.STYLE_TYPE_PARA )
						{
							eleMap.Add( new XAttribute( LEVEL_ATTRIBUTE_NAME, mapEntry.Level ) );
							eleMap.Add( new XAttribute( AGGREGATE_ATTRIBUTE_NAME, mapEntry.IsAggregate ? "yes" : "no" ) );
							eleMap.Add( new XAttribute( CENTER_ATTRIBUTE_NAME, mapEntry.Center ) );
						}
						else if ( mapEntry.Type == StyleMapStyleType.STYLE_TYPE_CHAR )
						{
							// Leave as is
						}
						else
						{
							// The catch below releases the mutex before it passes this on. Every
							// exit path must release it exactly once.
							throw new DBTException( "Unknown style type found in style map" );
						}

						root.Add( eleMap );
					}
				}

				// The file is created only after all entries have been converted. An unknown style
				// type therefore leaves any existing file untouched.
				oStream = new FileStream( fileName, FileMode.Create );
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.OmitXmlDeclaration = false;
				settings.Indent = true;
				XmlWriter xmlWriter = XmlWriter.Create( oStream, settings );
				outputDocument.Save( xmlWriter );
				xmlWriter.Close();
				oStream.Close();

				// Only a completed XML save clears Dirty; WriteClassic leaves it unchanged.
				Dirty = false;
			}
			catch ( Exception e )
			{
				this.m_Mutex.ReleaseMutex();
				Logger.MyLogger.WriteMutexTrace("Mutex released in WriteXML prior to throw");
				if ( oStream != null )
				{
					oStream.Close();
				}
				throw new DBTException( e.Message );
			}

			this.m_Mutex.ReleaseMutex();
			Logger.MyLogger.WriteMutexTrace("Mutex released in WriteXML");
			return rtn;
		}

		/// <summary>
		/// 
		///     This function reads the classic style mapping file format.     
		/// 
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public bool ReadClassic( string fileName, bool bMerge )
		{
			if ( !File.Exists( fileName ) )
			{
				return false;
			}

			Logger.MyLogger.WriteMutexTrace("Processing ReadClassic( " + fileName + ", " + bMerge.ToString() + ")" );

			// Unless merging, the existing mappings are cleared before parsing. A file that fails
			// partway leaves only the entries read before the failure.
			if ( !bMerge )
			{
				m_tableMappings.Clear();
			}

			if ( !bMerge )
			{
				m_advancedMappings.Clear();
			}

			StreamReader iStream = null;
			bool rtn = false;
			try
			{
				iStream = new StreamReader( fileName );

				rtn = ReadClassic( iStream );

			}
			catch
			{
				rtn = false;
			}

			if ( iStream != null )
			{
				iStream.Close();
			}

			Logger.MyLogger.WriteMutexTrace("Finished processing ReadClassic( " + fileName + ", " + bMerge.ToString() + ") return value = " + rtn.ToString());
			return rtn;
		}

		/// <summary>
		/// Parses the .mws text format one trimmed line at a time, holding the block state until
		/// its closing "}" line and then storing it. The whole parse runs under m_Mutex, and the
		/// mutex is released once on every path, including when an exception is caught.
		/// </summary>
		private bool ReadClassic( System.IO.StreamReader file )
		{
			bool rtn = true;

			this.m_Mutex.WaitOne();
			Logger.MyLogger.WriteMutexTrace("StyleMap mutex locked");

			try
			{
				string strStyleMapName = "";
				string strStyleName = "";
				string strLevel = "";
				bool fAggregate = false;
				bool fAggregateForward = false;
				bool fAggregateBackward = false;
				bool fAdvanced = false;
				bool fBuiltin = false;
				bool fCenter = false;
				string line;
				ArrayList arrayLines = new ArrayList();
				bool fAppendQuote = false;

				while ( ( line = file.ReadLine() ) != null )
				{
					line = line.Trim();

					// skip lines beginning with a # -- a comment
					if ( line.StartsWith( "#" ) || line == "" )
					{
						continue;
					}

					char[] equal = { '=' };
					char[] quote = { '"' };

					// The value is the text after the last '='. For example, "Level = 2" splits
					// into ["Level ", " 2"], so cParts is 1 and strValue is "2". A line with no
					// '=' leaves strValue null, so a MappedName or Level line without '=' throws,
					// and the catch below ends the whole parse.
					string[] strs = line.Split( equal );
					string strValue = null;
					int cParts = strs.GetUpperBound( 0 );
					if ( cParts > 0 )
					{
						strValue = strs[ cParts ].Trim();
					}

					// A User block named "Quote" is read but never stored: fAppendQuote suppresses
					// the commit at "}" and is cleared there again. Only a BuiltIn Quote entry
					// ends up in the map.
					if ( line.StartsWith( "User" ) )
					{
						strStyleName = line.Substring( 4 ).Trim().Trim( quote );
						if ( strStyleName == "Quote" )
						{
							fAppendQuote = true;
						}
						fBuiltin = false;
						fAdvanced = false;
						arrayLines.Clear();
					}
					else if ( line.StartsWith( "BuiltIn" ) )
					{
						strStyleName = line.Substring( 7 ).Trim().Trim( quote );
						fBuiltin = true;
						fAdvanced = false;
						arrayLines.Clear();
					}
					else if ( line == "AltText" ) // a BuiltIn name
					{
						strStyleName = "AltText";
						fBuiltin = true;
						fAdvanced = true;
						arrayLines.Clear();
					}
					else if ( line == "{" )
					{
						// Ignore.
					}
					else if ( line.StartsWith( "MappedName" ) )
					{
						strStyleMapName = strValue.Trim( quote );

						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );

					}
					else if ( line.StartsWith( "Level" ) )
					{
						strLevel = strValue;

						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );

					}
					else if ( line.StartsWith( "AggregateForward" ) )
					{
						fAggregate = true;
						fAggregateForward = line.Contains( "IfSameName" );

						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );

					}
					else if ( line.StartsWith( "AggregateBackward" ) )
					{
						fAggregate = true;
						fAggregateBackward = line.Contains( "IfSameName" );

						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );
					}
					else if ( line.StartsWith( "AggregationStyle" ) )
					{
						fAdvanced = true;

						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );
					}
					else if ( line.StartsWith( "IgnoreCentering" ) )
					{
						fCenter = line.Contains( "true" );

						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );
					}
					else if ( line.StartsWith( "IgnoreContents" ) )
					{
						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );
						fAdvanced = true;
					}
					else if ( line.StartsWith( "IgnoreEmphases" ) )
					{
						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );
						fAdvanced = true;
					}
					else if ( line.StartsWith( "Ignore" ) )
					{
						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );
						fAdvanced = true;
					}
					else if ( line.StartsWith( "DisableInToc" ) )
					{
						// Save into a temporary array, as I don't want
						// to store things unless we are simple.
						arrayLines.Add( line );
						fAdvanced = true;
					}
					else if ( line == "}" )
					{
						// Written names have their trailing '.' removed. If the bare name is not
						// defined in the template but the dotted one is, the dot is restored. For
						// example, "heading" becomes "heading." when only "heading." is defined.
						if (m_currentTemplate.StyleNames.Def( strStyleMapName ) == null &&
							m_currentTemplate.StyleNames.Def( strStyleMapName + "." ) != null)
						{
							strStyleMapName = strStyleMapName + ".";
						}
						// We know here that whatever came in is adequate. If it was a custom
						// mapping it is done the right way.

						if ( fAggregate &&
							 ( fAggregateForward == false ||
							   fAggregateBackward == false ) )
						{
							// This is an advanced aggregate that we can't handle here since
							// the advanced control has no way to edit this.
							fAdvanced = true;
						}

						// Now add the information to the style maps for both 
						// classic and advanced mappings. If it is advanced we need to store the full
						// string for each entry. The string for advanced entries is just 
						// written back as is.

						if ( !fAppendQuote )
						{
							if ( !fAdvanced )
							{
								try
								{
									// Create a new data row from the style name and DBT Style Name
									// and add it to the data table.
									m_tableMappings.Rows.Add( new StyleMapEntry(
										strStyleName, strStyleMapName, strLevel, fAggregate, fCenter ).DataRow );
									Logger.MyLogger.WriteMutexTrace( "Added style mapping for: " + strStyleName + " mapped to " + strStyleMapName );
								}
								catch ( Exception e )
								{
									Logger.MyLogger.WriteDebugError(
										"Error adding mapping for style: " + strStyleName + Environment.NewLine +
										"Exception: " + e.Message );
									rtn = false;
								}
							}
							else
							{
								string strDebugMessageString = "Name: " + strStyleName + Environment.NewLine + "Lines:";
								foreach ( string strLine in arrayLines )
								{
									strDebugMessageString = strDebugMessageString + Environment.NewLine + strLine;
								}

								try
								{
									this.m_advancedMappings.Add(
										new StyleMapEntry( fBuiltin, strStyleName, arrayLines ) );
									Logger.MyLogger.WriteMutexTrace(
										"Added advanced mapping: " + strStyleName + " mapped to " + strDebugMessageString );
								}
								catch ( Exception e )
								{
									Logger.MyLogger.WriteDebugError(
										"Error adding advanced mapping: " + strStyleName + Environment.NewLine +
										"Exception: " + e.Message );
									rtn = false;
								}
							}

						}
						else
						{
							fAppendQuote = false;
						}

						// Per-block state is reset after every "}" so that no values carry over
						// into the next style block. arrayLines is not reset here; it is cleared
						// by the next User, BuiltIn or AltText line instead.
						strStyleName = "";
						strStyleMapName = "";
						strLevel = "";
						fAggregate = false;
						fAggregateForward = false;
						fAggregateBackward = false;
						fAdvanced = false;
						fBuiltin = false;
						fCenter = false;
					}
					else
					{
						// An unrecognised line marks the read as failed, but parsing goes on with
						// the next line. A bad file can therefore still add the entries it could
						// parse.
						Logger.MyLogger.WriteDebugError("Unable to parse .mws file");
						MessageBox.Show( "Unable to parse .mws file.", MessageBoxButtons.OK, MessageBoxIcon.Error );
						rtn = false;
					}
				}
			}
			catch ( Exception e )
			{
				MessageBox.Show( "Parse failed. Exception: " + e.Message );
				rtn = false;
			}

			this.m_Mutex.ReleaseMutex();
			Logger.MyLogger.WriteMutexTrace("StyleMap mutex released");

			return rtn;
		}

		public bool SaveDiagnosticStyleFile( string strFileName )
		{
			bool rtn = true;

			if ( !Options.SaveGeneratedStyleMaps )
			{
				// Do not try to save the generated style maps if the option is not set.
				return rtn;
			}

			SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.AddExtension = true;
			fileDialog.Title = "Save Diagnostic Style Map";
			fileDialog.FileName = strFileName;

			// Reset the custom places and set to the legacy
			// directories.
			fileDialog.CustomPlaces.Clear();
			fileDialog.CustomPlaces.Add(AddinModule.DBT_Installation.UserTemplateDir);
			fileDialog.CustomPlaces.Add(AddinModule.DBT_Installation.CommonTemplateDir);

			fileDialog.Filter = "Text Style Map Files (*.mws)|*.mws|XML Files (*.xml)|*.xml";
			fileDialog.FilterIndex = 1;

			if ( fileDialog.ShowDialog() == DialogResult.OK )
			{
				try
				{
					// FilterIndex is 1-based: 1 selects the .mws filter and 2 selects the XML
					// filter.
					if ( fileDialog.FilterIndex == 1 )
					{
						if ( this.WriteClassic( fileDialog.FileName ) == false )
						{
							rtn = false;
						}
					}
					else
					{
						if ( this.WriteXml( fileDialog.FileName ) == false )
						{
							rtn = false;
						}
					}
				}
				catch ( DBTException e )
				{
					Logger.MyLogger.WriteDebugException( e );
					MessageBox.Show( e.Message, MessageBoxButtons.OK, MessageBoxIcon.Error );
					rtn = false;
				}
			}

			return rtn;
		}

		/// <summary>
		/// Writes simple rows first and then the advanced entries verbatim, in the same block
		/// layout that ReadClassic parses.
		/// </summary>
		public bool WriteClassic( string fileName )
		{
			bool rtn = true;

			StreamWriter oStream = null;
			this.m_Mutex.WaitOne();
			Logger.MyLogger.WriteMutexTrace("Mutex locked in WriteClassic");

			try
			{
				oStream = new StreamWriter( fileName );

				oStream.WriteLine( "# Stylesheet mappings generated by " + Environment.UserName + " using SWIFT on " + DateTime.Now );

				foreach ( DataRow entry in m_tableMappings.Rows )
				{
					StyleMapEntry mapEntry = new StyleMapEntry( entry );
					if ( mapEntry.HasAssignedDBTStyle() )
					{
						oStream.WriteLine( mapEntry.ClassicMapHeader );
						oStream.WriteLine( "{" );

						// Take off the last '.' which indicates the level. MatchStyles is incapable of
						// intrepreting this data correctly. We write out "Level" in a matching style.
						string dbtStyleName = mapEntry.DBTStyle;
						// This removes every trailing '.'. The level is written on its own Level
						// line, and ReadClassic adds the dot back when only the dotted style name
						// exists.
						dbtStyleName = dbtStyleName.TrimEnd('.');

						oStream.WriteLine( "  MappedName = \"" + dbtStyleName + "\"" );

						if ( mapEntry.IsAggregate )
						{
							oStream.WriteLine( "  AggregateForward = IfSameName" );
							oStream.WriteLine( "  AggregateBackward = IfSameName" );
						}

						if ( mapEntry.Level != null && mapEntry.Level != "" )
						{
							oStream.WriteLine( "  Level = " + mapEntry.Level );
						}

						if ( mapEntry.Center == true )
						{
							oStream.WriteLine( "  IgnoreCentering = true" );
						}

						oStream.WriteLine( "}" );

					}
				}

				// Write advanced mappings
				foreach ( StyleMapEntry mapEntry in this.m_advancedMappings.Values )
				{
					oStream.WriteLine( mapEntry.ClassicMapHeader );
					oStream.WriteLine( "{" );
					foreach ( string strOriginalStyleMapLine in mapEntry.AdvancedEntryLines )
					{
						oStream.WriteLine( "  " + strOriginalStyleMapLine );
					}
					oStream.WriteLine( "}" );
				}

				oStream.Close();
			}
			catch ( Exception e )
			{
				this.m_Mutex.ReleaseMutex();
				Logger.MyLogger.WriteMutexTrace("Mutex released in WriteClassic prior to throw");
				if ( oStream != null )
				{
					oStream.Close();
				}
				throw new DBTException( e.Message );
			}

			this.m_Mutex.ReleaseMutex();
			Logger.MyLogger.WriteMutexTrace("Mutex released in WriteClassic");

			return rtn;
		}

		public string[] AdvancedEntriesClassicText
		{
			get
			{
				// Compute num strings for output: 3 for header {}, same as count of advanced mappings
				int nStrings = m_advancedMappings.Count * 3;

				// Add in the number of lines from all of the advanced entries
				foreach ( StyleMapEntry entry in m_advancedMappings.Values )
				{
					nStrings += entry.AdvancedEntryLines.Count;
				}

				// Create the array of strings and collect the strings
				string[] rtn = new string[ nStrings ];
				int i = 0;
				foreach ( StyleMapEntry entry in m_advancedMappings.Values )
				{
					rtn[ i++ ] = entry.ClassicMapHeader;
					rtn[ i++ ] = "{";

					foreach ( string strLine in entry.AdvancedEntryLines )
					{
						rtn[ i++ ] = "  " + strLine;
					}

					rtn[ i++ ] = "}";
				}

				return rtn;
			}
		}

		public DataRow FindDataRow( string name )
		{
			this.m_Mutex.WaitOne();
			Logger.MyLogger.WriteMutexTrace("Mutex locked in FindDataRow");
			// Rows.Find looks up the table's primary key, the Word style name, and returns null
			// when there is no match.
			DataRow rtn = m_tableMappings.Rows.Find( name );
			this.m_Mutex.ReleaseMutex();
			Logger.MyLogger.WriteMutexTrace("Mutex released in FindDataRow");
			return rtn;
		}


		public void OnComError( int error )
		{
		}

		public void DeleteMapping( string strWordStyleName )
		{
			this.m_Mutex.WaitOne();
			Logger.MyLogger.WriteMutexTrace("Mutex locked in DeleteMapping");
			// A missing style name is ignored.
			DataRow foundRow = this.m_tableMappings.Rows.Find( strWordStyleName );
			if ( foundRow != null )
			{
				this.m_tableMappings.Rows.Remove( foundRow );
			}
			this.m_Mutex.ReleaseMutex();
			Logger.MyLogger.WriteMutexTrace("Mutex released in DeleteMapping");
		}

		public void WordStyleChanged(ArrayList changedStyles )
		{
			this.m_Mutex.WaitOne();
			Logger.MyLogger.WriteMutexTrace("Mutex locked in WordStyleChanged");

			// BeginLoadData suspends notifications and index maintenance while many rows change.
			// EndLoadData must run before the mutex is released.
			this.m_tableMappings.BeginLoadData();

			foreach ( StyleMapEntry mapEntry in changedStyles )
			{
				// Skip advanced mappings
				if ( m_advancedMappings.Contains( mapEntry.DisplayName ) )
					continue;

				DataRow entryRow = this.m_tableMappings.Rows.Find( mapEntry.DisplayName );
				if ( entryRow == null )
				{
					// The mapping needs to be added here.
					entryRow = m_tableMappings.Rows.Add( mapEntry.DataRow );

				}
				else //Row exists already
				{
					// For an existing row, only InUse is updated; the stored mapping is kept.
					if ( (bool)entryRow[ "InUse" ] != mapEntry.InUse )
					{
						entryRow[ "InUse" ] = mapEntry.InUse;
					}
				}
			}

			this.m_tableMappings.EndLoadData();
			this.m_Mutex.ReleaseMutex();
			Logger.MyLogger.WriteMutexTrace("Mutex released in WordStyleChanged");
		}

		private static Hashtable StyleMapCollection
		{
			get
			{
				if ( m_StyleMapCollection == null )
				{
					m_StyleMapCollection = new Hashtable();
				}

				return m_StyleMapCollection;
			}
		}

		public static StyleMap GetForDocument( SWIFT.Word.Document doc )
		{
			return GetForDocument( doc, true );
		}


		/// <summary>
		/// When bCreateOnDemand is false, no ID or map is created; this returns null if no map
		/// exists for the document yet.
		/// </summary>
		public static StyleMap GetForDocument( SWIFT.Word.Document doc, bool bCreateOnDemand )
		{
			if ( doc == null )
			{
				return null;
			}

			// The non-short-circuit '&' evaluates both operands, and the result matches '&&' here.
			// A new GUID is given only when creation is allowed.
			if ( doc.DocID == null & bCreateOnDemand == true )
			{
				doc.DocID = System.Guid.NewGuid().ToString();
			}
			
			if ( doc.DocID == null || !StyleMapCollection.ContainsKey( doc.DocID ) )
			{
				if ( bCreateOnDemand == true )
				{
					// There is one StyleMap per DocID, held in a static table for the life of the
					// process.
					StyleMapCollection.Add( doc.DocID, new StyleMap( doc.DocID ) );
				}
				else
				{
					return null;
				}
			}

			return StyleMapCollection[ doc.DocID ] as StyleMap;
		}

		private DataTable DataTable
		{
			get { return this.m_tableMappings; }
		}

		public static string RowFilter( StyleMapStyleType styleType, bool bShowInUseOnly )
		{
			// The filter uses the numeric type value. For example, type 1 with bShowInUseOnly set
			// gives "(Type = 1) and InUse".
			string filter = "(Type = " + (int)styleType + ")";

			if ( bShowInUseOnly == true )
			{
				filter = filter + " and InUse";
			}

			return filter;
		}

		public DataView CreateDataView( StyleMapStyleType styleType, bool bShowInUseOnly )
		{
			DataView view = new DataView( this.DataTable );
			view.RowFilter = RowFilter( styleType, bShowInUseOnly );

			return view;
		}

		public DataView RefreshDataView( StyleMapStyleType styleType, bool bShowInUseOnly )
		{
			DataView view = new DataView( this.DataTable );
			view.RowFilter = RowFilter( styleType, bShowInUseOnly );

			return view;

		}
	}
}
