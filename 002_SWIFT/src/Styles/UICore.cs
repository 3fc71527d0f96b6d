using System.Runtime.InteropServices;
using System.Windows.Forms;

using VeldeZo.SYRERIO;

namespace SWIFT.Styles
{
	/// <summary>
	/// The contents of the style map pane: the custom task pane creates it by the ProgId below, and
	/// the Word 2003 TaskPane holds one. It registers with the StyleMap it shows, which then tells it
	/// of template and data changes; the mapping lists and commands come with the style mapper.
	/// </summary>
	[ComVisible(true), ProgId("SWIFT.Styles.UICore")]
	public class UICore : UserControl
	{
		public const string StyleMapTitle = "Style Map";

		private StyleMap m_StyleMap;

		public StyleMap StyleMap
		{
			get { return m_StyleMap; }
			set
			{
				if (m_StyleMap != null)
					m_StyleMap.RemoveDisplayInstance(this);
				m_StyleMap = value;
				if (m_StyleMap != null)
					m_StyleMap.AddDisplayInstance(this);
			}
		}

		public void OnTemplateChanging(ObmetroTemplateFile newTemplate)
		{
		}

		public void OnTemplateChanged()
		{
		}

		public void OnDataDescriptionChanged()
		{
		}
	}
}
