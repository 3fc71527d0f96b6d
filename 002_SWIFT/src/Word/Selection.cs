/*
 * Wraps Word's selection, the main entry point for typing, moving, copying, deleting and styling
 * text at the cursor. Movement and deletion take their Word arguments by ref and pass them on
 * unchanged. Formatting, words and ranges come back as wrappers in the same pool. Style changes
 * record the requested style with ParamPassed before Word applies it, and get_StyleName reads the
 * current style back through a pooled Style wrapper.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Selection
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Selection m_Raw;
        private Selection(EntryGuard pool, Microsoft.Office.Interop.Word.Selection raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Selection Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Selection raw)
        {
            if (pool.Contains(raw))
                return (Selection)pool.GetWrapper(raw);
            return new Selection(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public void Copy() { m_Raw.Copy(); }
        public void Paste() { m_Raw.Paste(); }
        public ParagraphFormat ParagraphFormat
        {
            get { return ParagraphFormat.Wrap(m_Pool, m_Raw.ParagraphFormat); }
        }
        public Words Words
        {
            get { return Words.Wrap(m_Pool, m_Raw.Words); }
        }
        public Int32 MoveRight(ref Object Unit, ref Object Count, ref Object Extend)
        {
            // Returns Word's count of units actually moved.
            return m_Raw.MoveRight(ref Unit, ref Count, ref Extend);
        }
        public Int32 HomeKey(ref Object Unit, ref Object Extend)
        {
            return m_Raw.HomeKey(ref Unit, ref Extend);
        }
        public void TypeText(String Text) { m_Raw.TypeText(Text); }
        /// <summary>
        /// Word returns the style as an untyped object, so it is cast to the interop Style and
        /// wrapped before its local name is read.
        /// </summary>
        public string get_StyleName() { return Style.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Style)m_Raw.Style).NameLocal; }
        /// <summary>
        /// Both forms save the style in ParamPassed first, so a message about a missing style can
        /// name it. The Style form hands Word the wrapped style object.
        /// </summary>
        public void set_Style(ref Object Style)
        {
            ParamPassed.Save(Style);
            m_Raw.set_Style(ref Style);
        }
        public void set_Style(Style style)
        {
            ParamPassed.Save(style.NameLocal);
            // The raw style is copied into an object local because Word's set_Style needs a ref
            // object argument.
            object raw = style.Raw;
            m_Raw.set_Style(ref raw);
        }
        public void TypeParagraph() { m_Raw.TypeParagraph(); }
        public void WholeStory() { m_Raw.WholeStory(); }
        public void Delete(ref Object Unit, ref Object Count) { m_Raw.Delete(ref Unit, ref Count); }
        public Range Range
        {
            get { return Range.Wrap(m_Pool, m_Raw.Range); }
        }
        public void InsertAfter(String Text) { m_Raw.InsertAfter(Text); }
        public String Text
        {
            get { return m_Raw.Text; }
            set { m_Raw.Text = value; }
        }
        public Range FormattedText
        {
            get { return SWIFT.Word.Range.Wrap(m_Pool, m_Raw.FormattedText); }
            // The setter copies the formatted text of the given range into the selection,
            // replacing what is selected; value must be a non-null Range, since its Raw is read.
            set { m_Raw.FormattedText = value.Raw.FormattedText; }
        }
        public void ClearFormatting() { m_Raw.ClearFormatting(); }
        public void ClearCharacterStyle() { m_Raw.ClearCharacterStyle(); }
        #endregion
    }
}
