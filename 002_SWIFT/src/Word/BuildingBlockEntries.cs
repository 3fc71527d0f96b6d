/*
 * Exposes a template's building block entries as an enumerable of BuildingBlock wrappers. Unlike
 * the other collections here, its enumerator does not wrap Word's enumerator but walks positions
 * itself. For each index it calls BuildingBlockEntries.Get, which reads Word's Item with a boxed
 * index and wraps the result in the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class BuildingBlockEntriesEnumerator : IEnumerator
    {
        private BuildingBlockEntries m_Entries;
        /// <summary>
        /// Holds the position last moved to; 0 means before the first entry, which fits Word's
        /// 1-based item numbering.
        /// </summary>
        private int m_Index;

        public BuildingBlockEntriesEnumerator(BuildingBlockEntries entries)
        {
            m_Entries = entries;
            m_Index = 0;
        }

        public object Current
        {
            get { return m_Entries.Get(m_Index); }
        }

        public void Reset() { m_Index = 0; }

        /// <summary>
        /// The index is advanced before Current reads it. With Count 3, successive calls move to 1,
        /// 2 and 3, and the fourth call returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (m_Index < m_Entries.Count)
            {
                m_Index += 1;
                return true;
            }

            return false;
        }
    }

    public class BuildingBlockEntries : IEnumerable
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.BuildingBlockEntries m_Raw;
        private BuildingBlockEntries(EntryGuard pool, Microsoft.Office.Interop.Word.BuildingBlockEntries raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static BuildingBlockEntries Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.BuildingBlockEntries raw)
        {
            if (pool.Contains(raw))
                return (BuildingBlockEntries)pool.GetWrapper(raw);
            return new BuildingBlockEntries(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public int Count
        {
            get { return m_Raw.Count; }
        }
        public BuildingBlock Get(int index) { 
            // Word's Item takes the index by ref as an object, so the int is boxed into a local
            // first.
            object varIndex = index;
            return BuildingBlock.Wrap(m_Pool, m_Raw.Item(ref varIndex)); 
        }
        public IEnumerator GetEnumerator() { return new BuildingBlockEntriesEnumerator(this); }
           #endregion
  }
}
