/*
 * Wraps a document's styles collection for counting, adding, looking up by name or position, and
 * enumerating. Lookups and additions return Style wrappers in the same pool. Enumeration goes
 * through StylesEnumerator, which forwards movement to Word's enumerator and wraps each raw style
 * as it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class StylesEnumerator : IEnumerator
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private System.Collections.IEnumerator m_Raw;
        /// <summary>
        /// Like the other enumerators, this one does not add itself to the pool.
        /// </summary>
        private StylesEnumerator(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            m_Pool = pool;
            m_Raw = raw;
        }
        internal static StylesEnumerator Wrap(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            if (pool.Contains(raw))
                return (StylesEnumerator)pool.GetWrapper(raw);
            return new StylesEnumerator(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public object Current
        {
            // A style already wrapped in this pool, for example by an earlier Item lookup, comes
            // back as that same wrapper.
            get { return Style.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Style)m_Raw.Current); }
        }
        public void Reset() { m_Raw.Reset(); }
        public bool MoveNext() { return m_Raw.MoveNext(); }
        #endregion
    }


    public class Styles
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Styles m_Raw;
        private Styles(EntryGuard pool, Microsoft.Office.Interop.Word.Styles raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Styles Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Styles raw)
        {
            if (pool.Contains(raw))
                return (Styles)pool.GetWrapper(raw);
            return new Styles(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public Int32 Count
        {
            get { return m_Raw.Count; }
        }
        /// <summary>
        /// Type is passed to Word by ref and chooses the kind of style created; the new raw style
        /// is wrapped and registered in this pool.
        /// </summary>
        public Style Add(String Name, ref Object Type)
        {
            return Style.Wrap(m_Pool, m_Raw.Add(Name, ref Type));
        }
        /// <summary>
        /// Index is a style name or a 1-based position. A name the document lacks makes Word throw.
        /// </summary>
        public Style Item(ref Object Index)
        {
            return Style.Wrap(m_Pool, m_Raw.Item(ref Index));
        }
        public IEnumerator GetEnumerator() { return StylesEnumerator.Wrap(m_Pool, m_Raw.GetEnumerator()); }
        #endregion
    }
}
