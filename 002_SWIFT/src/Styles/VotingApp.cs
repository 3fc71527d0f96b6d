using System;

namespace SWIFT.Styles
{
    /// <summary>
    ///  Strongly type dictionary from StyleMapEntry added by a string key to a StyleMapEntry value:Dictionary[string] = StyleMapEntry
    /// </summary>
    public class StyleMapDictionary : System.Collections.DictionaryBase
    {
        /// <summary>
        /// Indexes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public StyleMapEntry this[string key]  // Strongly defined collection
        {
            get { return (StyleMapEntry)Dictionary[key];  }
            set { Dictionary[key] = value; }
        }
        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <value>The keys.</value>
        public System.Collections.ICollection Keys { get { return (Dictionary.Keys); } }
        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>The values.</value>
        public System.Collections.ICollection Values { get { return (Dictionary.Values); } }
        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(string key, StyleMapEntry value) // Strongly Defined overload
        { Dictionary.Add(key, value); }
        /// <summary>
        /// Adds the specified style.
        /// </summary>
        /// <param name="style">The style.</param>
        public void Add(StyleMapEntry style) // Strongly Defined overload
        { Dictionary.Add(style.Name, style); }
        /// <summary>
        /// Determines whether the specified key contains key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   <c>true</c> if the specified key contains key; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string key){ return (Dictionary.Contains(key)); }
        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        public void Remove(string key) // Strongly Defined overload
        { Dictionary.Remove(key); }
        /// <summary>
        /// Called when [insert].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="DBTDebug.DBTException">
        /// key must be of type String. - key
        /// or
        /// value must be of type StyleMapEntry. - value
        /// or
        /// key must match Name property for value - key
        /// </exception>
        protected override void OnInsert(object key, object value)
        {
            // GetType() is compared exactly, so subclasses of StyleMapEntry are rejected; a null
            // key or value throws from GetType() before these checks can report it.
            if (key.GetType() != typeof(System.String)) // Validation
                throw new DBTDebug.DBTException("key must be of type String.", "key");
            if (value.GetType() != typeof(StyleMapEntry)) // Validation
                throw new DBTDebug.DBTException("value must be of type StyleMapEntry.", "value");
            // The dictionary keeps the rule that every key equals its entry's Name, so lookups by
            // style name find the entry stored under it.
            if ((string)key != ((StyleMapEntry)value).Name) // Validation
                throw new DBTDebug.DBTException("key must match Name property for value", "key");
        }
        /// <summary>
        /// Called when [remove].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="DBTDebug.DBTException">key must be of type String. - key</exception>
        protected override void OnRemove(object key, object value)
        {
            // Only the key type is checked on removal; the value removed is not inspected.
            if (key.GetType() != typeof(System.String)) // Validation
                throw new DBTDebug.DBTException("key must be of type String.", "key");
        }
        /// <summary>
        /// Called when [set].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="DBTDebug.DBTException">
        /// key must be of type String. - key
        /// or
        /// newValue must be of type StyleMapEntry. - newValue
        /// or
        /// key must match Name property for newValue - key
        /// </exception>
        protected override void OnSet(object key, object oldValue, object newValue)
        {
            if (key.GetType() != typeof(System.String)) // Validation
                throw new DBTDebug.DBTException("key must be of type String.", "key");
            if (newValue.GetType() != typeof(StyleMapEntry)) // Validation
                throw new DBTDebug.DBTException("newValue must be of type StyleMapEntry.", "newValue");
            // Replacing a value through the indexer must keep the key equal to the new entry's
            // Name, so an entry cannot be stored under another style's key.
            if ((string)key != ((StyleMapEntry)newValue).Name) // Validation
                throw new DBTDebug.DBTException("key must match Name property for newValue", "key");
        }
        /// <summary>
        /// Called when [validate].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="DBTDebug.DBTException">
        /// key must be of type String. - key
        /// or
        /// value must be of type StyleMapEntry. - value
        /// or
        /// key must match Name property for value - key
        /// </exception>
        protected override void OnValidate(object key, object value)
        {
            // Repeats the insert checks; DictionaryBase also calls this before insert, set and
            // remove, so every path enforces the same rules.
            if (key.GetType() != typeof(System.String)) // Validation
                throw new DBTDebug.DBTException("key must be of type String.", "key");
            if (value.GetType() != typeof(StyleMapEntry)) // Validation
                throw new DBTDebug.DBTException("value must be of type StyleMapEntry.", "value");
            if ((string)key != ((StyleMapEntry)value).Name) // Validation
                throw new DBTDebug.DBTException("key must match Name property for value", "key");
        }
    }
    /// <summary>
    /// Represents a Style Map entry.  
    /// </summary>
    /// 
    [System.ComponentModel.DataObject(true)]
    public class StyleMapEntry
    {
        private string m_StyleName;
        private string m_currentDBTStyle;
        private StyleMapStyleType m_styleType;
        private bool m_inUse;
        private bool m_builtIn;
        private System.Collections.ArrayList m_advancedImplementationsLines;
        private static String LEVEL_DEFAULT_VALUE = "";
        private static Boolean AGGREGATE_DEFAULT_VALUE = false;
        private static Boolean CENTER_DEFAULT_VALUE = true;
        private string m_level = LEVEL_DEFAULT_VALUE;
        private bool m_aggregate = AGGREGATE_DEFAULT_VALUE;
        private bool m_center = CENTER_DEFAULT_VALUE;
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleMapEntry"/> class.
        /// </summary>
        /// <param name="style">The style.</param>
        public StyleMapEntry(SWIFT.Word.Style style)
        {
            // The localized name is used, so keys follow the document's language rather than a
            // fixed English name.
            m_StyleName = style.NameLocal;
            m_inUse = style.InUse;
            m_builtIn = style.BuiltIn;
            switch (style.Type)
            {
                case SWIFT.Word.WdStyleType.wdStyleTypeParagraph:
                    m_styleType = StyleMapStyleType.STYLE_TYPE_PARA;
                    break;
                case SWIFT.Word.WdStyleType.wdStyleTypeCharacter:
                    m_styleType = StyleMapStyleType.STYLE_TYPE_CHAR;
                    break;
                default:
                    m_styleType = StyleMapStyleType.STYLE_TYPE_UNKNOWN;
                    break;
            }
            //For some reason, in older versions the style "Balloon Text" returns "wdStyleTypeParagraph" but it needs an unknown type
            if (style.NameLocal == "Balloon Text")
            {
                m_styleType = StyleMapStyleType.STYLE_TYPE_UNKNOWN;
            }
        }
        /// <summary>
        /// This constructor leaves type, level, style and in-use at their defaults; only built-in
        /// flag, name and lines are set, and a null list throws.
        /// </summary>
        public StyleMapEntry(bool isBuiltIn, string name, System.Collections.ArrayList lines)
        {
            m_builtIn = isBuiltIn;
            m_StyleName = name;
             // The lines are copied into a new list, so later changes to the caller's list do not
             // affect this entry.
             m_advancedImplementationsLines = new System.Collections.ArrayList(lines);
        }
        private static string SafeString(object o, String defaultValue)
        {
            try
            {
                // A non-string object makes the cast throw and yields the default instead; null
                // also yields the default.
                return (o == null) ? defaultValue : (string)o;
            }
            catch { return defaultValue; }
        }
        private static bool SafeBool(object o, bool defaultValue)
        {

            // A null or DBNull value returns the default; any other non-bool value throws
            // InvalidCastException.
            if (o == null || o == DBNull.Value)
                return defaultValue;
            else
                return (bool)o;
        }
        private static StyleMapStyleType SafeStyleType(object o, StyleMapStyleType defaultValue)
        {
            // A null or DBNull object falls back; a boxed int from the "Type" column unboxes to
            // the enum.
            if (o == null || o == DBNull.Value)
                return defaultValue;
            else
                return (StyleMapStyleType)o;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleMapEntry"/> class.
        /// </summary>
        /// <param name="myDisplayName">The display name.</param>
        /// <param name="myType">Type of the style.</param>
        /// <param name="blnInUse">if set to <c>true</c> [BLN in use].</param>
        /// <param name="myDBTStyle">The dbt style.</param>
        /// <param name="myLevel">The level.</param>
        /// <param name="myAggregate">if set to <c>true</c> [myaggregate].</param>
        /// <param name="myCenter">if set to <c>true</c> [mycenter].</param>
        public StyleMapEntry(string myDisplayName, StyleMapStyleType myType, bool blnInUse, string myDBTStyle, string myLevel, bool myAggregate, bool myCenter)
        {
            m_StyleName = StyleMapEntry.SafeString(myDisplayName, null);
            // The parameter is a non-nullable enum boxed to object, so it is never null and the
            // name lookup fallback never applies here; the same holds for the SafeBool calls
            // below.
            m_styleType = StyleMapEntry.SafeStyleType(myType, StyleTypeLookup.FromLocalName(m_StyleName));
            m_inUse = StyleMapEntry.SafeBool(blnInUse, false);
            m_currentDBTStyle = StyleMapEntry.SafeString(myDBTStyle, null);
            m_level = StyleMapEntry.SafeString(myLevel, null);
            m_aggregate = StyleMapEntry.SafeBool(myAggregate, false);
            m_center = StyleMapEntry.SafeBool(myCenter, false);
            m_builtIn = StyleTypeLookup.BuiltInStyles.Contains(m_StyleName);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleMapEntry"/> class.
        /// </summary>
        /// <param name="row">The row.</param>
        public StyleMapEntry(System.Data.DataRow row)
        {
            // handle nulls for all fields
            m_StyleName = StyleMapEntry.SafeString(row["DisplayName"], null);
            // The name is read first so it can supply the fallback type when the row's Type is
            // null.
            m_styleType = StyleMapEntry.SafeStyleType(row["Type"], StyleTypeLookup.FromLocalName(m_StyleName));
            m_inUse = StyleMapEntry.SafeBool(row["InUse"], false);
            m_currentDBTStyle = StyleMapEntry.SafeString(row["DBTStyle"], null);
            m_level = StyleMapEntry.SafeString(row["Level"], null);
            m_aggregate = StyleMapEntry.SafeBool(row["IsAggregate"], false);
            m_center = StyleMapEntry.SafeBool(row["Center"], false);
            m_builtIn = StyleTypeLookup.BuiltInStyles.Contains(m_StyleName);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleMapEntry"/> class.
        /// </summary>
        /// <param name="elem">The elem.</param>
        public StyleMapEntry(System.Xml.Linq.XElement elem)
        {
            // Both class and style attributes are required; a missing one makes the Value access
            // throw.
            m_StyleName = elem.Attribute(StyleMap.CLASS_ATTRIBUTE_NAME).Value;
            m_currentDBTStyle = elem.Attribute(StyleMap.STYLE_ATTRIBUTE_NAME).Value;
            m_styleType = StyleMapEntry.GetStyleType(elem);
            // An entry counts as in use exactly when its mapped style is non-empty; a missing
            // style attribute makes the Value access throw.
            m_inUse = !m_currentDBTStyle.Equals("");
            m_level = (elem.Attribute(StyleMap.LEVEL_ATTRIBUTE_NAME) != null) ? elem.Attribute(StyleMap.LEVEL_ATTRIBUTE_NAME).Value : LEVEL_DEFAULT_VALUE;
            // Missing aggregate attribute falls back to false; otherwise only a case-insensitive
            // "yes" counts as true, so "true" or "1" read as false.
            m_aggregate = (elem.Attribute(StyleMap.AGGREGATE_ATTRIBUTE_NAME) != null) ? elem.Attribute(StyleMap.AGGREGATE_ATTRIBUTE_NAME).Value.ToLower().Equals("yes") : AGGREGATE_DEFAULT_VALUE;
            // Centering uses "true" rather than "yes", unlike the aggregate attribute; a missing
            // attribute gives true, while the row and parameter constructors default to false.
            m_center = (elem.Attribute(StyleMap.CENTER_ATTRIBUTE_NAME) != null) ? elem.Attribute(StyleMap.CENTER_ATTRIBUTE_NAME).Value.ToLower().Equals("true") : CENTER_DEFAULT_VALUE;
            m_builtIn = StyleTypeLookup.BuiltInStyles.Contains(m_StyleName);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleMapEntry"/> class.
        /// </summary>
        /// <param name="wordStyle">The word style.</param>
        /// <param name="dbtStyle">The DBT style.</param>
        /// <param name="styleType">Type of the style.</param>
        /// <param name="inUse">if set to <c>true</c> [in use].</param>
        protected StyleMapEntry(string wordStyle, string dbtStyle, StyleMapStyleType styleType, bool inUse)
        {
          
            m_StyleName = wordStyle;
            m_currentDBTStyle = dbtStyle;
            m_styleType = styleType;
            m_inUse = inUse;
            // Entries built this way start at level 1, though Level still reads back as empty
            // unless the entry is aggregate.
            m_level = "1";
            m_builtIn = StyleTypeLookup.BuiltInStyles.Contains(m_StyleName);
        }
        public StyleMapEntry(string name, string dbtStyle, string level, bool isAggregate, bool center)
        {

            m_StyleName = name;
            m_currentDBTStyle = dbtStyle;
            m_styleType = StyleTypeLookup.FromLocalName(name);
            m_inUse = false;
            m_level = level;
            m_aggregate = isAggregate;
            m_center = center;
            m_builtIn = StyleTypeLookup.BuiltInStyles.Contains(name);

        }
        public string ClassicMapHeader
        {
            get
            {
                // This name gets a bare header; every other name is wrapped as BuiltIn or User
                // followed by the quoted name.
                if (m_StyleName == "AltText")
                {
                    return "AltText";
                }
                else
                {
                    return (m_builtIn ? "BuiltIn" : "User") + " \"" + m_StyleName + "\"";
                }
            }
        }
        public System.Collections.ArrayList AdvancedEntryLines { get { return m_advancedImplementationsLines; } }
        public static StyleMapStyleType GetStyleType(System.Xml.Linq.XElement elem)
        {
            // Any aggregate attribute, whatever its value, forces the paragraph type; the name
            // lookup runs only when the attribute is absent.
            if (elem.Attribute(StyleMap.AGGREGATE_ATTRIBUTE_NAME) == null)
            {
                return StyleTypeLookup.FromLocalName(elem.Attribute(StyleMap.CLASS_ATTRIBUTE_NAME).Value);
            }
            else
                return StyleMapStyleType.STYLE_TYPE_PARA; // aggregate entries are always paragraph styles
        }
        public static void DefineTableColumns(System.Data.DataTable table)
        {
            table.Columns.Add("DisplayName"); ;
            table.Columns.Add("Type", typeof(int));
            table.Columns.Add("InUse", typeof(bool)); ;
            table.Columns.Add("DBTStyle");
            table.Columns.Add("IsAggregate", typeof(bool));
            table.Columns.Add("Level", typeof(string));
            table.Columns.Add("Center", typeof(bool));
            System.Data.DataColumn[] keycolumn = new System.Data.DataColumn[1];
            keycolumn[0] = table.Columns[0];
            // DisplayName is the primary key, so two rows with the same name are rejected by the
            // table.
            table.PrimaryKey = keycolumn;

        }
        public object[] DataRow
        {
            get
            {
                // The order must match the columns added in DefineTableColumns, with Type cast to
                // int to fit its int column.
                return new Object[] { this.DisplayName, (int)this.Type, this.InUse, this.DBTStyle, this.IsAggregate, this.Level, this.Center };
            }
        }
        public string Name
        {
            get
            {
                return m_StyleName;
            }
        }
        public string DisplayName
        {
            get
            {
                return Name;
            }
        }
        public bool InUse
        {
            get
            {
                return m_inUse;
            }
        }
        public StyleMapStyleType Type
        {
            get
            {
                return m_styleType;
            }
        }
        public string Level
        {
            get
            {
                // Level is reported only for aggregate entries; a non-aggregate entry always reads
                // back as the empty default even when a level was stored.
                return (m_aggregate ? m_level : LEVEL_DEFAULT_VALUE);
            }
            set
            {
                // Writes are dropped while the entry is not aggregate, so set IsAggregate before
                // Level or the level is lost.
                if (m_aggregate)
                {
                    m_level = value;
                }
            }
        }
        public bool IsAggregate
        {
            get
            {
                return m_aggregate;
            }
            set
            {
                m_aggregate = value;
            }
        }
        public bool Center
        {
            get
            {
                return m_center;
            }
            set
            {
                m_center = value;
            }
        }
        /// <summary>
        /// Determines whether [has assigned DBT style].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [has assigned DBT style]; otherwise, <c>false</c>.
        /// </returns>
        public bool HasAssignedDBTStyle()
        {
            // Null and the empty string both count as no assigned style.
            return ((DBTStyle != null) && (!DBTStyle.Equals("")));
        }
        /// <summary>
        /// Gets or sets the DBT style.
        /// </summary>
        /// <value>The DBT style.</value>
        public string DBTStyle
        {
            get
            {
                return (m_currentDBTStyle);
            }
            set
            {
                m_currentDBTStyle = value;
            }
        }

    }
    /// <summary>
    /// Class BuiltInStyle
    /// </summary>
    public class BuiltInStyle
    {
        private string m_Name;
        private int m_Index;
        private StyleMapStyleType m_Type;
        /// <summary>
        /// Initializes a new instance of the <see cref="BuiltInStyle"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        /// <param name="type">The type.</param>
        public BuiltInStyle(string name, int index, StyleMapStyleType type)
        {
            m_Name = name;
            m_Index = index;
            m_Type = type;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BuiltInStyle"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The Built-In Index.</param>
        /// <param name="type">The type.</param>
        public BuiltInStyle(string name, BuiltInStyleIndex index, StyleMapStyleType type)
        {
            m_Name = name;
            // The enum is stored as its integer value, matching the int constructor.
            m_Index = (int)index;
            m_Type = type;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return m_Name;
            }
        }
        /// <summary>
        /// Gets the style's index in Word
        /// </summary>
        /// <value>The index.</value>
        public int Index
        {
            get
            {
                return m_Index;
            }
        }
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public StyleMapStyleType Type
        {
            get
            {
                return m_Type;
            }
        }
    }
}
