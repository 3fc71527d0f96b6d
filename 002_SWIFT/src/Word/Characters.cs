/*
 * Wraps the characters collection of a Word range, giving its count and each character as a
 * SWIFT.Word Range in the same pool.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Characters
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Characters m_Raw;
        private Characters(EntryGuard pool, Microsoft.Office.Interop.Word.Characters raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Characters Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Characters raw)
        {
            if (pool.Contains(raw))
                return (Characters)pool.GetWrapper(raw);
            return new Characters(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public Int32 Count
        {
            get { return m_Raw.Count; }
        }
        /// <summary>
        /// Index is 1-based as in Word, and the character comes back as a one-character Range
        /// wrapper registered in this pool.
        /// </summary>
        public Range Item(Int32 Index)
        {
            return Range.Wrap(m_Pool, m_Raw[Index]);
        }
        #endregion
   }
}
