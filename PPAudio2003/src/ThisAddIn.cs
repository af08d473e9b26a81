/*
 * Runs as a COM add-in for PowerPoint through IDTExtensibility2, and only when the host's major
 * version is 11. OnConnection keeps the host Application and add-in instance. On window
 * activation, the edition control's version and activation checks decide whether CreateOfficeUI
 * builds the menu and toolbar. Each command button handler opens a modal form or a resource URL,
 * and the import and narration handlers first check the edition string and the Lite counters.
 * Slide-selection and presentation-close handlers enable and disable slots 1 to 3 of both the
 * toolbar and menu button arrays. OnDisconnection removes that UI and releases the COM references.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PPAudio.Properties;
using Microsoft.Win32;

namespace PPAudio
{
    /// <summary>
    /// The object for implementing an Add-in.
    /// </summary>
    [ProgId("LORNENOR.2_PPAudio2003"), Guid("618815DC-DB79-44f3-A9E5-8D9CD371E66A")]
    public partial class ThisAddIn : IDTExtensibility2
    {
        /// <summary>
        /// Возвращает или задает ссылку на объект приложения.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Application Application;
        /// <summary>
        /// Add-in object handed over in OnConnection. It is released in OnDisconnection and set
        /// back to null whenever the version check or the connection fails.
        /// </summary>
        private object addInInstance;

        /// <summary>
        /// Add-in settings. OnbtnWizard reads m_bUIAdvancedMode from it to choose which wizard form
        /// to show.
        /// </summary>
        internal AddInSettings m_clsAddInSettings;
        /// <summary>
        /// Edition and activation state. The installation ID gates the activation check in
        /// Application_WindowActivate, and the edition string and Lite counters gate the import and
        /// narration handlers. The constructor creates it, so handlers never see it null.
        /// </summary>
        internal PPTAudioEditionControl m_clsEditionControl;

        /// <summary>
        /// Возвращает или задает выбор слайда.
        /// </summary>
        public bool m_bSlideSelected;
        /// <summary>
        /// Every handler tests this log for null before writing to it, so a handler still shows its
        /// message box when no log is set.
        /// </summary>
        internal PPTErrorLog m_ErrorLog;
        /// <summary>
        /// When true, Application_WindowActivate skips the version and activation checks entirely,
        /// so no UI is built from that path.
        /// </summary>
        private bool m_bInitError;

        #region PowerPoint UIKeys
        /// <summary>
        /// Служит для создания панели инструментов.
        /// </summary>
        public CommandBar m_PPCommandBar;
        /// <summary>
        /// Toolbar buttons, eight slots. Slots 1 to 3 are switched on and off by
        /// onSlideSelectionChanged and onPresentationClose, mirroring the same slots in
        /// m_menuCommands.
        /// </summary>
        public CommandBarButton[] m_baToolbar;
        /// <summary>
        /// Toolbar popups with their button arrays. The constructor sizes the arrays 3, 3 and 2,
        /// and DeleteToolBar's loop relies on exactly those sizes.
        /// </summary>
        public CommandBarPopup m_cmpDownload;
        public CommandBarButton[] m_baDownloadButtons;
        public CommandBarPopup m_cmpImportProf;
        public CommandBarButton[] m_baImportProf;
        public CommandBarPopup m_cmpImportYour;
        public CommandBarButton[] m_baImportYour;

        /// <summary>
        /// Служит для создания меню.
        /// </summary>
        private CommandBarPopup m_menu123PPT;
        /// <summary>
        /// Menu counterpart of m_baToolbar, also eight slots, with slots 1 to 3 toggled in step
        /// with the toolbar.
        /// </summary>
        public CommandBarButton[] m_menuCommands;
        /// <summary>
        /// Menu popups with their button arrays, sized 3, 3 and 2 like the toolbar ones and cleared
        /// by DeleteMenu with the same loop shape.
        /// </summary>
        public CommandBarPopup m_popupmenuDownload;
        public CommandBarButton[] m_menuDownloadButtons;
        public CommandBarPopup m_popupmenuImportProf;
        public CommandBarButton[] m_menuImportProfButtons;
        public CommandBarPopup m_popupmenuImportYour;
        public CommandBarButton[] m_menuImportYourButtons;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ThisAddIn" /> class.
        /// </summary>
        public ThisAddIn()
        {
            Application = null;
            addInInstance = null;
            // Publishes this instance before any host callback, so code that goes through
            // Globals.ThisAddIn, such as OnbtnEdit and OnbtnEditSE, reaches the same Application
            // field this object sets in OnConnection.
            Globals.ThisAddIn = this;
            m_PPCommandBar = null;

            // The arrays are allocated up front so the selection and close handlers can index them
            // before any UI exists. Their slots stay null until filled, which is what those
            // handlers' null checks test.
            m_baToolbar = new CommandBarButton[8];
            m_baDownloadButtons = new CommandBarButton[3];
            m_baImportProf = new CommandBarButton[3];
            m_baImportYour = new CommandBarButton[2];

            m_menu123PPT = null;
            // These sizes must match the delete routines. DeleteMenu and DeleteToolBar walk
            // indices 0 to 2 and clear the two-element arrays only while the index is below 2.
            m_menuCommands = new CommandBarButton[8];
            m_menuDownloadButtons = new CommandBarButton[3];
            m_menuImportProfButtons = new CommandBarButton[3];
            m_menuImportYourButtons = new CommandBarButton[2];
            m_bSlideSelected = false;
            
            // Both helpers are created here rather than on connection, so the handlers can
            // dereference them without null checks even when the host version is rejected.
            m_clsAddInSettings = new AddInSettings();
            m_clsEditionControl = new PPTAudioEditionControl();
        }

        /// <summary>
        /// Called when the add-in is connected to the host application.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="connectMode">The connect mode.</param>
        /// <param name="addInInst">The add in inst.</param>
        /// <param name="custom">The custom.</param>
        public void OnConnection(Object application, Extensibility.ext_ConnectMode connectMode, Object addInInst, ref System.Array custom)
        {
            try
            {
                // A failed cast or any later exception lands in the catch, which leaves both
                // fields null so the add-in stays inert.
                Application = (Microsoft.Office.Interop.PowerPoint.Application)application;
                addInInstance = addInInst;

                // Takes the text before the first dot as the major version. For example, "11.0"
                // gives IndexOf 2, Substring(0, 2) gives "11", and the result is 11. A version
                // string without a dot makes IndexOf return -1, Substring throw, and the catch
                // reset the fields.
                int nMajor = int.Parse(Application.Version.Substring(0, Application.Version.IndexOf('.')));

                // Any host version other than 11 clears both references. OnDisconnection then
                // returns early and nothing is deleted or released.
                if (nMajor != 11)
                {
                    Application = null;
                    addInInstance = null;
                    return;
                }

                // The host raises OnStartupComplete only for add-ins loaded at its own startup.
                // For any other connect mode, such as loading after launch, the handler is called
                // here directly so startup work still runs.
                if (connectMode != ext_ConnectMode.ext_cm_Startup)
                    OnStartupComplete(ref custom);
            }
            catch (Exception)
            {
                // Swallows the failure and leaves Application null, which is the state every later
                // step treats as not connected.
                Application = null;
                addInInstance = null;
            }
        }

        /// <summary>
        /// Called when the add-in is disconnected from the host application.
        /// </summary>
        /// <param name="disconnectMode">The disconnect mode.</param>
        /// <param name="custom">The custom.</param>
        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
            try
            {
                // Mirrors OnConnection: the host raises OnBeginShutdown only on its own shutdown,
                // so an unload for any other reason calls it here first.
                if (disconnectMode != ext_DisconnectMode.ext_dm_HostShutdown)
                    OnBeginShutdown(ref custom);
                
                // A null Application means the version check or connection failed, so no UI was
                // made and there are no references to release.
                if (Application == null)
                    return;

                // The menu and toolbar are removed while Application is still alive, because their
                // Delete calls go through command bar objects obtained from the host.
                DeleteOfficeUI();
                
                // Releases the add-in instance first and then the application. Each field is
                // nulled right after its release, so later code cannot touch a released wrapper.
                Marshal.ReleaseComObject(addInInstance);
                addInInstance = null;
                Marshal.ReleaseComObject(Application);
                Application = null;
                // Forcing a collection and waiting for finalizers lets any remaining COM wrappers
                // drop their references now, rather than at some later collection.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Required by IDTExtensibility2. Changes to the host's add-in list need no action here.
        /// </summary>
        public void OnAddInsUpdate(ref System.Array custom)
        {
        }

        /// <summary>
        /// Обработчик активации окна. Проверяет активацию и создает интерфейс надстройки.
        /// </summary>
        /// <param name="Pres">.</param>
        /// <param name="Wn">.</param>
        private void Application_WindowActivate(Microsoft.Office.Interop.PowerPoint.Presentation Pres, Microsoft.Office.Interop.PowerPoint.DocumentWindow Wn)
        {
            try 
            {
                // Runs the checks only while the edition control's installation ID equals the
                // empty literal and no init error is flagged. Otherwise every window activation is
                // a no-op.
                if (m_clsEditionControl.m_strInstallationID == "" && !m_bInitError)
                {
                    // CheckVersion is called before CheckActivation on every pass through this
                    // branch, so the activation status is read after the version check.
                    m_clsEditionControl.CheckVersion();

                    // Status codes handled: 0 builds the UI, 1 shows the installation error, 2
                    // offers the activation dialog, and 3 asks for an elevated first run. Any
                    // other value does nothing and builds no UI.
                    int nActivationStatus = m_clsEditionControl.CheckActivation();

                    if (nActivationStatus == 0)
                        CreateOfficeUI();
                    else if (nActivationStatus == 1)
                        MessageBox.Show(PPAudio.Properties.Resources.strInstallationError, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (nActivationStatus == 2)
                    {
                        // The activation form gets its message before being shown. The UI is built
                        // only when the form returns OK, and any other result leaves PowerPoint
                        // without the add-in's menu and toolbar.
                        frmActivate frmAct = new frmActivate();
                        frmAct.strUserMessage = "Trial edition expired.Please activate!";
                        DialogResult drAct = frmAct.ShowDialog();
                        if (drAct == DialogResult.OK)
                            CreateOfficeUI();
                    }
                    else if (nActivationStatus == 3)
                        MessageBox.Show("First time after add-in installation need to run PowerPoint under Administrator privileges.", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception err)
            {
                // Logs under the label "On123PPTVisible" when a log exists, then always shows the
                // installation error, whatever the exception was.
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("On123PPTVisible", err);
                MessageBox.Show(PPAudio.Properties.Resources.strInstallationError, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Событие презентации "До закрытия".
        /// </summary>
        /// <param name="Pres">.</param>
        private void onPresentationClose(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            // This runs before the presentation closes, so a count of 1 means the last open
            // presentation is going away. Only then are slide-dependent commands disabled and the
            // selection flag cleared.
            if (Application.Presentations.Count == 1)
            {
                m_bSlideSelected = false;
                // Only slot 1 is tested for null, so slots 2 and 3 must be filled whenever slot 1
                // is, or the next lines throw. The menu block below has the same requirement.
                if (m_baToolbar[1] != null)
                {
                    m_baToolbar[1].Enabled = false;
                    m_baToolbar[2].Enabled = false;
                    m_baToolbar[3].Enabled = false;
                }

                if (m_menuCommands[1] != null)
                {
                    m_menuCommands[1].Enabled = false;
                    m_menuCommands[2].Enabled = false;
                    m_menuCommands[3].Enabled = false;
                }
            }
        }

        /// <summary>
        /// Событие "Перед сохранением".
        /// </summary>
        /// <param name="Pres">.</param>
        /// <param name="Cancel">.</param>
        private void onPresentationBeforeSave(Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
        {
            // Before every save, hands off to PPTAudioCustomData.CheckPresentationData. The Cancel
            // flag is never set here, so the save always proceeds from this handler's side.
            PPTAudioCustomData.CheckPresentationData();
        }

        /// <summary>
        /// Выбор слайда.
        /// </summary>
        /// <param name="SldRange">.</param>
        private void onSlideSelectionChanged(SlideRange SldRange)
        {
            // A null range, as passed by OnbtnWizard when nothing was selected, is treated the
            // same as an empty one.
            if (SldRange == null || SldRange.Count == 0)
            {
                m_bSlideSelected = false;
                // Only slots 2 and 3 are disabled on an empty selection, and slot 1 keeps its
                // current state. The null test on slot 2 guards slot 3 as well.
                if (m_baToolbar[2] != null)
                {
                    m_baToolbar[2].Enabled = false;
                    m_baToolbar[3].Enabled = false;
                }
                if (m_menuCommands[2] != null)
                {
                    m_menuCommands[2].Enabled = false;
                    m_menuCommands[3].Enabled = false;
                }
            }
            else
            {
                // Any non-empty selection, even of several slides, enables slots 1 to 3. The
                // single-slide rule is enforced later by OnbtnEdit and OnbtnEditSE.
                m_bSlideSelected = true;
                // Here slot 1 is the tested slot, so slots 2 and 3 must exist whenever it does.
                if (m_baToolbar[1] != null)
                {
                    m_baToolbar[1].Enabled = true;
                    m_baToolbar[2].Enabled = true;
                    m_baToolbar[3].Enabled = true;

                }
                if (m_menuCommands[1] != null)
                {
                    m_menuCommands[1].Enabled = true;
                    m_menuCommands[2].Enabled = true;
                    m_menuCommands[3].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Открыть редактор плейлиста.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnPlaylist(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                frmPlaylistEditor form = new frmPlaylistEditor();
                form.ShowDialog();
                form.Close();
                form.Dispose();
                GC.Collect();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnPlaylist", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Открыть мастер.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnWizard(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                SlideRange currSldRng = null;
                // Captures the slide range before the modal wizard opens. A selection type of none
                // leaves it null, and reading SlideRange in that case is avoided.
                if (Application.ActiveWindow.Selection.Type != PpSelectionType.ppSelectionNone)
                     currSldRng = Application.ActiveWindow.Selection.SlideRange;
                // The settings flag picks the wizard. When it is true the full wizard opens;
                // otherwise the beginner wizard opens.
                if (m_clsAddInSettings.m_bUIAdvancedMode)
                {
                    frmWizard form = new frmWizard();
                    form.ShowDialog();
                    // After the wizard closes, the button states are recomputed from the selection
                    // captured before it opened. With a null range, slots 2 and 3 end up disabled.
                    onSlideSelectionChanged(currSldRng);
                    form.Close();
                    form.Dispose();
                    GC.Collect();
                }
                else
                {
                    frmWizarForBegginers form = new frmWizarForBegginers();
                    form.ShowDialog();
                    onSlideSelectionChanged(currSldRng);
                    form.Close();
                    form.Dispose();
                    GC.Collect();
                }
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnVBWizard", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Открыть форму редактирования аудио эффектов для слайда.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnEdit(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Rejects a selection of several slides. An empty or missing slide range fails
                // when read and is reported by the catch below.
                if (Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.Count > 1)
                {
                    MessageBox.Show("Multiple slide selected.\r\nPlease select one slide to continue.", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // SlideRange is 1-based, so index 1 is the single selected slide. Its SlideID, not
                // the Slide object, is passed to the editor.
                frmEditSlideAudio form = new frmEditSlideAudio(Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange[1].SlideID);
                form.ShowDialog();
                form.Close();
                form.Dispose();
                GC.Collect();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnEdit", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Открыть форму ввода эффектов для отельного контрола.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnEditSE(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.Count > 1)
                {
                    MessageBox.Show("Multiple slide selected.\r\nPlease select one slide to continue.", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Slide SelSlide = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange[1];
                Shape SelSlideShape = null;
                // ShapeRange is read only when shapes are selected. The inner catch keeps a
                // selection without shapes from ending the handler and leaves the variable null.
                try { SelSlideShape = Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange[1]; }
                catch (Exception) { }
                // The editor receives the selected Slide object itself.
                frmEditSlideSound form = new frmEditSlideSound(SelSlide);
                form.ShowDialog();
                form.Close();
                form.Dispose();
                GC.Collect();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnEditSE", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Скачать музыку с сайта.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnDownloadPM(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Starts the URL stored in resources through the shell's default handler. A
                // failure to launch is logged under "OnbtnDownload" and shown.
                System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToDwnPM);
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnDownload", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Скачать аудио эффекты с сайта.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnDownloadSFX(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToDwnSFX);
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnDownload", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Скачать плейлисты с сайта.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnDownloadPPL(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToDwnPPL);
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnDownload", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Импортировать музыку.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnImportPM(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Lite users may import while the music counter is above zero, Trial users are
                // always refused, and any other edition goes straight to the import form. For
                // example, Lite with a counter of 2 opens the form, while Lite with 0 gets the
                // upgrade prompt.
                if (m_clsEditionControl.m_strEdition == "Lite")
                {
                    // Testing <= 0 rather than == 0 also blocks a counter that has gone negative.
                    if (m_clsEditionControl.m_nLiteMusicCounter <= 0)
                    {
                        DialogResult drUpgrd; drUpgrd = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music tracks for use in your presentations. 3 music tracks have previously been imported. To import more music tracks you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?", Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        // Answering Yes opens the upgrade URL. Either answer ends the handler
                        // without importing.
                        if (drUpgrd == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPM);
                        return;
                    }
                }
                else if (m_clsEditionControl.m_strEdition == "Trial")
                {
                    string strMessage = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import music tracks for use in your presentations. To import music tracks you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                    DialogResult drUpgrd = MessageBox.Show(strMessage, Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (drUpgrd == DialogResult.Yes)
                        System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPM);
                    return;
                }

                // The category string chooses what the shared import form handles: "Music" here,
                // "SoundFX" and "Playlists" in the sibling handlers.
                FormImport formImport = new FormImport("Music");
                formImport.ShowDialog();
                formImport.Close();
                formImport.Dispose();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnDownload", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Импортировать аудио эффекты.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnImportSFX(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Same edition gate as OnbtnImportPM, but it reads the sound-effects counter and
                // uses the sound-effects upgrade URL.
                if (m_clsEditionControl.m_strEdition == "Lite")
                {
                    if (m_clsEditionControl.m_nLiteSoundFXCounter <= 0)
                    {
                        DialogResult drUpgrd;
                        drUpgrd = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 sound effects for use in your presentations. 3 sound effects have previously been imported. To import more sound effects you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?", Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drUpgrd == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPSFX);
                        return;
                    }
                }
                else if (m_clsEditionControl.m_strEdition == "Trial")
                {
                    string strMessage = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import sound effects for use in your presentations. To import sound effects you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                    DialogResult drUpgrd = MessageBox.Show(strMessage, Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (drUpgrd == DialogResult.Yes)
                        System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPSFX);
                    return;
                }

                // Shares FormImport with the music and playlist handlers. Only the category string
                // differs.
                FormImport formImport = new FormImport("SoundFX");
                formImport.ShowDialog();
                formImport.Close();
                formImport.Dispose();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnDownload", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Импортировать плейлисты.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnImportPPL(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Same edition gate again, driven by the playlist counter and the playlist upgrade
                // URL.
                if (m_clsEditionControl.m_strEdition == "Lite")
                {
                    if (m_clsEditionControl.m_nLitePlaylistCounter <= 0)
                    {
                        DialogResult drUpgrd; drUpgrd = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music playlists for use in your presentations. 3 music playlists have previously been imported. To import more music playlists you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?", Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drUpgrd == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPPL);
                        return;
                    }
                }
                else if (m_clsEditionControl.m_strEdition == "Trial")
                {
                    string strMessage = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import music playlists for use in your presentations. To import music playlists you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                    DialogResult drUpgrd = MessageBox.Show(strMessage, Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (drUpgrd == DialogResult.Yes)
                        System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPPL);
                    return;
                }

                FormImport formImport = new FormImport("Playlists");
                formImport.ShowDialog();
                formImport.Close();
                formImport.Dispose();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnDownload", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Импортировать собственную музыку.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnImportYM(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Importing one's own music is allowed for Lite users with music counter above
                // zero and for Deluxe users. Every other edition value gets an upgrade prompt.
                if (m_clsEditionControl.m_strEdition == "Lite")
                {
                    if (m_clsEditionControl.m_nLiteMusicCounter <= 0)
                    {
                        DialogResult drUpgrd; drUpgrd = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music tracks for use in your presentations. 3 music tracks have previously been imported. To import more music tracks you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?", Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drUpgrd == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportYM);
                        return;
                    }
                }
                else if (m_clsEditionControl.m_strEdition != "Deluxe")
                {
                    string strMessage = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import music tracks for use in your presentations. To import your own music tracks you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                    if (m_clsEditionControl.m_strEdition == "Standard")
                        strMessage = "The Standard Edition of the LORNENOR Music & SoundFX Studio allows you to import professional LORNENOR music tracks only. To import your own music tracks you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                    DialogResult drUpgrd = MessageBox.Show(strMessage, Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (drUpgrd == DialogResult.Yes)
                        System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportYM);
                    return;
                }

                // The converter is opened with true here and with false in OnbtnImportYSFX, which
                // is the only difference in how the two handlers start it.
                frmAudioConverter formConverter = new frmAudioConverter(true);
                formConverter.ShowDialog();
                formConverter.Close();
                formConverter.Dispose();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnImportYM", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Открыть форму конвертирования для создания своих аудио эффектов.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnImportYSFX(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Mirrors OnbtnImportYM for sound effects: Lite needs its sound-effects counter
                // above zero, and Deluxe always passes.
                if (m_clsEditionControl.m_strEdition == "Lite")
                {
                    if (m_clsEditionControl.m_nLiteSoundFXCounter <= 0)
                    {
                        DialogResult drUpgrd;
                        drUpgrd = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 sound effects for use in your presentations. 3 sound effects have previously been imported. To import more sound effects you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?", Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drUpgrd == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportYSFX);
                        return;
                    }
                }
                else if (m_clsEditionControl.m_strEdition != "Deluxe")
                {
                    string strMessage = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import sound effects for use in your presentations. To import your own sound effects you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                    if (m_clsEditionControl.m_strEdition == "Standard")
                        strMessage = "The Standard Edition of the LORNENOR Music & SoundFX Studio allows you to import professional LORNENOR sound effects only. To import your own sound effects you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                    DialogResult drUpgrd = MessageBox.Show(strMessage, Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (drUpgrd == DialogResult.Yes)
                        System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportYSFX);
                    return;
                }

                // Same converter form as the music path, opened with false.
                frmAudioConverter formConverter = new frmAudioConverter(false);
                formConverter.ShowDialog();
                formConverter.Close();
                formConverter.Dispose();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnImportYSFX", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Открыть менеджер.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnManage(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // The manager form runs modally, then it is closed, disposed and a collection is
                // forced, like the other form-based handlers.
                frmManageAudio form = new frmManageAudio();
                form.ShowDialog();
                form.Close();
                form.Dispose();
                GC.Collect();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnManage", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Открыть форму записи закадрового текста/дикторский.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnNarrate(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Only Deluxe reaches the narration form. Lite with its sound-effects counter at
                // zero or below gets the Lite prompt, and every other non-Deluxe edition gets the
                // trial or Standard prompt below.
                if (m_clsEditionControl.m_strEdition == "Lite" && m_clsEditionControl.m_nLiteSoundFXCounter <= 0)
                {
                    DialogResult drUpgrd;
                    drUpgrd = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music tracks and 3 sound effects for use in your presentations. 3 music tracks and 3 sound effects have previously been imported. To import more music tracks or sound effects you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?", Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (drUpgrd == DialogResult.Yes)
                        System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLForNarrate);
                    return;
                }
                else if (m_clsEditionControl.m_strEdition != "Deluxe")
                {
                    string strMessage = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to record and narrate your presentations. To record and narrate your presentations you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                    if (m_clsEditionControl.m_strEdition == "Standard")
                        strMessage = "The Standard Edition of the LORNENOR Music & SoundFX Studio allows you to import official LORNENOR music tracks and sound effects only. To record and narrate your presentations you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                    DialogResult drUpgrd = MessageBox.Show(strMessage, Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (drUpgrd == DialogResult.Yes)
                        System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLForNarrate);
                    return;
                }

                // Narration runs as a modal form, so control returns only after the user closes
                // it.
                frmNarration form = new frmNarration();
                form.ShowDialog();
                form.Close();
                form.Dispose();
                GC.Collect();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnNarrate", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Открыть форму настроек.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnSettings(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Settings are edited modally. Any change the form makes to m_clsAddInSettings is
                // seen by the next call, such as OnbtnWizard's choice of form.
                frmSettings form = new frmSettings();
                form.ShowDialog();
                form.Close();
                form.Dispose();
                GC.Collect();
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnSettings", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Открыть справку.
        /// </summary>
        /// <param name="Ctrl">.</param>
        /// <param name="CancelDefault">.</param>
        public void OnbtnHelp(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Help is opened through the shell from a resource URL rather than in a form.
                System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToHelp);
            }
            catch (Exception err)
            {
                if (m_ErrorLog != null)
                    m_ErrorLog.LogError("OnbtnHelp", err);
                MessageBox.Show("Add-in error!\r\n" + err.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the menu first and then the toolbar. It is called only from
        /// Application_WindowActivate, after activation status 0 or after the activation dialog
        /// returns OK.
        /// </summary>
        private void CreateOfficeUI()
        {
            CreateMenu();
            CreateToolBar();
        }

        /// <summary>
        /// Removes the menu and then the toolbar. OnDisconnection calls it before releasing
        /// Application so both Delete calls still have a live host.
        /// </summary>
        private void DeleteOfficeUI()
        {
            DeleteMenu();
            DeleteToolBar();
        }

        /// <summary>
        /// Удаляет меню LORNENOR.
        /// </summary>
        private void DeleteMenu()
        {
            // The button references are dropped before the popup is deleted, so nothing here keeps
            // pointing at controls that are about to be removed.
            for (int i = 0; i < m_menuCommands.Length; i++)
                m_menuCommands[i] = null;
            // One loop clears the three-element arrays at indices 0 to 2. The i < 2 guard stops at
            // index 1 for the two-element array, which has no index 2.
            for (int i = 0; i < 3; i++)
            {
                m_menuDownloadButtons[i] = null;
                m_menuImportProfButtons[i] = null;
                if (i < 2)
                    m_menuImportYourButtons[i] = null;
            }
            m_popupmenuDownload = null;
            m_popupmenuImportProf = null;
            m_popupmenuImportYour = null;

            // Deletes the top popup only if it was ever created. Passing true marks the deletion
            // as temporary.
            if (m_menu123PPT != null)
                m_menu123PPT.Delete(true);
            m_menu123PPT = null;

            // Forces a collection so the dropped COM wrappers can be finalized, just as
            // OnDisconnection does.
            GC.Collect();
        }

        /// <summary>
        /// Удаляет панель инструментов LORNENOR.
        /// </summary>
        private void DeleteToolBar()
        {
            // Same clearing pattern as DeleteMenu, applied to the toolbar arrays whose sizes the
            // constructor fixed at 8, 3, 3 and 2.
            for (int i = 0; i < m_baToolbar.Length; i++)
                m_baToolbar[i] = null;
            for (int i = 0; i < 3; i++)
            {
                m_baDownloadButtons[i] = null;
                m_baImportProf[i] = null;
                if (i < 2)
                    m_baImportYour[i] = null;
            }
            m_cmpDownload = null;
            m_cmpImportProf = null;
            m_cmpImportYour = null;

            // Removes the toolbar from the host only when one exists, then clears the field so a
            // second call does nothing.
            if (m_PPCommandBar != null)
                m_PPCommandBar.Delete();
            m_PPCommandBar = null;

            GC.Collect();
        }

        /// <summary>
        /// Returns the EnableLUA policy value from the machine registry: 0 when the value is
        /// absent, the stored number when it is present, and 2 when reading or converting it fails.
        /// </summary>
        private int CheckUAC()
        {
            int nUAC = 0;
            try
            {
                // A missing value returns the default 0, and a missing key returns null, which
                // makes the int cast throw, so that case ends as 2.
                nUAC = (int)(Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", "EnableLUA", 0));
            }
            catch (Exception)
            {
                // Any failure, such as a missing key giving null or a value that is not a 32-bit
                // integer, reports 2 instead of throwing.
                return 2;
            }
            // The stored DWORD is returned unchanged, so values other than 0 and 1 pass through as
            // they are.
            return nUAC;
        }
    }
}
