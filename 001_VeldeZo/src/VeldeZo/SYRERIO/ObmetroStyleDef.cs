namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// One style of a translator template.
	/// </summary>
	public class ObmetroStyleDef
	{
		private string m_Name;
		private string m_StartCodes;
		private bool m_IsRecommended;

		internal ObmetroStyleDef(string name, string startCodes, bool isRecommended)
		{
			m_Name = name;
			m_StartCodes = startCodes;
			m_IsRecommended = isRecommended;
		}

		public string Name
		{
			get { return m_Name; }
		}

		/// <summary>
		/// The translator codes that begin the style.
		/// </summary>
		public string StartCodes
		{
			get { return m_StartCodes; }
		}

		/// <summary>
		/// Whether the template recommends the style for use.
		/// </summary>
		public bool IsRecommended
		{
			get { return m_IsRecommended; }
		}
	}
}
