/*
 * Plain data object with settable Acronym and Meaning strings, both null until set, marked as a
 * data-binding source.
 */
namespace SWIFT.Acronyms
{
	[System.ComponentModel.DataObject(true)]
	public class AcronymTableEntry
	{
		private string m_Acronym;
		private string m_Meaning;

		public string Acronym { get { return m_Acronym; } set { m_Acronym = value; } }
		public string Meaning { get { return m_Meaning; } set { m_Meaning = value; } }

		public AcronymTableEntry()
		{
		}
	} // class
} // namespace
