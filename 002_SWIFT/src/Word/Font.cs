/*
 * Gives read-only access to a Word font's name, size, colour and effect flags through a pooled
 * wrapper. Every property reads straight from the raw font on each access. Values therefore
 * reflect the font at the moment of reading, and nothing is cached in the wrapper.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Font
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Font m_Raw;
        private Font(EntryGuard pool, Microsoft.Office.Interop.Word.Font raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Font Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Font raw)
        {
            if (pool.Contains(raw))
                return (Font)pool.GetWrapper(raw);
            return new Font(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public String Name
        {
            get { return m_Raw.Name; }
        }
        /// <summary>
        /// Word reports these effects as ints rather than bools, so a mixed range can be told apart
        /// from plain true and false.
        /// </summary>
        public int Superscript
        {
            get { return m_Raw.Superscript; }
        }
        public int Subscript
        {
            get { return m_Raw.Subscript; }
        }
        public int Bold
        {
            get { return m_Raw.Bold; }
        }
        public int Italic
        {
            get { return m_Raw.Italic; }
        }
        public WdUnderline Underline
        {
            get { return m_Raw.Underline; }
        }
        /// <summary>
        /// Size is measured in points.
        /// </summary>
        public Single Size
        {
            get { return m_Raw.Size; }
        }
        public int StrikeThrough
        {
            get { return m_Raw.StrikeThrough; }
        }
        public int Hidden
        {
            get { return m_Raw.Hidden; }
        }
        public WdColor Color
        {
            get { return (WdColor)m_Raw.Color; }
        }

        #endregion
    }
}
