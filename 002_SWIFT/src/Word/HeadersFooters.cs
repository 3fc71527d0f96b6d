/*
 * Wraps the headers or the footers of one section, the collection that Section.Headers and
 * Section.Footers return. Callers can enumerate it and get HeaderFooter wrappers through
 * HeadersFootersEnumerator. They can also pick one entry by its WdHeaderFooterIndex with Item. All
 * wrappers made here share the collection's pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class HeadersFootersEnumerator : IEnumerator
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private System.Collections.IEnumerator m_Raw;
        /// <summary>
        /// As with the other enumerators, the constructor leaves the pool untouched, so Wrap builds
        /// a new enumerator unless the pool already holds this raw one.
        /// </summary>
        private HeadersFootersEnumerator(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            m_Pool = pool;
            m_Raw = raw;
        }
        internal static HeadersFootersEnumerator Wrap(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            if (pool.Contains(raw))
                return (HeadersFootersEnumerator)pool.GetWrapper(raw);
            return new HeadersFootersEnumerator(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        /// <summary>
        /// Each element is one header or footer, wrapped as a HeaderFooter.
        /// </summary>
        public object Current
        {
            get { return HeaderFooter.Wrap(m_Pool, (Microsoft.Office.Interop.Word.HeaderFooter)m_Raw.Current); }
        }
        public void Reset() { m_Raw.Reset(); }
        /// <summary>
        /// Advancing and resetting go straight to Word's enumerator; only Current converts
        /// anything.
        /// </summary>
        public bool MoveNext() { return m_Raw.MoveNext(); }
        #endregion
    }


    public class HeadersFooters
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.HeadersFooters m_Raw;
        private HeadersFooters(EntryGuard pool, Microsoft.Office.Interop.Word.HeadersFooters raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static HeadersFooters Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.HeadersFooters raw)
        {
            if (pool.Contains(raw))
                return (HeadersFooters)pool.GetWrapper(raw);
            return new HeadersFooters(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public IEnumerator GetEnumerator() { return HeadersFootersEnumerator.Wrap(m_Pool, m_Raw.GetEnumerator()); }
        /// <summary>
        /// The index picks one header or footer of the section by its kind, and the result is
        /// wrapped in this collection's pool.
        /// </summary>
        public HeaderFooter Item(WdHeaderFooterIndex myIndex)
        {
            return HeaderFooter.Wrap(m_Pool, m_Raw[myIndex]);
        }
        #endregion
    }
}
