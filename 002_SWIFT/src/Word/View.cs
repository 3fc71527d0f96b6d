/*
 * Wraps a Word view, reached through Pane.View, and lets callers read and switch draft mode and
 * the view type.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class View
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.View m_Raw;
        private View(EntryGuard pool, Microsoft.Office.Interop.Word.View raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static View Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.View raw)
        {
            if (pool.Contains(raw))
                return (View)pool.GetWrapper(raw);
            return new View(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        /// <summary>
        /// The setters act on Word at once, and nothing is stored in the wrapper.
        /// </summary>
        public bool Draft
        {
            get { return m_Raw.Draft; }
            set { m_Raw.Draft = value; }
        }
        public WdViewType Type
        {
            get { return m_Raw.Type; }
            set { m_Raw.Type = value; }
        }
        #endregion
    }
}
