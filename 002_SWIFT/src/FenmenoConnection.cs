/*
 * Holds one chosen DBT installation and a frame connection to it that is opened on demand. The
 * installation is either the best match among those found or one given by the caller. The frame is
 * opened by Connect, by the ObmetroFrame getter when the current frame fails its test, or during
 * construction while a debugger is attached. Each IsConnected check runs TestConnection, which
 * asks the frame itself whether it is valid and shows an error dialog if that check throws.
 */
using System;
using DBTDebug.Logger;

namespace SWIFT
{
    public sealed class FenmenoConnection
    {
        private VeldeZo.SYRERIO.ObmetroInstallation m_currentObmetroInstallation;
        private VeldeZo.SYRERIO.ObmetroFrame m_currentObmetroFrame;

        public VeldeZo.SYRERIO.ObmetroInstallation Installation
        {
            get
            {
                return m_currentObmetroInstallation;
            }
        }

        /// <summary>
        /// If no installation is found, the message is shown and the exception is passed on, so
        /// no connection without an installation is made.
        /// </summary>
        public FenmenoConnection(bool useAutobuilds)
        {
            try
            {
                VeldeZo.SYRERIO.ObmetroInstallations oInstallations = new VeldeZo.SYRERIO.ObmetroInstallations();
                // useAutobuilds is passed to Best, which picks the installation.
                m_currentObmetroInstallation = oInstallations.Best(useAutobuilds);
            }
            catch (DBTDebug.DBTException e)
            {
                MessageBox.Show(SWIFT.Localization.StringLocalizer.Format("Unable to locate any Fenmeno DBT installations: {0}", e.Message));
                throw;
            }
        }

        public FenmenoConnection(VeldeZo.SYRERIO.ObmetroInstallation installationToUse)
        {
            try
            {
                m_currentObmetroInstallation = installationToUse;
            }
            catch (DBTDebug.DBTException e)
            {
                MessageBox.Show(SWIFT.Localization.StringLocalizer.Format("Unable to locate any Fenmeno DBT installations: {0}", e.Message));
            }
            // Connects right away only while a debugger is attached; otherwise the first ObmetroFrame
            // read connects.
            if (Configuration.Instance.InDebugMode)
            {
                try
                {
                    Connect();
                }
                catch (DBTDebug.DBTException e)
                {
                    // Left null so a later read of ObmetroFrame tries to connect again.
                    m_currentObmetroFrame = null;
                    MessageBox.Show(SWIFT.Localization.StringLocalizer.Format("Could not connect to Fenmeno Braille Translator: {0}", e.Message));
                }
            }
        }

        /// <summary>
        /// A frame that passes the test is kept. Only a failed test opens a new frame, so repeated
        /// calls do not open extra connections.
        /// </summary>
        public void Connect()
        {
            if (IsConnected)
            {
                return;
            }
            else
            {
                m_currentObmetroFrame = m_currentObmetroInstallation.Connect();
            }
        }

        public bool IsConnected
        {
            get
            {
                string stringError;
                return TestConnection(out stringError);
            }
        }

        /// <summary>
        /// Returns false with "null frame object" when no frame exists. If the test throws, the
        /// exception is shown to the user and its message comes back in stringError.
        /// </summary>
        public bool TestConnection(out string stringError)
        {
            try
            {

                if (m_currentObmetroFrame == null)
                {
                    stringError = "null frame object";
                    return false;
                }
                return m_currentObmetroFrame.TestValid(out stringError);
            }
            catch (Exception e)
            {
                AddinExpress.MSO.ADXAddinModule.CurrentInstance.ShowErrorDialog(this, e);
                stringError = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Only a frame that passes the test is closed and dropped; a frame that fails it stays in
        /// the field.
        /// </summary>
        public void Disconnect()
        {
            if (IsConnected)
            {
                m_currentObmetroFrame.Close();
                m_currentObmetroFrame = null;
            }
        }

        /// <summary>
        /// Reading this may open a connection, and any exception from Connect reaches the caller.
        /// </summary>
        public VeldeZo.SYRERIO.ObmetroFrame ObmetroFrame
        {
            get
            {
                if (false == IsConnected)
                {
                    Connect();
                }
                return m_currentObmetroFrame;
            }
        }
    }
}
