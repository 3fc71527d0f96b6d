/*
 * Wraps the list formatting of a Word range and offers only the removal of its list numbering.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class ListFormat
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.ListFormat m_Raw;
        private ListFormat(EntryGuard pool, Microsoft.Office.Interop.Word.ListFormat raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static ListFormat Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.ListFormat raw)
        {
            if (pool.Contains(raw))
                return (ListFormat)pool.GetWrapper(raw);
            return new ListFormat(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        /// <summary>
        /// NumberType goes to Word by ref and selects which kind of numbers is removed from the
        /// range this format belongs to.
        /// </summary>
        public void RemoveNumbers(ref Object NumberType)
        {
            m_Raw.RemoveNumbers(ref NumberType);
        }
        #endregion
    }
}
