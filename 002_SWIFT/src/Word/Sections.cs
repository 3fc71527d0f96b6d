/*
 * Makes a document's sections enumerable as Section wrappers. Sections.GetEnumerator asks Word for
 * its enumerator and wraps it. SectionsEnumerator then forwards MoveNext and Reset to Word and
 * wraps each raw section as it is read, so every item shares the collection's pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class SectionsEnumerator : IEnumerator
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private System.Collections.IEnumerator m_Raw;
        /// <summary>
        /// The constructor does not add the enumerator to the pool, so each GetEnumerator call
        /// builds a new wrapper unless the pool already holds that raw enumerator.
        /// </summary>
        private SectionsEnumerator(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            m_Pool = pool;
            m_Raw = raw;
        }
        internal static SectionsEnumerator Wrap(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            if (pool.Contains(raw))
                return (SectionsEnumerator)pool.GetWrapper(raw);
            return new SectionsEnumerator(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public object Current
        {
            // A raw section already wrapped in this pool returns its existing wrapper.
            get { return Section.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Section)m_Raw.Current); }
        }
        public void Reset() { m_Raw.Reset(); }
        public bool MoveNext() { return m_Raw.MoveNext(); }
        #endregion
    }


    public class Sections
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Sections m_Raw;
        private Sections(EntryGuard pool, Microsoft.Office.Interop.Word.Sections raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Sections Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Sections raw)
        {
            if (pool.Contains(raw))
                return (Sections)pool.GetWrapper(raw);
            return new Sections(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public IEnumerator GetEnumerator()
        {
            return SectionsEnumerator.Wrap(m_Pool, m_Raw.GetEnumerator());
        }
        #endregion
    }
}
