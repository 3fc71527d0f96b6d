using System;
using System.Collections;
using System.Collections.Generic;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// The styles of a translator template, in the template's order. Names match exactly.
	/// </summary>
	public class ObmetroStyleNames : IEnumerable<ObmetroStyleDef>
	{
		private List<ObmetroStyleDef> m_Defs = new List<ObmetroStyleDef>();
		private Dictionary<string, ObmetroStyleDef> m_ByName = new Dictionary<string, ObmetroStyleDef>(StringComparer.Ordinal);

		/// <summary>
		/// A later definition of a name replaces the earlier one in its place.
		/// </summary>
		internal void Add(ObmetroStyleDef def)
		{
			ObmetroStyleDef earlier;
			if (m_ByName.TryGetValue(def.Name, out earlier))
				m_Defs[m_Defs.IndexOf(earlier)] = def;
			else
				m_Defs.Add(def);
			m_ByName[def.Name] = def;
		}

		/// <summary>
		/// The style called name, or null when the template has none.
		/// </summary>
		public ObmetroStyleDef Def(string name)
		{
			ObmetroStyleDef def;
			if (name != null && m_ByName.TryGetValue(name, out def))
				return def;
			return null;
		}

		public IEnumerator<ObmetroStyleDef> GetEnumerator()
		{
			return m_Defs.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
