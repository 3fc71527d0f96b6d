/*
 * One localized string, made of an optional Id, the English text and a local translation. An entry
 * is keyed by its Id when set and by the English text otherwise, and it displays the local text
 * when that is present and not empty.
 */
namespace SWIFT.Localization
{
	public class DictionaryEntry
	{
		private string m_Id;
		private string m_English;
		private string m_Local;

		public DictionaryEntry (string English, string Local)
		{
			m_Id = null;
			m_English = English;
			m_Local = Local;
		}

		public DictionaryEntry (string Id, string English, string Local)
		{
			m_Id = Id;
			m_English = English;
			m_Local = Local;
		}

		public string Id { get { return m_Id; } }

		public string DictionaryKey
		{
			get
			{
				// ("Hello", "Hallo") is keyed as "Hello"; with the Id "greet" it is keyed as
				// "greet".
				if (m_Id != null) { return m_Id; }
				return m_English;
			}
		}

		public string English { get { return m_English; } }

		public string Local { get { return m_Local; } }

		public string Display
		{
			get
			{
				// A null or empty translation falls back to the English text.
				if ((m_Local != null) && (m_Local != "")) { return m_Local; }
				return m_English;
			}
		}
	} // class
} // namespace
