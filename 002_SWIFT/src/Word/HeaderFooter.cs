/*
 * Wraps a single Word header or footer, telling which kind it is and whether it exists, and giving
 * its text as a Range in the same pool.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class HeaderFooter
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.HeaderFooter m_Raw;
        private HeaderFooter(EntryGuard pool, Microsoft.Office.Interop.Word.HeaderFooter raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static HeaderFooter Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.HeaderFooter raw)
        {
            if (pool.Contains(raw))
                return (HeaderFooter)pool.GetWrapper(raw);
            return new HeaderFooter(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public WdHeaderFooterIndex Index
        {
            get { return m_Raw.Index; }
        }
        /// <summary>
        /// Each read asks Word for the range again and wraps it; the pool returns an existing
        /// wrapper when it already holds that raw range.
        /// </summary>
        public Range Range
        {
            get { return Range.Wrap(m_Pool, m_Raw.Range); }
        }
        public Boolean Exists
        {
            get { return m_Raw.Exists; }
        }
        #endregion
    }
}
