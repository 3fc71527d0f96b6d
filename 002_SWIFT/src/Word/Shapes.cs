/*
 * Wraps a document's shapes collection, each shape and the enumerator over them, so shapes can be
 * counted, walked and opened to their OLE format. Shapes.GetEnumerator wraps Word's enumerator.
 * ShapesEnumerator forwards movement to it and wraps each raw shape as a Shape in the same pool.
 * From a Shape, the OLE format is wrapped by Word.OleFormat in that same pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class ShapesEnumerator : IEnumerator
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private System.Collections.IEnumerator m_Raw;
        /// <summary>
        /// Unlike Shape and Shapes, this constructor does not register itself with the pool.
        /// </summary>
        private ShapesEnumerator(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            m_Pool = pool;
            m_Raw = raw;
        }
        internal static ShapesEnumerator Wrap(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            if (pool.Contains(raw))
                return (ShapesEnumerator)pool.GetWrapper(raw);
            return new ShapesEnumerator(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public object Current
        {
            // The raw item is cast to the interop Shape, so an item of any other type would throw
            // here.
            get { return Shape.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Shape)m_Raw.Current); }
        }
        public void Reset() { m_Raw.Reset(); }
        public bool MoveNext() { return m_Raw.MoveNext(); }
        #endregion
    }

    public class Shape
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Shape m_Raw;
        private Shape(EntryGuard pool, Microsoft.Office.Interop.Word.Shape raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Shape Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Shape raw)
        {
            if (pool.Contains(raw))
                return (Shape)pool.GetWrapper(raw);
            return new Shape(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public OleFormat OleFormat
        {
            // Word names the raw property OLEFormat; the wrapper exposes it as OleFormat and wraps
            // it in this shape's pool.
            get { return Word.OleFormat.Wrap(m_Pool, m_Raw.OLEFormat); }
        }
        #endregion
    }

    public class Shapes
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Shapes m_Raw;
        private Shapes(EntryGuard pool, Microsoft.Office.Interop.Word.Shapes raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Shapes Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Shapes raw)
        {
            if (pool.Contains(raw))
                return (Shapes)pool.GetWrapper(raw);
            return new Shapes(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public IEnumerator GetEnumerator() { return ShapesEnumerator.Wrap(m_Pool, m_Raw.GetEnumerator()); }
        /// <summary>
        /// Count is read from Word on every access.
        /// </summary>
        public Int32 Count
        {
            get { return m_Raw.Count; }
        }
        #endregion
    }
}
