/*
 * Tracks COM objects wrapped during one managed entry from Office and releases them when that
 * entry ends. Enter records the calling method's stack frame and the entry flags. Add stores each
 * raw COM object against its wrapper. Leave or Dispose calls Marshal.ReleaseComObject on every
 * stored COM object except the ribbon context window, then clears the table. Setting a new frame
 * while one is held also releases the previous entry's objects, so a second Enter on the shared
 * OnAction guard drops the wrappers the first one gathered. EntryFlags reads 0 whenever no frame
 * is held, which turns both task pane permissions off.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;

using AddinExpress.MSO;
using DBTDebug.Logger;

namespace SWIFT
{
    public class EntryGuard
    {
        /// <summary>
        /// Keys are raw COM objects and values are their wrappers. Hashtable.Add throws on a
        /// duplicate key, so the same raw object cannot be added twice in one entry.
        /// </summary>
        private Hashtable m_ComObjects = new Hashtable();

        /// <summary>
        /// Set by Enter and cleared by Leave or Dispose; while it is null, EntryFlags reports 0.
        /// </summary>
        private StackFrame m_StackFrame;

        private int m_EntryFlags;

        public const int FlagAllowTaskPaneCreation = 0x01;
        public const int FlagAllowTaskPaneDisplayExistingOnly = 0x02;
        /// <summary>
        /// Both bits, value 0x03.
        /// </summary>
        public const int FlagAllowTaskPaneDisplay = FlagAllowTaskPaneCreation | FlagAllowTaskPaneDisplayExistingOnly;
        public const int FlagSuppressTrace = 0x04;

        /// <summary>
        /// Entry flags by kind of entry. The callbacks (acronym tables, style mapper, attaching a
        /// template from the menu) and the toolbar button (append acronym) may create their task
        /// pane and show it.
        /// </summary>
        public static class MethodCategory
        {
            public const int Callback = FlagAllowTaskPaneDisplay;
            public const int ToolbarButton = FlagAllowTaskPaneDisplay;
        }

        /// <summary>
        /// GetIUnknownForObject adds a reference, which is released at once. The pointer is kept
        /// only as a number for log lines.
        /// </summary>
        private static nint PeekUnk(object o)
        {
            MyLogger.WriteDebugTraceEntry();

            nint rawComObject = Marshal.GetIUnknownForObject(o);
            Marshal.Release(rawComObject);

            MyLogger.WriteDebugTraceExit();
            return rawComObject;
        }


        /// <summary>
        /// Marshal.Release returns the count after undoing the reference GetIUnknownForObject just
        /// added, which is the count the object had before the call.
        /// </summary>
        private static int PeekRefCount(object o) 
        {
            return Marshal.Release(Marshal.GetIUnknownForObject(o));
        }

        private static string PeekUnkFormatted (object o)
        {
            MyLogger.WriteDebugTraceEntry();
            MyLogger.WriteDebugTraceExit();
            return PeekUnk(o).ToString(PeekUnkFormat);
        }
        /// <summary>
        /// Two hex digits per pointer byte: X16 in a 64-bit process, X8 in a 32-bit one.
        /// </summary>
        private static string PeekUnkFormat
        {
            get
            {
                int nHalfWord = IntPtr.Size * 2;
                return "X" + nHalfWord;
            }
        }

        public bool AllowTaskPaneCreation
        {
            get
            {
                return ((EntryFlags & FlagAllowTaskPaneCreation) != 0);
            }
        }
        /// <summary>
        /// Tests only the 0x02 bit. A flags value of 0x01 therefore allows creating a task pane but
        /// not displaying it.
        /// </summary>
        public bool AllowTaskPaneDisplay
        {
            get
            {
                return ((EntryFlags & FlagAllowTaskPaneDisplayExistingOnly) != 0);
            }
        }

        internal void Add(object oWrapper, object oRaw)
        {
            MyLogger.WriteDebugTraceEntry();
            MyLogger.WriteDebugVerbose(String.Format("  Adding {0} wrapper for COM Object {1} with reference count {2} {3} in thread {4}\n",
                oWrapper.GetType().Name,
                PeekUnkFormatted(oRaw),
                PeekRefCount(oRaw),
                PeekRefCount(oRaw),
                CurrentThreadNameOrId()));
            m_ComObjects.Add(oRaw, oWrapper);
            MyLogger.WriteDebugTraceExit();
        }

        private string CurrentThreadNameOrId()
        {
            string currentThreadStr = System.Threading.Thread.CurrentThread.Name;
            if (string.IsNullOrEmpty(currentThreadStr))
                currentThreadStr = System.Threading.Thread.CurrentThread.ToString();
            return currentThreadStr;
        }

        /// <summary>
        /// A null object is reported as already contained.
        /// </summary>
        internal bool Contains(object oRaw)
        {
            MyLogger.WriteDebugTraceEntry();
            if (oRaw == null)
                return true;

            MyLogger.WriteDebugTraceExit();
            return m_ComObjects.Contains(oRaw);
        }

        internal object GetWrapper(object oRaw)
        {
            MyLogger.WriteDebugTraceEntry();
            if (oRaw == null)
                return null;
            MyLogger.WriteDebugTraceExit();
            return m_ComObjects[oRaw];
        }

        private StackFrame StackFrame
        {
            get
            {
                return m_StackFrame;
            }

            set
            {
                if (m_StackFrame != null)
                {
                    ReleaseComObjects();
                }

                m_StackFrame = value;
            }
        }

        [Conditional("DEBUG")]
        private void Trace(string message)
        {
            if ((EntryFlags & FlagSuppressTrace) == 0)
            {
                Debugger.Log(0, MethodInfo.GetCurrentMethod().Name, message);
            }
        }

        public EntryGuard Enter(object sender)
        {
            return Enter(sender, 0);
        }

        private string RibbonDescription(IRibbonControl control)
        {
            return String.Format("Ribbon {0} in context {1}", Logger.ObjectId(control), ObjectDescription(control.Context));
        }

        private string ObjectDescription(object sender)
        {
            if (null == sender)
                return "(null)";

            try
            {
                return RibbonDescription((IRibbonControl)sender);
            }
            catch (System.InvalidCastException)
            {
                return Logger.ObjectDescription(sender);
            }
        }

        public EntryGuard Enter(object sender, int EntryFlags)
        {
            MyLogger.WriteDebugTraceEntry();
            // Frame 1 is the caller. When the caller is the one-argument Enter overload, which has
            // the same name, frame 2 is used instead so the real entry point is recorded.
            StackFrame newInvokeFrame = new StackFrame(1);
            if (newInvokeFrame.GetMethod().Name == (MethodBase.GetCurrentMethod()).Name)
            {
                newInvokeFrame = new StackFrame(2);
            }

            // Through the setter, this releases objects still held from an earlier entry before
            // the new one starts.
            StackFrame = newInvokeFrame;

            MyLogger.WriteDebugInformational(String.Format("Entering managed COM access for {0} send by {1}\n", StackFrame.GetMethod().Name, ObjectDescription(sender)));

            m_EntryFlags = EntryFlags;

            MyLogger.WriteDebugTraceExit();
            return this;
        }

        public int EntryFlags
        {
            get
            {
                if (m_StackFrame == null)
                    return 0;
                return m_EntryFlags;
            }
        }

        /// <summary>
        /// One guard shared by all action callbacks, whereas OnOtherEntry builds a fresh guard on
        /// every read.
        /// </summary>
        static EntryGuard m_OnAction = new EntryGuard();
        public static EntryGuard OnAction
        {
            get
            {
                return m_OnAction;
            }
        }
        public static EntryGuard OnOtherEntry
        {
            get
            {
                return new EntryGuard();
            }
        }

        private Microsoft.Office.Interop.Word.Window m_ContextRawWindow = null;
        public SWIFT.Word.Window ContextWindow(IRibbonControl control)
        {
            if ((control == null) || (control.Context == null))
            {
                return null;
            }

            // Remembered so ReleaseComObjects skips this window. The window comes from the ribbon
            // control, and the field is cleared at release without releasing it.
            m_ContextRawWindow = (Microsoft.Office.Interop.Word.Window)control.Context;
            return SWIFT.Word.Window.Wrap(this, m_ContextRawWindow);
        }

        public SWIFT.Word._Application App
        {
            get
            {
                // Each read builds a new wrapper over the host application, bound to this guard.
                return new SWIFT.Word._Application(this, (Microsoft.Office.Interop.Word._Application)(ADXAddinModule.CurrentInstance.HostApplication));
            }
        }

        /// <summary>
        /// Needs a prior Enter, because the log line reads the held frame's method after the
        /// objects are released.
        /// </summary>
        public void Leave()
        {
            ReleaseComObjects();
            MyLogger.WriteDebugInformational(String.Format("Leaving managed COM access for {0}\n", StackFrame.GetMethod().Name));
            StackFrame = null;
        }

        private void ReleaseComObjects()
        {
            foreach (object oRaw in m_ComObjects.Keys)
            {
                if (oRaw != m_ContextRawWindow)
                {
                    MyLogger.WriteDebugVerbose(String.Format("  Releasing {0} wrapper for COM Object {1}\n", 
                        m_ComObjects[oRaw].GetType().Name, PeekUnkFormatted(oRaw)));
                    // Only real COM objects are released; any other keys are just dropped when the
                    // table is cleared.
                    if (Marshal.IsComObject(oRaw)) Marshal.ReleaseComObject(oRaw);
                }
            }
            m_ComObjects.Clear();
            if (m_ContextRawWindow != null)
            {
                MyLogger.WriteDebugVerbose(String.Format("  Retaining m_ContextRawWindow with Interface {0}\n", PeekUnkFormatted(m_ContextRawWindow)));
            }
            m_ContextRawWindow = null;
        }

        /// <summary>
        /// Like Leave, but writes no leave message and does not need a frame to be held.
        /// </summary>
        public void Dispose()
        {
            MyLogger.WriteDebugTraceEntry();

            ReleaseComObjects();
            StackFrame = null;

            MyLogger.WriteDebugTraceExit();
        }
    }
}
