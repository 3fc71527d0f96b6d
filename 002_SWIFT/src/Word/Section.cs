/*
 * Wraps one document section and exposes its headers and its footers, each as a HeadersFooters
 * collection in the same pool.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Section
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Section m_Raw;
        private Section(EntryGuard pool, Microsoft.Office.Interop.Word.Section raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Section Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Section raw)
        {
            if (pool.Contains(raw))
                return (Section)pool.GetWrapper(raw);
            return new Section(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        /// <summary>
        /// Headers and Footers wrap different raw collections, so they yield separate wrappers even
        /// though both share this section's pool.
        /// </summary>
        public HeadersFooters Headers
        {
            get { return HeadersFooters.Wrap(m_Pool, m_Raw.Headers); }
        }
        public HeadersFooters Footers
        {
            get { return HeadersFooters.Wrap(m_Pool, m_Raw.Footers); }
        }
        #endregion
    }
}
