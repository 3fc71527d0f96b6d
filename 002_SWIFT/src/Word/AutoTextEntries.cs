/*
 * Wraps Word's AutoText entries collection, its enumerator and each entry, so callers work with
 * SWIFT.Word types instead of raw interop objects. Every wrapper keeps the EntryGuard pool it came
 * from and hands that same pool to anything it wraps. One pool therefore follows a whole chain,
 * such as template, entries, enumerator, entry and inserted range. Each Wrap asks the pool for an
 * existing wrapper of the raw object before it builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using System.Collections;

namespace SWIFT.Word
{
    public class AutoTextEntry
    {
        #region Pool maintenance.
        /// <summary>
        /// The pool shared with every wrapper made from this entry; Insert passes it on to the
        /// Range it returns.
        /// </summary>
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.AutoTextEntry m_Raw;
        private AutoTextEntry(EntryGuard pool, Microsoft.Office.Interop.Word.AutoTextEntry raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            // Registering here is what lets a later Wrap of the same raw entry return this
            // instance instead of a second wrapper.
            m_Pool.Add(this, raw);
        }
        /// <summary>
        /// Returns the wrapper the pool already holds for raw; otherwise it constructs one, which
        /// adds itself to the pool.
        /// </summary>
        internal static AutoTextEntry Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.AutoTextEntry raw)
        {
            if (pool.Contains(raw))
                return (AutoTextEntry)pool.GetWrapper(raw);
            return new AutoTextEntry(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public string Name { get { return m_Raw.Name; } }
        public string ValueDontUse { get { return m_Raw.Value; } }
        /// <summary>
        /// Where is unwrapped through its internal Raw property so Word receives its own Range, and
        /// the range Word returns is wrapped in this entry's pool.
        /// </summary>
        public Range Insert(Range Where, ref object RichText)
        {
            return Range.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Range)m_Raw.Insert(Where.Raw, ref RichText));
        }
        #endregion
    }

    public class AutoTextEntriesEnumerator : IEnumerator
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private System.Collections.IEnumerator m_Raw;
        /// <summary>
        /// The constructor does not add the enumerator to the pool, so Wrap returns a cached one
        /// only if the pool already holds this raw enumerator.
        /// </summary>
        private AutoTextEntriesEnumerator(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            m_Pool = pool;
            m_Raw = raw;
        }
        internal static AutoTextEntriesEnumerator Wrap(EntryGuard pool, System.Collections.IEnumerator raw)
        {
            if (pool.Contains(raw))
                return (AutoTextEntriesEnumerator)pool.GetWrapper(raw);
            return new AutoTextEntriesEnumerator(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        public object Current
        {
            // Each read wraps the raw current item, and an entry already in the pool comes back as
            // its existing wrapper.
            get { return AutoTextEntry.Wrap(m_Pool, (Microsoft.Office.Interop.Word.AutoTextEntry)m_Raw.Current); }
        }
        public void Reset() { m_Raw.Reset(); }
        public bool MoveNext() { return m_Raw.MoveNext(); }
        #endregion
    }


    public class AutoTextEntries
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.AutoTextEntries m_Raw;
        private AutoTextEntries(EntryGuard pool, Microsoft.Office.Interop.Word.AutoTextEntries raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static AutoTextEntries Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.AutoTextEntries raw)
        {
            if (pool.Contains(raw))
                return (AutoTextEntries)pool.GetWrapper(raw);
            return new AutoTextEntries(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        /// <summary>
        /// Order and count come from Word's own enumerator; this code only converts the items as
        /// they are read.
        /// </summary>
        public IEnumerator GetEnumerator() { return AutoTextEntriesEnumerator.Wrap(m_Pool, m_Raw.GetEnumerator()); }
        #endregion
   }
}
