/*
 * Wraps a Word range, a span of a document that can be selected, given new bounds, expanded and
 * styled. Its internal Raw property lets other wrappers hand the underlying range back to Word, as
 * AutoTextEntry.Insert and the Selection.FormattedText setter do. Characters and ListFormat come
 * back wrapped in the same pool.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Range
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Range m_Raw;
        private Range(EntryGuard pool, Microsoft.Office.Interop.Word.Range raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Range Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Range raw)
        {
            if (pool.Contains(raw))
                return (Range)pool.GetWrapper(raw);
            return new Range(pool, raw);
        }
        #endregion
        
        #region Member class wrapper methods.
        public void Expand(int unit)
        {
            // Word takes the unit by ref as an object, so the int is boxed into a local first.
            object varUnit = unit;
            m_Raw.Expand(ref varUnit);
        }
        /// <summary>
        /// Internal, so only code in this assembly can reach the interop range.
        /// </summary>
        internal Microsoft.Office.Interop.Word.Range Raw
        {
            get { return m_Raw; }
        }
        public void Select() { m_Raw.Select(); }
        /// <summary>
        /// Start and end are character positions; the range is changed in place and keeps this same
        /// wrapper.
        /// </summary>
        public void SetRange(Int32 nStart, Int32 nEnd) { m_Raw.SetRange(nStart, nEnd); }
        public String Text
        {
            get { return m_Raw.Text; }
        }
        public Characters Characters
        {
            get { return Characters.Wrap(m_Pool, m_Raw.Characters); }
        }
        public ListFormat ListFormat
        {
            get { return ListFormat.Wrap(m_Pool, m_Raw.ListFormat); }
        }
        /// <summary>
        /// The style is saved in ParamPassed first, so a message about a missing style can name it.
        /// </summary>
        public void set_Style(ref Object Style)
        {
            ParamPassed.Save(Style);
            m_Raw.set_Style(ref Style);
        }
        #endregion
    }
}
