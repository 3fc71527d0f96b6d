using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SWIFT.Acronyms
{
	/// <summary>
	/// The contents of the acronym tables pane: the custom task pane creates it by the ProgId below,
	/// and the Word 2003 TaskPane holds one. The table lists and editing come with the acronym
	/// tables pane.
	/// </summary>
	[ComVisible(true), ProgId("SWIFT.Acronyms.UICore")]
	public class UICore : UserControl
	{
		/// <summary>
		/// Adds the word to the Normal table, the current table while the pane offers no other.
		/// </summary>
		public void Add(string word)
		{
			AcronymTable.Collection[AcronymTable.NormalName].Add(word);
		}
	}
}
