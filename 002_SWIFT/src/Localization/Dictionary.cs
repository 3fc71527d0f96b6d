using System;
using System.Globalization;
using System.Xml;

// Project-based using clauses
using System.IO;
using System.Collections;
using DBTDebug;
using DBTDebug.Logger;
using SWIFT.Localization.Serialization;
using XmlSerializer = System.Xml.Serialization.XmlSerializer;

namespace SWIFT.Localization
{

/// <summary>
/// A collection of localized string entries.
/// </summary>
public class Dictionary : DictionaryBase
{
			public	static	readonly	string	FileExtension		=	".xml";
			/// <summary>
			/// Read once at type initialisation, e.g. "fr-CA" here and "fr" below. Later changes to
			/// the UI culture are not seen.
			/// </summary>
			public	static	readonly	string	SpecificLanguage	=	CultureInfo.CurrentUICulture.Name;
			public	static	readonly	string	GenericLanguage		=	CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			private	static	Dictionary		m_GlobalCollection;

// Static Methods
/// <summary>
/// Return the global (default) Dictionary.
/// </summary>
/// <returns>The collection</returns>
private static	Dictionary	GlobalCollection	{	get																															{
	if (m_GlobalCollection == null) { m_GlobalCollection = new Dictionary(); }
	return m_GlobalCollection;																
}}

public static Dictionary Get()
{
	return GlobalCollection;
}

public void Export (string path)
{
	dictionary	loc = new dictionary (this, "TODO");
	Type		t = loc.GetType();
	XmlSerializer	ser = new XmlSerializer (t);
	StringWriter	o = new StringWriter();
	FileStream		stream = new FileStream (path, FileMode.Create);
	ser.Serialize (stream, loc);
	stream.Close();
}

public static string	FilePrefix1	{	get
	{
		// Names are appended directly to this path, so the data location must end with a directory
		// separator.
		return Configuration.Instance.DataFileLocation.FullName;
	}}

public static string	FilePrefix2	{	get
	{
		// E.g. "C:\Data\" with culture "fr-CA" gives "C:\Data\fr-CA\".
		return FilePrefix1	+	SpecificLanguage	+	Path.DirectorySeparatorChar.ToString();
	}}

public static string	FilePrefix3	{	get
	{
		return FilePrefix1	+	GenericLanguage		+	Path.DirectorySeparatorChar.ToString();
	}}

/// <summary>
/// Loads a named dictionary once into the caller's cache field. The empty dictionary is kept even
/// when no file is found, so later calls do not retry.
/// </summary>
protected static Dictionary Load (ref Dictionary dictionary, string name)
{
	if (dictionary == null)
	{
		dictionary = new Dictionary();
		string	file1 = FilePrefix1	+	name	+	FileExtension;
		string	file2 = FilePrefix2	+	name	+	FileExtension;
		string	file3 = FilePrefix3	+	name	+	FileExtension;
		// Files are tried in order: data folder, specific-culture folder, then two-letter language
		// folder. The first file that loads wins and the rest are not read. The popup shows only
		// when all three fail and debug popups are on.
		if (	!dictionary.Load (file1)		&&
				!dictionary.Load (file2)		&&
				!dictionary.Load (file3)		&&
				Options.DisplayDebugPopups	)
		{
			MessageBox.Show (StringLocalizer.Format ("No dictionary found in:\n{0}\n{1}", file2, file3));
		}
	}

	return dictionary;
}

protected bool Load (string file)
{
	dictionary	loc = new dictionary (this, "TODO");
	Type		t = loc.GetType();
	XmlSerializer	ser = new XmlSerializer (t);
	FileStream	s = null;
	try
	{
		// Any failure to open or deserialise, including a missing file, is logged and yields
		// false, leaving the current entries as they are.
		s = new FileStream (file, FileMode.Open);
		loc = (dictionary)ser.Deserialize (s);
	}
	catch (Exception e)
	{
		MyLogger.WriteRoutineException (e);
		loc = null;
	}
	finally { if (s != null) { s.Close(); } }

	if (loc != null)
	{
		// The dictionary is cleared only after a successful parse, so a good file replaces the
		// contents entirely.
		Dictionary.Clear();

		foreach (entryType entry in loc.entry)
		{
			// An entry whose key is already present, or that fails the checks in OnInsert, is
			// skipped on its own rather than failing the whole file.
			try			{ Add (entry.id, entry.english, entry.local); }
			catch (Exception) { continue; }
		}
		return true;
	}

	return false;
}

/// <summary>
/// Gets or sets the <see cref="DictionaryEntry"></see> associated with the given key.
/// </summary>
/// <param name="key">The key whose value to get or set.</param>
	public	DictionaryEntry		this[string key]	{	get													{
	// A missing key gives null here and the next line then throws, so callers must check Contains
	// first.
	DictionaryEntry	dictionaryEntry = (DictionaryEntry)Dictionary[key];
	if (dictionaryEntry.DictionaryKey != key) { throw new DBTException ("existing dictionary value has invalid key"); }
	return dictionaryEntry;									}
													set	{	Dictionary [key] = value;			}}

/// <summary>
/// Gets an <see cref="ICollection"></see> containing the keys in the <see cref="Dictionary"></see>.
/// </summary>
public	ICollection			Keys				{	get	{	return Dictionary.Keys;				}}

/// <summary>
/// Gets an <see cref="ICollection"></see> containing the values in the <see cref="Dictionary"></see>.
/// </summary>
public	ICollection			Values				{	get	{	return Dictionary.Values;			}}

/// <summary>
/// Adds an element with the provided key and value to the <see cref="Dictionary"></see> .
/// </summary>
/// <param name="value">The <see cref="DictionaryEntry"></see> object to use as the value of the element to add.</param>
public	void				Add					(DictionaryEntry value)	{	Dictionary.Add (value.DictionaryKey, value);		}

public	void				Add					(string id, string english, string local)
{
	DictionaryEntry	value = new DictionaryEntry (id, english, local);
	Add (value);
}

public void Add (string english, string local)
{
	DictionaryEntry	value = new DictionaryEntry (english, local);
	Add (value);
}

/// <summary>
/// Determines whether the <see cref="Dictionary"></see> contains a specific key.
/// </summary>
/// <param name="key">The key to locate in the <see cref="Dictionary"></see> .</param>
/// <returns>true if the <see cref="Dictionary"></see> contains an element with the specified key; otherwise, false.</returns>
public	bool				Contains			(string key)			{	return Dictionary.Contains (key);					}

/// <summary>
/// Removes the element with the specified key from the &lt;see cref="Dictionary"/&gt; .
/// </summary>
/// <param name="key">The key of the element to remove.</param>
public	void				Remove				(string key)			{	Dictionary.Remove (key);							}

/// <summary>
/// Performs additional custom processes before inserting a new element into the <see cref="Dictionary"></see> instance.
/// </summary>
/// <param name="key">The key of the new element.</param>
/// <param name="value">The value of the new element.</param>
protected override void OnInsert (Object key, Object value)
{
	// These are exact type checks: a subclass of DictionaryEntry is refused, and a null value
	// throws NullReferenceException before any of these messages.
	if (key.GetType() != typeof (String))				{	throw new DBTException ("key must be of type String.", "key");				}
	if (value.GetType() != typeof (DictionaryEntry))	{	throw new DBTException ("value must be of type DictionaryEntry.", "value");	}
	// Keeps every stored entry findable by its own DictionaryKey; the indexer getter checks this
	// again on read.
	if (((DictionaryEntry)value).DictionaryKey != (string)key)	{	throw new DBTException ("key must match value.DictionaryKey.", "key");		}
}

/// <summary>
/// Performs additional processes before removing an element from the <see cref="Dictionary"></see> instance.
/// </summary>
/// <param name="key">The key of the element to remove.</param>
/// <param name="value">The value of the element to remove.</param>
protected override void OnRemove (Object key, Object value)
{
	if (key.GetType() != typeof (String))	{	throw new DBTException ("key must be of type String.", "key");	}
}

/// <summary>
/// Performs additional custom processes before setting a value in the <see cref="Dictionary"></see> instance.
/// </summary>
/// <param name="key">The key of the element to locate.</param>
/// <param name="oldValue">The old value of the element associated with key.</param>
/// <param name="newValue">The new value of the element associated with key.</param>
protected override void OnSet (Object key, Object oldValue, Object newValue)
{
	if (key.GetType() != typeof (String))						{	throw new DBTException ("key must be of type String.", "key");				}
	// Replacement through the indexer setter follows the same rules as OnInsert.
	if (newValue.GetType() != typeof (DictionaryEntry))			{	throw new DBTException ("newValue must be of type DictionaryEntry.", "newValue");	}
	if (((DictionaryEntry)newValue).DictionaryKey != (string)key)	{	throw new DBTException ("key must match value.DictionaryKey.", "key");		}
}

/// <summary>
/// Performs additional custom processes when validating an element of the <see cref="Dictionary"></see> instance.
/// </summary>
/// <param name="key">The key of the element to validate.</param>
/// <param name="value">The value of the element to validate.</param>
protected override void OnValidate (Object key, Object value)
{
	if (key.GetType() != typeof (String))				{	throw new DBTException ("key must be of type String.", "key");				}
	if (value.GetType() != typeof (DictionaryEntry))	{	throw new DBTException ("value must be of type DictionaryEntry.", "value");	}
	if (((DictionaryEntry)value).DictionaryKey != (string)key)	{	throw new DBTException ("key must match value.DictionaryKey.", "key");		}
}

} // class Dictionary

} // namespace SWIFT.Localization
