/*
 * Tracks the raw Word COM objects handed out through wrappers during one entry scope, and releases
 * them when that scope ends. A caller takes a pool, either the shared OnAction instance or a fresh
 * one from OnOtherEntry, and calls Enter to record the calling stack frame and the flags. Wrappers
 * are then resolved through Add, Contains and GetWrapper, which share the m_ComObjects table.
 * Leave, Dispose or a new Enter each call Marshal.ReleaseComObject on every recorded object except
 * the ribbon context window, which is only forgotten.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SWIFT.Word
{
    public class AutoreleasePool : IDisposable
    {
        // === Debug utilities

        static IntPtr PeekUnk(object o)
        {
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Enter");
            // The reference added by GetIUnknownForObject is released at once, so only the pointer
            // value survives for logging and no reference is held.
            IntPtr IUnknown = Marshal.GetIUnknownForObject(o);
            Marshal.Release(IUnknown);
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Return");
            return IUnknown;
        }

        static string PeekUnkFormatted(object o)
        {
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Enter");
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Return");
            return PeekUnk(o).ToString(PeekUnkFormat);
        }

        static string PeekUnkFormat
        {
            // Pads the pointer to its full width in hex: an 8-byte IntPtr gives "X16" and a 4-byte
            // one gives "X8".
            get { return "X" + (IntPtr.Size * 2).ToString(); }
        }

        // === (End debug utilities)


        static private AutoreleasePool m_OnAction = new AutoreleasePool();

        public const int FlagAllowTaskPaneCreation = 0x0001;
        public const int FlagAllowTaskPaneDisplayExistingOnly = 0x0002;
        /// <summary>
        /// Both bits together (0x0003) make AllowTaskPaneCreation and AllowTaskPaneDisplay true.
        /// FlagAllowTaskPaneDisplayExistingOnly alone sets only display.
        /// </summary>
        public const int FlagAllowTaskPaneDisplay = FlagAllowTaskPaneCreation | FlagAllowTaskPaneDisplayExistingOnly;
        public const int FlagSuppressTrace = 0x0004;

        private StackFrame m_StackFrame;
        private int m_EntryFlags;

        Microsoft.Office.Interop.Word.Window m_ContextRawWindow;

        public bool AllowTaskPaneCreation
        {
            get { return (EntryFlags & FlagAllowTaskPaneCreation) != 0; }
        }

        public bool AllowTaskPaneDisplay
        {
            get { return (EntryFlags & FlagAllowTaskPaneDisplayExistingOnly) != 0; }
        }

        internal void Add(object oWrapper, object oRaw)
        {
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Enter");

            DBTDebug.Logger.MyLogger.WriteDebugVerbose(String.Format("  Adding {0} wrapper for COM Object {1}\n", oWrapper.GetType().Name, PeekUnkFormatted(oRaw)));
            // Hashtable.Add throws if this raw object is already a key, so callers check Contains
            // before adding.
            m_ComObjects.Add(oRaw, oWrapper);

            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Exit");
        }

        internal bool Contains(object oRaw)
        {
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Enter");

            // Null counts as already contained, so a caller never tries to wrap or add a null
            // object.
            if (oRaw == null)
                return true;

            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Return");

            return m_ComObjects.Contains(oRaw);
        }

        internal object GetWrapper(object oRaw)
        {
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Enter");

            if (oRaw == null)
                return null;

            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Return");
            // The Hashtable indexer returns null for an object that was never added.
            return m_ComObjects[oRaw];
        }

        StackFrame StackFrame
        {
            get { return m_StackFrame; }
            // Any assignment made while a frame is already set first releases the pooled objects.
            // So calling Enter again without Leave flushes the previous scope.
            set
            {
                // Release any Com Objects in the previous list.
                if (m_StackFrame != null)
                    ReleaseComObjects();

                m_StackFrame = value;
            }
        }

        [Conditional("DEBUG")]
        private void Trace(string message)
        {
            if ((EntryFlags & FlagSuppressTrace) == 0)
            {
                // Because of the Conditional attribute, calls to Trace exist only in DEBUG builds.
                // Even there, the FlagSuppressTrace bit silences it.
                Debugger.Log(0, MethodInfo.GetCurrentMethod().Name, message);
            }
        }

        public AutoreleasePool Enter()
        {
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Enter");
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Return");
            return Enter(0);
        }

        public AutoreleasePool Enter(int EntryFlags)
        {
            // Frame 1 is the caller of Enter(int). When the parameterless Enter is used, frame 1
            // is Enter itself, so frame 2 is taken to reach the real caller.
            StackFrame EntryFrame = new System.Diagnostics.StackFrame(1);
            if (EntryFrame.GetMethod().Name == "Enter")
                EntryFrame = new System.Diagnostics.StackFrame(2);

            StackFrame = EntryFrame;
            DBTDebug.Logger.MyLogger.WriteDebugVerbose(String.Format("Entering managed COM access for {0}\n", StackFrame.GetMethod().Name));

            m_EntryFlags = EntryFlags;
            return this;
        }

        public int EntryFlags
        {
            // Outside an entered scope the flags read as 0, so every Allow property is false.
            get { return m_StackFrame != null ? m_EntryFlags : (int)0; }
        }

        public static AutoreleasePool OnAction
        {
            get { return m_OnAction; }
        }

        // Allow users to explicitly specify a local scope. 
        public static AutoreleasePool OnOtherEntry
        {
            // Each read returns a new pool with its own empty table, separate from OnAction.
            get { return new AutoreleasePool(); }
        }

        // From COM controls.

        public Word.Window ContextWindow(AddinExpress.MSO.IRibbonControl control)
        {
            if (control == null || control.Context == null)
                return null;
            // Kept so that ReleaseComObjects skips this window instead of releasing it.
            m_ContextRawWindow = (Microsoft.Office.Interop.Word.Window)control.Context;

            return Word.Window.Wrap(this, m_ContextRawWindow);
        }

        public Word._Application App
        {
            // Every read builds a new wrapper bound to this pool.
            get { return new Word._Application(this, AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostApplication as Microsoft.Office.Interop.Word._Application); }
        }

        public void Leave()
        {
            ReleaseComObjects();

            DBTDebug.Logger.MyLogger.WriteDebugVerbose(String.Format("Leaving managed COM access for {0}\n", StackFrame.GetMethod().Name));
            StackFrame = null;
        }

        private void ReleaseComObjects()
        {
            foreach (object oRaw in m_ComObjects.Keys)
            {
                // This is a reference comparison, which leaves the context window alive for its
                // ribbon control.
                if (oRaw != m_ContextRawWindow)
                {
                    DBTDebug.Logger.MyLogger.WriteDebugVerbose(String.Format("  Releasing {0} wrapper for COM Object {1}\n", m_ComObjects[oRaw].GetType().Name, PeekUnkFormatted(oRaw)));
                    Marshal.ReleaseComObject(oRaw);
                }
            }
            // Cleared after the loop, because changing a Hashtable while enumerating it throws.
            m_ComObjects.Clear();

            if (m_ContextRawWindow != null)
            {
                DBTDebug.Logger.MyLogger.WriteDebugVerbose(String.Format("  Retaining m_ContextRawWindow with Interface {0}\n", PeekUnkFormatted(m_ContextRawWindow)));
            }
            m_ContextRawWindow = null;
        }

        public void Dispose()
        {
            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Enter");

            ReleaseComObjects();
            // Setting the frame to null calls ReleaseComObjects again if a frame was set, but the
            // table is already empty by then.
            StackFrame = null;

            DBTDebug.Logger.MyLogger.WriteDebugVerbose("Exit");
        }


        /// <summary>
        /// Keys are raw COM objects and values are their wrappers.
        /// </summary>
        Hashtable m_ComObjects = new Hashtable();
    }

}
