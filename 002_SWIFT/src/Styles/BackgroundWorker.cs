/*
 * Runs one DoWork handler on a new STA thread and sends progress reports back to the thread that
 * started it. RunWorkerAsync must be called on that thread, because it captures that thread's
 * dispatcher. ReportProgress then blocks the worker until ProgressChanged has run there.
 * Cancellation is only a flag that the DoWork code has to poll.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

namespace SWIFT.Styles
{
    class BackgroundWorker
    {
        #region Attributes                
        ThreadStart m_ThreadStart;
        Thread m_Thread;
        Dispatcher m_DispatcherToMainThread;
        public DoWorkEventHandler DoWork = null;
        public ProgressChangedEventHandler ProgressChanged = null;
        bool m_CancellationPending = false;
        #endregion

        public void ReportProgress(int progressPercentage, object userState)
        {
            ProgressChangedEventArgs args = new ProgressChangedEventArgs(progressPercentage, userState);
            // Invoke is synchronous, so the worker thread waits here until the handler on the
            // captured thread returns.
            m_DispatcherToMainThread.Invoke(ProgressChanged, this, args);
        }

        public void RunWorkerAsync()
        {
            // A new run starts uncancelled.
            m_CancellationPending = false;
            m_ThreadStart = new ThreadStart(DispatchWork);
            m_Thread = new Thread(m_ThreadStart);
            m_DispatcherToMainThread = Dispatcher.CurrentDispatcher;
            m_Thread.SetApartmentState(ApartmentState.STA);
            m_Thread.Start();
        }

        void DispatchWork()
        {
            DoWorkEventArgs args = new DoWorkEventArgs(null);
            // Runs on the new thread itself, so invoking through that thread's own dispatcher
            // calls DoWork directly.
            Dispatcher.CurrentDispatcher.Invoke(DoWork, this, args);
        }

        public bool CancellationPending
        {
            get { return m_CancellationPending; }
        }

        public void CancelAsync()
        {
            m_CancellationPending = true;
        }

        public bool WorkerSupportsCancellation
        {
            // Both capability properties are fixed at true; assigned values are ignored.
            get { return true; }
            set { }
        }

        public bool WorkerReportsProgress
        {
            get { return true; }
            set { }
        }
    }
}
