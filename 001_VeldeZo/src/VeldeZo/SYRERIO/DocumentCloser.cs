/*
 * Chains onto an optional next completion handler so the held ObmetroDocument is disposed when a
 * request ends, whatever the outcome. Success and failure are forwarded with their arguments,
 * while a completion exception instead shows a warning dialog.
 */
using TorleRen;

namespace VeldeZo.SYRERIO
{
	public class DocumentCloser : IAsyncRequestCompletion
	{
		private ObmetroDocument m_Doc;
		/// <summary>
		/// Null when built with the one-argument constructor, and forwarding is then skipped.
		/// </summary>
		private IAsyncRequestCompletion m_NextCompletionTask;

		public DocumentCloser(ObmetroDocument doc, IAsyncRequestCompletion nextCompletionTask)
		{
			m_Doc = doc;
			m_NextCompletionTask = nextCompletionTask;
		}

		public DocumentCloser(ObmetroDocument doc)
		{
			m_Doc = doc;
			m_NextCompletionTask = null;
		}

		public void OnRequestSuccess(object oRequestProduct)
		{
			// Disposal comes before forwarding, so the next handler runs with the document already
			// freed.
			m_Doc.Dispose();
			if (m_NextCompletionTask != null) {
				m_NextCompletionTask.OnRequestSuccess(oRequestProduct);
			}
		}

		public void OnRequestFailure(uint uiResult, object oRequestProduct)
		{
			m_Doc.Dispose();
			if (m_NextCompletionTask != null) {
				m_NextCompletionTask.OnRequestFailure(uiResult, oRequestProduct);
			}
		}

		public void OnRequestCompletionException(System.Exception e)
		{
			// The document is freed as on success and failure. Only the exception message is shown;
			// the next handler is not told of the exception.
			m_Doc.Dispose();
			System.Windows.Forms.MessageBox.Show(string.Format("Unhandled exception in asynchronous message callback. You may want to reboot to ensure system stability. Message: {0}", e.Message), "DBT API Internal Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		}

	}
}
