/*
 * Wraps a Word window pane so callers can reach its View. The view is wrapped in the same pool, so
 * settings such as draft mode can be read and changed.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Pane
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Pane m_Raw;
        private Pane(EntryGuard pool, Microsoft.Office.Interop.Word.Pane raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Pane Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Pane raw)
        {
            if (pool.Contains(raw))
                return (Pane)pool.GetWrapper(raw);
            return new Pane(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public View View
        {
            get { return View.Wrap(m_Pool, m_Raw.View); }
        }
        #endregion
    }
}
