using System;

namespace SWIFT.Styles
{
	/// <summary>
	/// This class exists to provide a centralized means of retrieving
	/// the type information associated with a particular WordML style.
	/// In the long run, this probably should be part of the API for
	/// style maps.
	/// </summary>
	public class StyleTypeLookup
	{
		/// <summary>
		/// Created lazily on first access through BuiltInStyles; the check-then-create is not
		/// synchronized, so concurrent first callers may each build a collection.
		/// </summary>
		private static BuiltInStyleCollection m_BuiltInStyles = null;
		public static BuiltInStyleCollection BuiltInStyles { get { if (m_BuiltInStyles == null) { m_BuiltInStyles = new BuiltInStyleCollection(); } return m_BuiltInStyles; } }

		public static StyleMapStyleType FromLocalName(string localName)
		{
			if (StyleTypeLookup.BuiltInStyles.Contains(localName))
			{
				return StyleTypeLookup.BuiltInStyles[localName].Type;
			}

			// Names not found among the built-in styles, including custom styles, map to
			// STYLE_TYPE_UNKNOWN rather than throwing.
			return StyleMapStyleType.STYLE_TYPE_UNKNOWN;
		}
	}
}
