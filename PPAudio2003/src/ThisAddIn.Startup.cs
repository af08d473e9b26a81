using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using PPAudio.Properties;

namespace PPAudio
{
    public partial class ThisAddIn
    {
        /// <summary>
        /// Reads the settings, opens the error log and subscribes the Application events. The
        /// toolbar and menu are built on the first WindowActivate, after the edition and
        /// activation checks.
        /// </summary>
        public void OnStartupComplete(ref System.Array custom)
        {
            try
            {
                if (m_clsEditionControl.m_strInstallationID != "")
                    return;

                // Cleared only at the end: any early return leaves it set, and WindowActivate then
                // runs no activation check and builds no UI.
                m_bInitError = true;

                if (Application == null)
                    return;

                // 1 is an installation error, 2 a missing player; the add-in stays inactive.
                int nRes = m_clsAddInSettings.ReadAddInSettings();
                if (nRes == 1)
                {
                    MessageBox.Show(Resources.strInstallationError, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (nRes == 2)
                {
                    MessageBox.Show(Resources.strPPlayerNotInstalled, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (m_clsAddInSettings.m_strLogPath != "")
                {
                    m_ErrorLog = new PPTErrorLog(m_clsAddInSettings.m_strLogPath);
                    m_ErrorLog.Create();
                }

                Application.WindowActivate += new EApplication_WindowActivateEventHandler(Application_WindowActivate);
                Application.PresentationClose += new EApplication_PresentationCloseEventHandler(onPresentationClose);
                Application.PresentationBeforeSave += new EApplication_PresentationBeforeSaveEventHandler(onPresentationBeforeSave);
                Application.SlideSelectionChanged += new EApplication_SlideSelectionChangedEventHandler(onSlideSelectionChanged);

                System.Windows.Forms.Application.EnableVisualStyles();

                m_bInitError = false;
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnStartupComplete", err);
                MessageBox.Show("Add-in initialization error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unsubscribes the Application events.
        /// </summary>
        public void OnBeginShutdown(ref System.Array custom)
        {
            try
            {
                if (Application == null)
                    return;

                Application.WindowActivate -= new EApplication_WindowActivateEventHandler(Application_WindowActivate);
                Application.PresentationClose -= new EApplication_PresentationCloseEventHandler(onPresentationClose);
                Application.PresentationBeforeSave -= new EApplication_PresentationBeforeSaveEventHandler(onPresentationBeforeSave);
                Application.SlideSelectionChanged -= new EApplication_SlideSelectionChangedEventHandler(onSlideSelectionChanged);
            }
            catch (Exception) { }
        }
    }
}
