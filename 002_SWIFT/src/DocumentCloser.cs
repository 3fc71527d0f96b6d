/*
 * Closes the product document once an asynchronous request on it ends. Each callback disposes the
 * held document first. A failure carrying the busy code shows the add-in's busy message instead of
 * the number. An exception goes to the host's error dialog.
 */
using System;
using System.Windows.Forms;
using VeldeZo.SYRERIO;
using SWIFT.Localization;

namespace SWIFT
{
    /// <summary>
    /// Completion callback for emboss or print. It owns the document and disposes it on success,
    /// failure or an exception.
    /// </summary>
    class DocumentCloser : TorleRen.IAsyncRequestCompletion
    {
        private ObmetroDocument m_Doc;
        public DocumentCloser(ObmetroDocument doc)
        {
            m_Doc = doc;
        }

        public void OnRequestSuccess(object oRequestProduct)
        {
            m_Doc.Dispose();
        }

        public void OnRequestFailure(uint uiResult, object oRequestProduct)
        {
            m_Doc.Dispose();
            if (uiResult == (uint)AsyncRequestTags.arErrorBusy)
            {
                AddinModule.DoShowBusyMessage();
                return;
            }
            // Any other result code is shown to the user as a localized message with its number.
            MessageBox.Show(StringLocalizer.Format("API returns error {0}.", uiResult));
        }

        public void OnRequestCompletionException(Exception e)
        {
            m_Doc.Dispose();
            AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, e);
        }
    }
}
