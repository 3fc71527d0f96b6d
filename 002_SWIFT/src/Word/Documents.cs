/*
 * Wraps Word's collection of open documents, exposing its count and a way to create a new document
 * that comes back wrapped in the same pool.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Documents
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Documents m_Raw;
        private Documents(EntryGuard pool, Microsoft.Office.Interop.Word.Documents raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Documents Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Documents raw)
        {
            if (pool.Contains(raw))
                return (Documents)pool.GetWrapper(raw);
            return new Documents(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public Int32 Count
        {
            get { return m_Raw.Count; }
        }
        /// <summary>
        /// All four arguments go to Word by ref as its own optional parameters, and the new
        /// document is wrapped in this collection's pool.
        /// </summary>
        public Document Add(ref Object Template, ref Object NewTemplate, ref Object DocumentType, ref Object Visible)
        {
            return Document.Wrap(m_Pool, m_Raw.Add(ref Template, ref NewTemplate, ref DocumentType, ref Visible));
        }
        #endregion
    }
}
