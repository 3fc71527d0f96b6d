/*
 * Reads and sets paragraph formatting for a Word selection or style through a pooled wrapper.
 * Every property forwards to the raw format on each get and set. A set therefore changes the
 * paragraphs in Word at once, and nothing is held in the wrapper. Style changes go through
 * set_Style, which records the requested style with ParamPassed before Word applies it.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class ParagraphFormat
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.ParagraphFormat m_Raw;
        private ParagraphFormat(EntryGuard pool, Microsoft.Office.Interop.Word.ParagraphFormat raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static ParagraphFormat Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.ParagraphFormat raw)
        {
            if (pool.Contains(raw))
                return (ParagraphFormat)pool.GetWrapper(raw);
            return new ParagraphFormat(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        /// <summary>
        /// The explicit casts carry the alignment across by its numeric value, between this
        /// property's enum type and the interop one.
        /// </summary>
        public WdParagraphAlignment Alignment
        {
            get { return (WdParagraphAlignment)m_Raw.Alignment; }
            set { m_Raw.Alignment = (Microsoft.Office.Interop.Word.WdParagraphAlignment)value; }
        }
        /// <summary>
        /// These three properties use Word's int flags rather than bools, so a value read from
        /// mixed paragraphs may be neither true nor false.
        /// </summary>
        public Int32 KeepTogether
        {
            get { return m_Raw.KeepTogether; }
            set { m_Raw.KeepTogether = value; }
        }
        public Int32 KeepWithNext
        {
            get { return m_Raw.KeepWithNext; }
            set { m_Raw. KeepWithNext = value;   }
        }
        public Int32 WidowControl
        {
            get { return m_Raw.WidowControl; }
            set { m_Raw.WidowControl = value;  }
        }
        /// <summary>
        /// Indent and spacing values are measured in points.
        /// </summary>
        public Single LeftIndent
        {
            get { return m_Raw.LeftIndent; }
            set { m_Raw.LeftIndent = value;  }
        }
        /// <summary>
        /// Cast in both directions by numeric value, as with Alignment.
        /// </summary>
        public WdOutlineLevel OutlineLevel
        {
            get { return (WdOutlineLevel)m_Raw.OutlineLevel; }
            set { m_Raw.OutlineLevel = (Microsoft.Office.Interop.Word.WdOutlineLevel)value; }
        }
        public Single LineSpacing
        {
            get { return m_Raw.LineSpacing; }
            set { m_Raw.LineSpacing = value;  }
        }
        public Single SpaceAfter
        {
            get { return m_Raw.SpaceAfter; }
            set { m_Raw.SpaceAfter = value;  }
        }
        public Single SpaceBefore
        {
            get { return m_Raw.SpaceBefore; }
            set { m_Raw.SpaceBefore = value; }
        }
        /// <summary>
        /// The style is saved in ParamPassed first, so a message about a missing style can name it.
        /// </summary>
        public void set_Style(ref Object Style)
        {
            ParamPassed.Save(Style);
            // If Word rejects the style, ParamPassed still holds it, because it was saved before
            // this call.
            m_Raw.set_Style(ref Style);
        }
        #endregion
    }
}
