/*
 * Wraps the words of a Word selection, giving each word by position as a Range in the same pool.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Words
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Words m_Raw;
        private Words(EntryGuard pool, Microsoft.Office.Interop.Word.Words raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Words Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Words raw)
        {
            if (pool.Contains(raw))
                return (Words)pool.GetWrapper(raw);
            return new Words(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        /// <summary>
        /// Index is 1-based as in Word, and a word usually includes its trailing space.
        /// </summary>
        public Range Item(Int32 Index)
        {
            return Range.Wrap(m_Pool, m_Raw[Index]);
        }
        #endregion
    }
}
