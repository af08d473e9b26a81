/*
 * PowerPoint COM add-in that connects only to a host whose major version is 11, builds its menu
 * and toolbar once edition activation succeeds, and runs play, pack and burn commands. Pack and
 * burn gather presentation data on the UI thread, start a worker thread and show a wait window. A
 * one-second Windows Forms timer polls that thread and, once it has stopped, finishes the job on
 * the UI thread with the CD dialog or the self-extracting conversion plus a report. The timer also
 * re-evaluates which commands are enabled, and m_Thread and ThreadUserData are the state shared
 * between the click handlers and the timer.
 */
using System.Diagnostics;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Extensibility;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace PPPlayback
{
    [ProgId("LORNENOR.3_PPPlayback2003")]
    [Guid("BEAC3145-B6CE-4b4f-B7A4-83FC0CB4DD12")]
    public partial class ThisAddIn : IDTExtensibility2
    {
        private object addInInstance;
        public Microsoft.Office.Interop.PowerPoint.Application Application;
        internal AddInSettings m_clsAddInSettings;
        internal PPTEditionControl m_clsEditionControl;
        internal Playback123PPTPresentation m_clsPlayback;
        private bool m_bInitError;
        public CommandBar m_PPCommandBar;
        private CommandBarButton[] m_baToolbar;
        private CommandBarComboBox m_cmbtoolbarLoop;
        private CommandBarComboBox m_cmbtoolbarPackWithPlayer;
        private CommandBarPopup m_menu123PPT;
        public CommandBarButton[] m_menuCommands;
        private System.Windows.Forms.Timer m_ToolbarInvalidateTimer;
        private UserMessage m_ToolbarUserMsg;
        /// <summary>
        /// Non-null from the start of a pack or burn until the timer sees the worker stopped; the
        /// click handlers refuse to start another job while it is set.
        /// </summary>
        private Thread m_Thread;
        /// <summary>
        /// Job input and results handed to the worker; the timer reads it after the worker stops,
        /// then clears it.
        /// </summary>
        private ThPackData ThreadUserData;

        #region Init
        public ThisAddIn()
        {
            Application = null;
            addInInstance = null;
            
            // Registers this instance globally; the Globals setter throws if a non-null instance
            // is already stored, so only one instance can be constructed per process.
            Globals.ThisAddIn = this;
            Globals.LoopPresentation = false;
            Globals.PackWithPlayer = false;

            m_PPCommandBar = null;
            // Both arrays hold four slots, and EnableOfficeUI indexes them with the same loop
            // counter, so their lengths must stay equal.
            m_baToolbar = new CommandBarButton[4];
            m_menu123PPT = null;
            m_menuCommands = new CommandBarButton[4];
            
            m_clsAddInSettings = new AddInSettings();
            m_clsEditionControl = new PPTEditionControl();
            m_clsPlayback = new Playback123PPTPresentation();
            m_Thread = null;
        }
        #endregion
        #region COM events
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            try
            {
                Application = (Microsoft.Office.Interop.PowerPoint.Application)application;
                addInInstance = addInInst;
                // The major version is the text before the first dot, so "11.0" gives 11. A
                // version with no dot makes IndexOf return -1 and Substring throw, and the catch
                // then leaves the add-in disconnected.
                int nVer = int.Parse(Application.Version.Substring(0, Application.Version.IndexOf('.')));
                // Any other version leaves Application null, which OnDisconnection checks to skip
                // UI removal and COM release.
                if (nVer != 11)
                {
                    Application = null;
                    addInInstance = null;
                    return;
                }
                // For a startup connection the host calls OnStartupComplete itself; for any other
                // connect mode it is invoked here so setup still happens.
                if (connectMode != ext_ConnectMode.ext_cm_Startup)
                    this.OnStartupComplete(ref custom);
            }
            catch (Exception)
            {
                Application = null;
                addInInstance = null;
            }
        }

        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            try
            {
                // Host shutdown already delivers OnBeginShutdown; other disconnect modes run it
                // here.
                if (disconnectMode != ext_DisconnectMode.ext_dm_HostShutdown)
                    this.OnBeginShutdown(ref custom);
                if (Application == null)
                    return;
                this.DeleteOfficeUI();
                // Releases the COM references, then forces a collection and waits for finalizers
                // so the runtime wrappers for the host objects are let go right away.
                Marshal.ReleaseComObject(addInInstance);
                addInInstance = null;
                Marshal.ReleaseComObject(this.Application);
                this.Application = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception)
            {
            }
        }

        public void OnAddInsUpdate(ref Array custom)
        {
        }
        private void Application_WindowActivate(Microsoft.Office.Interop.PowerPoint.Presentation Pres, DocumentWindow Wn)
        {
            try
            {
                // Activation is tried only while both installation IDs are empty and no init error
                // is flagged. Once either ID is obtained and the UI is built, later window
                // activations do nothing here.
                if ((m_clsEditionControl.m_strAudioInstallationID == "") && (m_clsEditionControl.m_strVideoInstallationID == "") && !m_bInitError)
                {
                    m_clsEditionControl.CheckActivation();
                    // The UI is created only when activation produced at least one ID.
                    if ((m_clsEditionControl.m_strAudioInstallationID != "") || (m_clsEditionControl.m_strVideoInstallationID != ""))
                       CreateOfficeUI();
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.strInstallationError, Properties.Resources.strAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region Toolbar events
        public void OnbtnPlay(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                int nCurrentSlideIndex = -1;
                // Records the selected slide only when exactly one is selected, so it can be
                // reselected after the show; otherwise the index stays -1 and no reselection
                // happens.
                if (Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.Count == 1)
                {
                    nCurrentSlideIndex = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange[1].SlideIndex;
                }
                // Saved is captured before playback and written back after it, so running the show
                // does not change whether the presentation counts as modified.
                MsoTriState isPresSaved = Application.ActivePresentation.Saved;
                // The third argument is the starting slide; 1 plays from the beginning.
                m_clsPlayback.PlaybackPresentation( Application.ActivePresentation, m_clsAddInSettings.m_strTempFolder, 1 );
                Application.ActivePresentation.Saved = isPresSaved;
                if (nCurrentSlideIndex >= 0)
                { 
                    Globals.ThisAddIn.Application.ActivePresentation.Slides[nCurrentSlideIndex].Select();
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Add-in error!\r\n" + e.Message, Properties.Resources.strAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        public void OnbtnPlayFromCurrent(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Any count other than one, including none, stops here.
                if (Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.Count != 1)
                {
                    System.Windows.Forms.MessageBox.Show("Multiple slide selected.\r\nPlease select one slide to continue.", Properties.Resources.strAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                int nCurrentSlideIndex = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange[1].SlideIndex;
                MsoTriState isPresSaved = Application.ActivePresentation.Saved;
                m_clsPlayback.PlaybackPresentation(Application.ActivePresentation, m_clsAddInSettings.m_strTempFolder, Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange[1].SlideIndex);
                Application.ActivePresentation.Saved = isPresSaved;
                Globals.ThisAddIn.Application.ActivePresentation.Slides[nCurrentSlideIndex].Select();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Add-in error!\r\n" + e.Message, Properties.Resources.strAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            // The disabling is temporary: the next timer tick calls CheckOfficeUIEnable and
            // recomputes the enabled state.
            this.EnableOfficeUI(false);
        }
        public void OnbtnPack(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // pack
            try
            {
                // Early returns inside the try skip the EnableOfficeUI call at the end, so a busy
                // worker or a cancelled folder dialog leaves the controls unchanged.
                if (m_Thread != null)
                    return;
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                if (DialogResult.OK != folderBrowserDialog.ShowDialog())
                    return;
                m_ToolbarUserMsg = new UserMessage();
                m_ToolbarUserMsg.m_strTitle = "Please wait";
                m_ToolbarUserMsg.m_strUserMessage = "Packing presentation.";
                // Presentation data is gathered and the name copied into the pack log on the UI
                // thread before the worker starts; the Report dialog later reads that name from
                // the log.
                ThreadUserData = new ThPackData(Globals.ThisAddIn.Application.ActivePresentation, folderBrowserDialog.SelectedPath);
                ThreadUserData.m_pcdData.GetPresentationData();
                ThreadUserData.m_PackLog.PresentationName = ThreadUserData.m_pcdData.m_strPresentationName;
                // The worker receives ThreadUserData as its parameter. Completion is not
                // signalled; the timer detects it by polling ThreadState.
                m_Thread = new Thread(new ParameterizedThreadStart(Prepare123PPTPresentation.PrepareToSendInThread));
                m_Thread.Start(ThreadUserData);
                // Show is non-modal, so this handler returns at once and the wait window stays up
                // until the timer closes it.
                m_ToolbarUserMsg.Show();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Add-in error!\r\n" + e.Message, Properties.Resources.strAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            this.EnableOfficeUI(false);
        }

        public void OnbtnBurn(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // burn
            try
            {
                if (m_Thread != null)
                    return;
                m_ToolbarUserMsg = new UserMessage();
                m_ToolbarUserMsg.m_strTitle = "Please wait";
                m_ToolbarUserMsg.m_strUserMessage = "Preparing presentation.";
                // Follows the Pack flow, but targets the add-in's temporary folder instead of a
                // user-chosen one and passes true as the third constructor argument; the timer
                // later branches on m_bIsCDRecording.
                ThreadUserData = new ThPackData(Globals.ThisAddIn.Application.ActivePresentation, Globals.ThisAddIn.m_clsAddInSettings.m_strTempFolder, true);
                ThreadUserData.m_pcdData.GetPresentationData();
                ThreadUserData.m_PackLog.PresentationName = ThreadUserData.m_pcdData.m_strPresentationName;
                m_Thread = new Thread(new ParameterizedThreadStart(Prepare123PPTPresentation.PrepareToSendInThread));
                m_Thread.Start(ThreadUserData);
                m_ToolbarUserMsg.Show();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Add-in error!\r\n" + e.Message, Properties.Resources.strAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            this.EnableOfficeUI(false);
        }

        public void LoopPresentation_Changed(Microsoft.Office.Core.CommandBarComboBox Ctrl)
        {
            // Office combo-box ListIndex counts from 1, and only the second entry turns the flag
            // on: ListIndex 1 gives false and 2 gives true.
            Globals.LoopPresentation = ( Ctrl.ListIndex == 2);
        }
        public void PackWithPlayer_Changed(Microsoft.Office.Core.CommandBarComboBox Ctrl)
        {
            Globals.PackWithPlayer = (Ctrl.ListIndex == 2);
        }

        #endregion
        #region UI
        void CreateOfficeUI()
        {
            CreateMenu();
            CreateToolBar();
            // Sets the initial enabled state; after that the timer recomputes it every 1000 ms.
            CheckOfficeUIEnable();
            // create timer 
            m_ToolbarInvalidateTimer = new System.Windows.Forms.Timer();
            m_ToolbarInvalidateTimer.Interval = 1000;
            m_ToolbarInvalidateTimer.Tick += new EventHandler(ToolbarInvalidateTimer_Tick);
            m_ToolbarInvalidateTimer.Start();
        }

        void DeleteOfficeUI()
        {
            // The timer is null when CreateOfficeUI never ran. It is stopped first so no tick
            // touches controls being deleted.
            if (m_ToolbarInvalidateTimer != null)
            {
                m_ToolbarInvalidateTimer.Stop();
                m_ToolbarInvalidateTimer.Tick -= new EventHandler(ToolbarInvalidateTimer_Tick);
                m_ToolbarInvalidateTimer = null;
            }
            DeleteMenu();
            DeleteToolBar();
        }

        public void EnableOfficeUI(bool bEnabled)
        {
            // Null slots are skipped, so this works before the controls are created and after they
            // are deleted.
            for (int i = 0; i < m_baToolbar.Length; i++)
            {
                if (m_baToolbar[i] != null)
                    m_baToolbar[i].Enabled = bEnabled;
                if (m_menuCommands[i] != null)
                    m_menuCommands[i].Enabled = bEnabled;
            }
            if (m_cmbtoolbarLoop != null)
                m_cmbtoolbarLoop.Enabled = bEnabled;
            if (m_cmbtoolbarPackWithPlayer != null)
                m_cmbtoolbarPackWithPlayer.Enabled = bEnabled;
        }

        void CheckOfficeUIEnable()
        {
            Microsoft.Office.Interop.PowerPoint.Presentation Pres;
            try
            {
                // ActivePresentation raises a COM error when no presentation is open, and a null
                // Application throws as well; both cases disable every command.
                Pres = Application.ActivePresentation;
                if (Pres == null)
                    throw new Exception();
            }
            catch (Exception)
            {
                EnableOfficeUI(false);
                return;
            }
            PresentationCustomData PCD = new PresentationCustomData(Application.ActivePresentation);
            // Commands are enabled only when the playback object holds no temporary data and the
            // active presentation carries custom data.
            EnableOfficeUI((m_clsPlayback.m_strTempData == null) && PCD.isAnyCustomData());
        }
        void DeleteMenu()
        {
            // Managed references are dropped before the popup is deleted with Delete(true), and
            // the collection then lets the released wrappers go.
            for (int i = 0; i < m_menuCommands.Length; i++)
            {
                m_menuCommands[i] = null;
            }
            if (m_menu123PPT != null)
                m_menu123PPT.Delete(true);
            m_menu123PPT = null;
            GC.Collect();
        }

        void DeleteToolBar()
        {
            for (int i = 0; i < m_baToolbar.Length; i++)
            {
                m_baToolbar[i] = null;
            }
            m_cmbtoolbarLoop = null;
            m_cmbtoolbarPackWithPlayer = null;
            // The references are cleared first, so no field still points at controls of the
            // deleted bar.
            if (m_PPCommandBar != null)
                m_PPCommandBar.Delete();
            m_PPCommandBar = null;
            GC.Collect();
        }

        int CheckUAC()
        {
            int nEnabled;
            try
            {
                // Returns the EnableLUA value, or the default 0 when the key exists but the value
                // does not. If the key is missing, GetValue returns null and the int cast throws,
                // as it does for a non-integer value, giving 2.
                nEnabled = (int)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System", "EnableLUA", 0);
            }
            catch (Exception)
            {
                nEnabled = 2;
            }
            return nEnabled;
        }
        #endregion
        void ToolbarInvalidateTimer_Tick(object sender, EventArgs e)
        {
            // Runs once per second on the UI thread; a set m_Thread means a pack or burn job is
            // outstanding.
            if (this.m_Thread != null)
            {
                if (m_Thread.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    // m_Thread is cleared before any modal dialog opens. Those dialogs pump
                    // messages, so ticks keep firing meanwhile, and with m_Thread null they skip
                    // this block instead of finishing the job twice.
                    m_Thread = null;
                    m_ToolbarUserMsg.Hide();
                    m_ToolbarUserMsg.Close();
                    m_ToolbarUserMsg.Dispose();
                    m_ToolbarUserMsg = null;
                    if (ThreadUserData.m_bIsCDRecording)
                    {
                        try
                        {
                            // Burn path: the CD dialog is given the folder packTo plus the
                            // presentation name. After the dialog closes, that staging folder is
                            // deleted recursively.
                            FormCDRecording fcr = new FormCDRecording(ThreadUserData.m_strPackTo + @"\" + ThreadUserData.m_pcdData.m_strPresentationName, ThreadUserData.m_pcdData.m_strPresentationName);
                            fcr.ShowDialog();
                            fcr.Close();
                            fcr.Dispose();
                            if( Directory.Exists(ThreadUserData.m_strPackTo + @"\" + ThreadUserData.m_pcdData.m_strPresentationName) )
                                Directory.Delete(ThreadUserData.m_strPackTo + @"\" + ThreadUserData.m_pcdData.m_strPresentationName, true);

                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("Add-in error!\r\n" + ex.Message, Properties.Resources.strAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // Pack path: only a successful zip is converted. For packTo D:\Out and
                        // name Talk, ZipToExe is given D:\Out\Talk.zip, and the zip is deleted
                        // only if it returns true and D:\Out\Talk.exe exists.
                        if (ThreadUserData.m_PackLog.bZipSuccess)
                        {
                            try
                            {
                                if (Prepare123PPTPresentation.ZipToExe(ThreadUserData.m_strPackTo + "\\" + ThreadUserData.m_pcdData.m_strPresentationName + ".zip", ThreadUserData.m_PackLog))
                                {
                                    if (!File.Exists(ThreadUserData.m_strPackTo + "\\" + ThreadUserData.m_pcdData.m_strPresentationName + ".exe"))
                                        throw new Exception("New");
                                    File.Delete(ThreadUserData.m_strPackTo + "\\" + ThreadUserData.m_pcdData.m_strPresentationName + ".zip");

                                }
                                else
                                {
                                    throw new Exception("New");
                                }
                            }
                            catch (Exception)
                            {
                                ThreadUserData.m_PackLog.bSelfSuccess = false;
                                ThreadUserData.m_PackLog.AddErrorString("Error creating self-extracting archive.");

                            }
                        }
                        // The report is shown for every pack outcome, including folder-only packs
                        // where no zip step ran.
                        Report fReport = new Report();
                        fReport.PLog = ThreadUserData.m_PackLog;
                        fReport.strPath = ThreadUserData.m_strPackTo;
                        fReport.strPresentationName = ThreadUserData.m_pcdData.m_strPresentationName;
                        fReport.ShowDialog();
                        fReport.Dispose();
                        fReport = null;
                    }
                    ThreadUserData = null;
                    GC.Collect();
                }
            }
            // Runs on every tick, which re-enables the commands disabled by the click handlers
            // once no temporary playback data remains and the presentation has custom data.
            this.CheckOfficeUIEnable();
        }
    }
    
}
