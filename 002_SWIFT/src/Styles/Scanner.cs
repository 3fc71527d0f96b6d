/*
 * Keeps a document's StyleMap in line with the Word styles of the active document. It scans
 * paragraph and character styles for ones missing from the map, mapped with an unknown type, or
 * whose in-use flag changed. Start picks one of two modes: a worker thread that loops over
 * ScanOnce and passes each batch of changes to the main thread through ReportProgress, or a
 * WinForms timer that scans on the UI thread about every three seconds and applies changes
 * directly. The worker ends on a COM error or cancellation and is replaced after an error unless
 * cancelled. The timer stays stopped only after a COM error. m_Mutex serializes map reads and
 * timer-mode updates.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Word = SWIFT.Word;
using DBTDebug;
using System.Diagnostics;

namespace SWIFT.Styles
{
	/// <summary>
	/// Scans the styles of the active document and keeps the style map up to date.
	/// </summary>
    public class Scanner
    {

        // Rescan periodically, stop once a scan reports an error
        private void ScanAndRestartTimer(object sender, System.EventArgs args)
        {
            DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
            int lastErrorCode;

            // Stopping first keeps new ticks from arriving while a scan runs. The 1 ms first
            // interval from the constructor is replaced by 3000 ms when the timer restarts.
            m_Timer.Stop();

            // ScanOnce catches all exceptions itself, so Leave is always reached after Enter.
            m_Pool.Enter(null, 4);
            ScanOnce(out lastErrorCode);
            m_Pool.Leave();

            // A nonzero COM error leaves the timer stopped; only a later Start creates a new
            // scanner. Non-COM failures report 0, so the timer keeps running.
            if (lastErrorCode == 0)
            {
                m_Timer.Interval = 3000;
                m_Timer.Start();
            }
            DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
        }
        #region Attributes

        /// <summary>
        /// Set only in threaded mode. ScanOnce and CancellationPending use whether it is null to
        /// tell the two modes apart.
        /// </summary>
        private BackgroundWorker m_WorkerThread;
        private System.Threading.Mutex m_Mutex;
        /// <summary>
        /// Set only in timer mode.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer;
        /// <summary>
        /// Entered around every ScanOnce call; its App property supplies the Word application that
        /// is scanned.
        /// </summary>
        private EntryGuard m_Pool = new EntryGuard();

        /// <summary>
        /// HRESULTs matched in ScanOnce's COM catch. unchecked lets these values, which are above
        /// int.MaxValue, be stored as negative ints.
        /// </summary>
        public const int RPC_E_SERVERCALL_RETRYLATER = unchecked((int)0x8001010A);
        public const int E_OBJECT_DELETED = unchecked((int)0x800A16C1);

        #endregion
        #region Constructors

        /// <summary>
        /// Yes selects the worker thread and No the timer. Any other value starts neither, leaving
        /// a scanner that never scans. The mutex is created in every case.
        /// </summary>
        private Scanner(DialogResult threaded)
        {
            m_Mutex = new System.Threading.Mutex();
            switch (threaded)
            {
                case DialogResult.Yes:
                    m_WorkerThread = new BackgroundWorker();
                    m_WorkerThread.WorkerReportsProgress = true;
                    m_WorkerThread.WorkerSupportsCancellation = true;
                    m_WorkerThread.DoWork += new DoWorkEventHandler(this.WorkerThreadScanStyles);
                    m_WorkerThread.ProgressChanged += new ProgressChangedEventHandler(this.OnWorkerThreadProgress);
                    m_WorkerThread.RunWorkerAsync();
                    break;
                case DialogResult.No:
                    m_Timer = new System.Windows.Forms.Timer();
                    m_Timer.Tick += new System.EventHandler(ScanAndRestartTimer);
                    // An interval of 1 ms fires the first scan almost at once.
                    m_Timer.Interval = 1;
                    m_Timer.Start();
                    break;
            }
        }

        public Scanner()
        {
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs on the thread that started the worker. A percentage of 0 carries a batch of
        /// changes. Any other value is the COM error code sent by WorkerThreadScanStyles, and then
        /// a replacement worker with a new thread is started unless cancellation was requested.
        /// </summary>
        private void OnWorkerThreadProgress(object sender, System.ComponentModel.ProgressChangedEventArgs args)
        {
            DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
            Debug.Assert(args.ProgressPercentage == 0);
            if (args.ProgressPercentage != 0)
            {
                DBTDebug.Logger.MyLogger.WriteDebugError("args.ProgressPercentage != 0");
                if (m_WorkerThread != null && !m_WorkerThread.CancellationPending)
                {
                    // We can't make progress for whatever reason, resume with a new worker
                    m_WorkerThread = new BackgroundWorker();
                    m_WorkerThread.WorkerReportsProgress = true;
                    m_WorkerThread.WorkerSupportsCancellation = true;
                    m_WorkerThread.DoWork += new DoWorkEventHandler(this.WorkerThreadScanStyles);
                    m_WorkerThread.ProgressChanged += new ProgressChangedEventHandler(this.OnWorkerThreadProgress);
                    m_WorkerThread.RunWorkerAsync();
                }
            }
            if (args.UserState != null)
            {
                DBTDebug.Logger.MyLogger.WriteDebugInformational("args.UserState != null");
                // ScanOnce appends the StyleMap as the last list element, so it is taken off
                // before the rest is applied. For example, three entries plus the map yield the
                // map and a list of three StyleMapEntry items.
                System.Collections.ArrayList changedStyles = (System.Collections.ArrayList)args.UserState;
                StyleMap map = (StyleMap)changedStyles[changedStyles.Count - 1];
                DBTDebug.Logger.MyLogger.WriteDebugInformational("StyleMap created");
                changedStyles.RemoveAt(changedStyles.Count - 1);
                map.WordStyleChanged(changedStyles);
                DBTDebug.Logger.MyLogger.WriteDebugInformational("map.WordStyleChanged(list)");
            }
            DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
        }

        #endregion
        #region Public Interface

        /// <summary>
        /// Only requests a stop. The worker sees the flag at its next CancellationPending check;
        /// the timer stops ticking at once.
        /// </summary>
        private void CancelAsync()
        {
            if (m_WorkerThread != null)
            {
                m_WorkerThread.CancelAsync();
            }
            if (m_Timer != null)
            {
                m_Timer.Stop();
            }
        }


        /// <summary>
        /// The only scanner that Start and Stop act on; Start replaces it after cancelling the old
        /// one.
        /// </summary>
        static Scanner m_CurrentScanner = null;
        static bool m_ModuleInitialized = false;
        /// <summary>
        /// Holds Yes until ModuleIsThreaded reads the option on first use. Later changes to the
        /// option are not picked up.
        /// </summary>
        static System.Windows.Forms.DialogResult m_ModuleIsThreaded = System.Windows.Forms.DialogResult.Yes;
        public static void Stop()
        {
            if (m_CurrentScanner != null)
            {
                m_CurrentScanner.CancelAsync();
            }
        }

        public static void Start(System.Windows.Forms.DialogResult inBackground)
        {
            // The old scanner is only told to stop, so its thread may still be finishing the
            // current style when the new scanner starts.
            Stop();
            m_CurrentScanner = new SWIFT.Styles.Scanner(inBackground);
        }

        public static void Start()
        {
            Start(SWIFT.Styles.Scanner.ModuleIsThreaded);
        }

        static DialogResult ModuleIsThreaded
        {
            get
            {
                if (!m_ModuleInitialized)
                {
                    m_ModuleIsThreaded = Options.StyleScannerThreading;
                    m_ModuleInitialized = true;
                }
                return m_ModuleIsThreaded;
            }
        }

        #endregion

        #region worker thread methods

        /// <summary>
        /// DoWork handler, run on the worker thread. It scans back to back, and each scan with
        /// changes passes them to the main thread through ReportProgress inside ScanOnce.
        /// </summary>
        private void WorkerThreadScanStyles(object sender, System.ComponentModel.DoWorkEventArgs args)
        {
            DBTDebug.Logger.MyLogger.WriteDebugTraceEntry();
            int lastErrorCode = 0;
            while (lastErrorCode == 0 && !this.CancellationPending) // We got something useful or we've been canceled
            {
                m_Pool.Enter(null, 4);
                ScanOnce(out lastErrorCode);
                m_Pool.Leave();
            }
            if (lastErrorCode != 0)
            {
                // the word app was too busy to respond, report the error code as progress so the worker gets restarted
                m_WorkerThread.ReportProgress(lastErrorCode, null);
            }
            else System.Threading.Thread.Sleep(100); // Give someone else an opportunity to get some work done!
            DBTDebug.Logger.MyLogger.WriteDebugTraceExit();
        }

        /// <summary>
        /// Checked before every style, so an open dialog of this process cuts a scan short. In the
        /// worker, that also ends the loop for good. In timer mode only the dialog check applies,
        /// because m_WorkerThread is null.
        /// </summary>
        bool CancellationPending
        {
            get
            {
                if (SWIFT.Util.OfficeDialogFinder.HasNonModalWindow())
                    return true;

                if (m_WorkerThread != null)
                {
                    // Sleep(0) gives up the rest of the time slice before the flag is read.
                    System.Threading.Thread.Sleep(0);
                    if (m_WorkerThread.CancellationPending) return true;
                }
                return false;
            }
        }
        #endregion

        #region private mehtods
        private void ReleaseComObject(object o)
        {
            if (o != null)
                if (Marshal.IsComObject(o)) Marshal.ReleaseComObject(o);
        }

        /// <summary>
		/// This small routine is meant to handle the call that is shared with the
		/// direct sink and the callback in BackgroundWorker thread.
		/// </summary>
        public void ScanOneStyle(StyleMap map, System.Collections.ArrayList changedStyles, Word.Style wordStyle)
        {
			// Other style types, such as table and list styles, are skipped without taking the
			// mutex.
			if (wordStyle.Type == Word.WdStyleType.wdStyleTypeParagraph 
				|| wordStyle.Type == Word.WdStyleType.wdStyleTypeCharacter)
			{
                m_Mutex.WaitOne();
                DBTDebug.Logger.MyLogger.WriteMutexTrace("Scanner mutex locked for Word style");
                // Released in finally, also when a Word call or a row read below throws.
                try
                {
                string styleName = wordStyle.NameLocal;
                // Lookup is by localized name. If that misses, the name with a trailing period is
                // tried, and on a hit the dotted name is used from then on. For example, "Heading
                // 1" can match a row named "Heading 1.".
                System.Data.DataRow row = map.FindDataRow(styleName);
                if (row == null)
                {
                    row = map.FindDataRow(styleName + ".");
                    if (row != null) styleName = styleName + ".";
                }
                if (row == null)
                {
                    // This is a new style, it's not in the table so add it.
                    changedStyles.Add(new StyleMapEntry(wordStyle));
                    DBTDebug.Logger.MyLogger.WriteDebugInformational("New Style: " + wordStyle.NameLocal + "InUse = " + wordStyle.InUse.ToString());
                }
                else if ((StyleMapStyleType)row["Type"] == StyleMapStyleType.STYLE_TYPE_UNKNOWN)
                {
                    // There's a mapping for this, but it's a type that isn't recognized.
                    // We'll delete that mapping and add it again as a paragraph or character style.
                    bool inUse = wordStyle.InUse;
                    // The row's values are read before DeleteMapping removes it, then carried into
                    // the re-added entry.
                    string dbtStyle = row["DBTStyle"].ToString();
                    string level = row["Level"].ToString();
                    bool isAggregate = (bool)row["IsAggregate"];
                    bool center = (bool)row["Center"];
                    map.DeleteMapping(styleName);
                    DBTDebug.Logger.MyLogger.WriteDebugInformational("Deleted mapping for unknown style type: " + styleName);
                    
                    // A DBTStyle value ending in a period is re-added as a paragraph style, any
                    // other as a character style: "x." gives STYLE_TYPE_PARA and "x" gives
                    // STYLE_TYPE_CHAR.
                    if (dbtStyle.EndsWith("."))
                    {
                        changedStyles.Add(new StyleMapEntry(styleName,
                            StyleMapStyleType.STYLE_TYPE_PARA, inUse, dbtStyle, level, isAggregate, center));
                    }
                    else
                    {
                        changedStyles.Add(new StyleMapEntry(styleName,
                            StyleMapStyleType.STYLE_TYPE_CHAR, inUse, dbtStyle, level, isAggregate, center));
                    }
                    DBTDebug.Logger.MyLogger.WriteDebugInformational("Updated style: " + styleName + " as In Use.");

                }
                else if ((bool)row["InUse"] != wordStyle.InUse)
                {
                    // This style exists in the table and has changed.
                    changedStyles.Add(new StyleMapEntry(wordStyle));
                    DBTDebug.Logger.MyLogger.WriteDebugInformational("Update Style: " + wordStyle.NameLocal + "InUse = " + wordStyle.InUse.ToString());
                }
                }
                finally
                {
                m_Mutex.ReleaseMutex();
                DBTDebug.Logger.MyLogger.WriteMutexTrace("Scanner mutex released for Word style");
                }
            }
        }

        /// <summary>
        /// This enumerates all of the styles in the active document and updates the UI
        /// and StyleMap table. Called from both BackgroundWorker thread, and the timer method.
        /// </summary>
        /// <param name="iComError"> if nonzero, a COM error happened when walking the styles and maybe we
        /// should try again later </param>
        /// <returns>true if some styles need updating, false otherwise</returns>
        private bool ScanOnce(out int iComError)
        {
            System.Threading.ApartmentState aps = System.Threading.Thread.CurrentThread.GetApartmentState();
            iComError = 0;
            // Collects the StyleMapEntry items for this pass; in worker mode the map is appended
            // at the end before the list is handed off.
            System.Collections.ArrayList changedStyles = new System.Collections.ArrayList();
            try
            {
                Word.Document doc = m_Pool.App.ActiveDocument;
                // With no map for the document, nothing is scanned and the method returns false.
                StyleMap map = StyleMap.GetForDocument(doc, false);
                if (map != null)
                {
                    System.Diagnostics.Debugger.Log(0, "Note", "Starting scan of style set\n");
                    // Word's Styles collection is indexed from 1, and Count is re-read on each
                    // pass. A cancellation stops the walk early, but changes found so far are
                    // still applied.
                    for (int iCount = 1; !(CancellationPending) && iCount <= doc.Styles.Count; iCount++)
                    {
                        // Item takes its index as a by-ref object, hence the boxing.
                        object o = (object)(iCount);
                        ScanOneStyle(map, changedStyles, doc.Styles.Item(ref o));
                    }
                }

                if (changedStyles.Count > 0)
                {
                    // Worker mode hands the list to the main thread. Timer mode already runs on
                    // the UI thread and applies the changes here.
                    if (m_WorkerThread != null)
                    {
                        m_Mutex.WaitOne();
                        DBTDebug.Logger.MyLogger.WriteMutexTrace("Scanner mutex locked for ChangedStyles");
                        changedStyles.Add(map);
                        m_Mutex.ReleaseMutex();
                        DBTDebug.Logger.MyLogger.WriteMutexTrace("Scanner mutex released for ChangedStyles");
                        // Blocks until OnWorkerThreadProgress has applied the batch on the main
                        // thread.
                        m_WorkerThread.ReportProgress(0, changedStyles);
                    }
                    else
                    {
                        m_Mutex.WaitOne();
                        map.WordStyleChanged(changedStyles);
                        m_Mutex.ReleaseMutex();
                    }

                }
            }

            catch (System.Runtime.InteropServices.COMException e)
            {
                // The code goes back to the caller, which ends the worker loop or leaves the timer
                // stopped. Every code returns false.
                iComError = e.ErrorCode;
                DBTDebug.Logger.MyLogger.WriteDebugException(e);
                // If it's just some event that needs to be processed before we can talk, give up for now
                switch (e.ErrorCode)
                {
                    case RPC_E_SERVERCALL_RETRYLATER:
                    case E_OBJECT_DELETED:
                        return false;
                    default:
                        return false;
                }
            }
            catch (System.Exception e)
            {
                // Other exceptions leave iComError at 0, so the caller goes on scanning.
                DBTDebug.Logger.MyLogger.WriteDebugException(e);
                return false;
            }
            // True only when a pass found changes and finished without an exception.
            return changedStyles.Count > 0;
        }
        #endregion
    }
}
