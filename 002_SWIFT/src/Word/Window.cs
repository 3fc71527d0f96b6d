/*
 * Wraps a Word window, giving its document, selection and active pane as pooled wrappers, along
 * with the width of its style area. It also finds the user control shown in an Add-in Express task
 * pane for this window, using the raw window as the key.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;
using AddinExpress.MSO;
using System.Windows.Forms;

namespace SWIFT.Word
{
    public class Window
    {
        #region Pool maintenance.
        private EntryGuard m_Pool;
        private Microsoft.Office.Interop.Word.Window m_Raw;
        private Window(EntryGuard pool, Microsoft.Office.Interop.Word.Window raw)
        {
            m_Pool = pool;
            m_Raw = raw;
            m_Pool.Add(this, raw);
        }
        internal static Window Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Window raw)
        {
            if (pool.Contains(raw))
                return (Window)pool.GetWrapper(raw);
            return new Window(pool, raw);
        }
        #endregion

        #region Member class wrapper methods.
        /// <summary>
        /// Width in points of the style name area at the left of the window.
        /// </summary>
        public Single StyleAreaWidth
        {
            get { return m_Raw.StyleAreaWidth; }
            set { m_Raw.StyleAreaWidth = value; }
        }
        public Document Document
        {
            get {
                if (this == null) return null; 
                return Document.Wrap(m_Pool, m_Raw.Document); 
            }
        }
        public void Activate() { m_Raw.Activate(); }
        public Selection Selection
        {
            get { return Selection.Wrap(m_Pool, m_Raw.Selection); }
        }
        public Pane ActivePane
        {
            get { return Pane.Wrap(m_Pool, m_Raw.ActivePane); }
        }
        /// <summary>
        /// The task pane is indexed by the raw window to reach its instance for this window. The
        /// control is returned through as, so a control that is not a UserControl gives null.
        /// </summary>
        public object CustomTaskPaneUI(ADXTaskPane pane)
        {
            return pane[m_Raw].Control as UserControl;
        }
        #endregion
    }
}
