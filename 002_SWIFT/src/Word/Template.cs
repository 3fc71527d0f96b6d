/*
 * Wraps a Word template, giving its name, its full path, and its AutoText and building block
 * collections as wrappers in the same pool.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace SWIFT.Word
{
    public class Template
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Template m_Raw;
        private Template(EntryGuard pool, Microsoft.Office.Interop.Word.Template raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Template Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Template raw)
        {
            if (pool.Contains(raw))
                return (Template)pool.GetWrapper(raw);
            return new Template(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        /// <summary>
        /// Name is the file name alone, while FullName includes the path.
        /// </summary>
        public String Name
        {
            get { return m_Raw.Name; }
        }
        public String FullName
        {
            get { return m_Raw.FullName; }
        }
        /// <summary>
        /// Both collections are wrapped on each read, and the pool returns existing wrappers for
        /// raw collections it already holds.
        /// </summary>
        public AutoTextEntries AutoTextEntries
        {
            get { return AutoTextEntries.Wrap(m_Pool, m_Raw.AutoTextEntries); }
        }
        public BuildingBlockEntries BuildingBlockEntries
        {
            get { return BuildingBlockEntries.Wrap(m_Pool, m_Raw.BuildingBlockEntries); }
        }
        #endregion
    }
}
