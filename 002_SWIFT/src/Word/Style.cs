/*
 * Wraps a Word style and exposes its name, type, flags, font, paragraph format and linked styles.
 * The internal Raw property lets Selection.set_Style hand the underlying style back to Word. The
 * linked base style and next-paragraph style arrive from Word as untyped objects and are cast and
 * wrapped in the same pool.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Style
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Style m_Raw;
        internal Microsoft.Office.Interop.Word.Style Raw
        {
            get { return m_Raw; }
        }
        private Style(EntryGuard pool, Microsoft.Office.Interop.Word.Style raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Style Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Style raw)
        {
            if (pool.Contains(raw))
                return (Style)pool.GetWrapper(raw);
            return new Style(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public String NameLocal { get { return m_Raw.NameLocal; } }
        public Boolean InUse { get { return m_Raw.InUse; } }
        public Boolean BuiltIn { get { return m_Raw.BuiltIn; } }
        public WdStyleType Type { get { return (WdStyleType)m_Raw.Type; } }
        public Font Font
        {
            get { return Font.Wrap(m_Pool, m_Raw.Font); }
        }
        /// <summary>
        /// Declared as object, but the value returned is the Style wrapper made by casting Word's
        /// untyped BaseStyle.
        /// </summary>
        public object get_BaseStyle() { return Word.Style.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Style)m_Raw.BaseStyle); }
        public ParagraphFormat ParagraphFormat
        {
            get { return ParagraphFormat.Wrap(m_Pool, m_Raw.ParagraphFormat); }
        }
        /// <summary>
        /// Removes the style from its document in Word; nothing here takes the wrapper out of the
        /// pool.
        /// </summary>
        public void Delete() { m_Raw.Delete(); }
        public object get_NextParagraphStyle() { return Word.Style.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Style)m_Raw.NextParagraphStyle); }
        #endregion
    }
}
