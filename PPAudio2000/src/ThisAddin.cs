/*
 * A COM add-in for PowerPoint that the host loads through IDTExtensibility2. OnConnection accepts
 * only major version 9. OnStartupComplete then reads settings, opens an optional error log and
 * subscribes to application events through a COM connection point. The first window activation
 * checks the edition and activation and builds a menu and a toolbar whose buttons open modal forms
 * or start resource URLs. Slide-selection and presentation-close events turn buttons 1 to 3 on and
 * off. Disconnection unsubscribes, deletes the UI and releases the host objects, and other code
 * reaches the instance through Globals.ThisAddIn.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using Microsoft.Win32;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;


namespace PPAudio
{
    [ProgId("LORNENOR.2_PPAudio2000"), Guid("5C575F59-367B-4bbd-AA7A-C9B61870451F")]
    public partial class ThisAddIn : Extensibility.IDTExtensibility2
    {
        /// <summary>
        /// Add-in object the host passes to OnConnection. It is set back to null when the
        /// connection is rejected, and OnDisconnection releases it with Marshal.ReleaseComObject.
        /// </summary>
        private object addInInstance;
        /// <summary>
        /// PowerPoint application object. Null means the add-in declined the connection, either
        /// because of a wrong version or an exception, and OnStartupComplete, OnBeginShutdown and
        /// OnDisconnection all return early in that case.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Application Application;

        /// <summary>
        /// Settings loaded by ReadAddInSettings in OnStartupComplete. Later code reads m_strLogPath
        /// for the error log and m_bUIAdvancedMode to choose between the two wizard forms.
        /// </summary>
        internal AddInSettings m_clsAddInSettings;
        /// <summary>
        /// Edition and activation state shared by startup, WindowActivate and every import handler.
        /// A non-empty m_strInstallationID makes startup return at once and makes WindowActivate
        /// skip setup. The handlers compare m_strEdition against "Lite", "Trial", "Standard" and
        /// "Deluxe".
        /// </summary>
        internal PPTAudioEditionControl m_clsEditionControl;
        /// <summary>
        /// True while the last SlideSelectionChanged event reported at least one slide. It is
        /// cleared when the selection empties or when the last presentation closes.
        /// </summary>
        public bool m_bSlideSelected;

        /// <summary>
        /// Created only when the settings give a non-empty log path, so every use must check it for
        /// null first.
        /// </summary>
        internal PPTErrorLog m_ErrorLog;
        /// <summary>
        /// Set to true early in OnStartupComplete and cleared only when every startup step
        /// succeeds. While it is true, WindowActivate never builds the menu or toolbar, so a failed
        /// startup leaves the add-in without UI.
        /// </summary>
        private bool m_bInitError;

        /// <summary>
        /// Connection point found through IConnectionPointContainer on the application. Events are
        /// delivered to this object through it.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;
        /// <summary>
        /// Cookie returned by Advise. It must be passed to Unadvise, and OnBeginShutdown treats the
        /// value 0 as never subscribed.
        /// </summary>
        private int m_Cookie;

        /// <summary>
        /// Toolbar objects, filled when the UI is built. Entries 1 to 3 of m_baToolbar are the ones
        /// the selection and close events enable and disable, and a null entry 1 means the toolbar
        /// does not exist yet.
        /// </summary>
        public CommandBar m_PPCommandBar;
        public CommandBarButton[] m_baToolbar;
        public CommandBarPopup m_cmpDownload;
        public CommandBarButton[] m_baDownloadButtons;
        public CommandBarPopup m_cmpImportProf;
        public CommandBarButton[] m_baImportProf;
        public CommandBarPopup m_cmpImportYour;
        public CommandBarButton[] m_baImportYour;

        /// <summary>
        /// Menu counterparts of the toolbar fields, with the same array sizes (8, 3, 3, 2), so each
        /// toolbar button has a matching menu command at the same index.
        /// </summary>
        private CommandBarPopup m_menu123PPT;
        public CommandBarButton[] m_menuCommands;
        public CommandBarPopup m_popupmenuDownload;
        public CommandBarButton[] m_menuDownloadButtons;
        public CommandBarPopup m_popupmenuImportProf;
        public CommandBarButton[] m_menuImportProfButtons;
        public CommandBarPopup m_popupmenuImportYour;
        public CommandBarButton[] m_menuImportYourButtons;

        /// <summary>
        /// Allocates the fixed-size button arrays and the settings and edition objects. The loops
        /// in DeleteMenu and DeleteToolBar rely on the sub-arrays having exactly 3, 3 and 2
        /// entries, so their bounds must change together with these sizes.
        /// </summary>
        public ThisAddIn()
        {
            Application = null;
            addInInstance = null;

            // Registered before anything else, because forms and handlers such as OnbtnEdit reach
            // the application through Globals.ThisAddIn.Application rather than through a passed
            // reference.
            Globals.ThisAddIn = this;

            m_PPCommandBar = null;
            m_baToolbar = new CommandBarButton[8];
            m_baDownloadButtons = new CommandBarButton[3];
            m_baImportProf = new CommandBarButton[3];
            m_baImportYour = new CommandBarButton[2];

            m_menu123PPT = null;
            m_menuCommands = new CommandBarButton[8];
            m_menuDownloadButtons = new CommandBarButton[3];
            m_menuImportProfButtons = new CommandBarButton[3];
            m_menuImportYourButtons = new CommandBarButton[2];

            m_bSlideSelected = false;
            m_clsAddInSettings = new AddInSettings();
            m_clsEditionControl = new PPTAudioEditionControl();
        }

        #region Extensibility2 Members
        /// <summary>
        /// Stores the host objects, rejects any PowerPoint major version other than 9, and for
        /// loads that do not happen at host startup runs OnStartupComplete itself. Any exception
        /// leaves both fields null, which disables the rest of the add-in.
        /// </summary>
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            try
            {
                Application = (Microsoft.Office.Interop.PowerPoint.Application)application;
                addInInstance = addInInst;

                // The major version is the text before the first dot. For example, "9.0" gives
                // IndexOf 1, Substring "9" and the value 9, which is accepted, while "16.0" gives
                // 16 and is rejected. A string without a dot makes Substring throw, and the catch
                // below resets the fields.
                int nVersion = int.Parse(Application.Version.Substring(0, Application.Version.IndexOf('.')));
                if (nVersion != 9)
                {
                    Application = null;
                    addInInstance = null;
                    return;
                }

                // For a startup load the host calls OnStartupComplete itself, so it is called here
                // only for the other connect modes, to make initialization run in every case.
                if (connectMode != Extensibility.ext_ConnectMode.ext_cm_Startup)
                {
                    this.OnStartupComplete(ref custom);
                }
            }
            catch (Exception)
            {
                Application = null;
                addInInstance = null;
            }
        }

        /// <summary>
        /// For a disconnect that is not host shutdown, OnBeginShutdown is called here so the event
        /// subscription is removed first. Then the UI is deleted and both COM references are
        /// released. Every exception is swallowed so unloading never shows an error.
        /// </summary>
        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref Array custom)
        {
            try
            {
                if (disconnectMode != Extensibility.ext_DisconnectMode.ext_dm_HostShutdown)
                {
                    this.OnBeginShutdown(ref custom);
                }

                // A rejected connection never built UI or held COM objects, so there is nothing to
                // tear down.
                if (Application == null)
                {
                    return;
                }

                // Delete the menu and toolbar
                DeleteOfficeUI();

                // Release the COM object for IDTExtensibility2 interface.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(addInInstance);
                addInInstance = null;

                // Released only after DeleteOfficeUI, because deleting the command bars still goes
                // through objects obtained from the application.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(Application);
                Application = null;

                // Forces a collection and waits for finalizers, so runtime-callable wrappers still
                // holding PowerPoint objects are released now rather than at some later
                // collection.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception)
            {
            }
        }

        public void OnAddInsUpdate(ref Array custom)
        {
            // Do nothing
        }

        /// <summary>
        /// Startup steps in order: skip when an installation ID is already set, mark initialization
        /// as failing, read settings, create the optional log, subscribe to events, enable visual
        /// styles, and only then clear the failure flag. Every early return and exception leaves
        /// m_bInitError true.
        /// </summary>
        public void OnStartupComplete(ref Array custom)
        {
            try
            {
                // Check version and activation
                if( m_clsEditionControl.m_strInstallationID != "" )
                {
                    return;
                }
                                
                // Set before any step that can fail, so every early return below leaves
                // WindowActivate unable to build the UI.
                m_bInitError = true;

                if (Application == null)
                    return;

                // Read add-in settings
                int nRes = this.m_clsAddInSettings.ReadAddInSettings();
                // The settings reader reports 1 for an installation error and 2 for a missing
                // player component, each shown with its resource message. Any other value
                // continues.
                if (nRes == 1)
                {
                    MessageBox.Show(PPAudio.Properties.Resources.strInstallationError, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (nRes == 2)
                {
                    MessageBox.Show(PPAudio.Properties.Resources.strPPlayerNotInstalled, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Error log
                if (this.m_clsAddInSettings.m_strLogPath != "")
                {
                    this.m_ErrorLog = new PPTErrorLog(this.m_clsAddInSettings.m_strLogPath);
                    this.m_ErrorLog.Create();
                }

                try
                {
                    // Subscribe to the Application events
                    System.Runtime.InteropServices.ComTypes.IConnectionPointContainer oConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.Application;
                    Guid oGuid = typeof(EApplication).GUID;
                    oConnectionPointContainer.FindConnectionPoint(ref oGuid, out this.m_oConnectionPoint);
                    this.m_oConnectionPoint.Advise(this, out this.m_Cookie);
                }
                catch (NullReferenceException e )
                {
                    if (this.m_ErrorLog != null)
                    this.m_ErrorLog.LogError("OnStartupComplete", e);
                    return;   
                }

                // Enabled before any add-in form is created so that the dialogs use themed
                // controls.
                System.Windows.Forms.Application.EnableVisualStyles();

                // Reset Init flag
                m_bInitError = false;
            }
            catch (Exception e)
            {
                if (this.m_ErrorLog != null)
                    this.m_ErrorLog.LogError("OnStartupComplete", e);
                MessageBox.Show("Add-in initialization error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes the event subscription when a cookie was obtained and releases the connection
        /// point. Errors are ignored because this runs during shutdown.
        /// </summary>
        public void OnBeginShutdown(ref Array custom)
        {
            try
            {
                if (Application == null)
                    return;

                // A cookie of 0 means Advise never succeeded, so there is no subscription to
                // remove.
                if (this.m_Cookie != 0)
                {
                    // unsubscribe from the PowerPoint events
                    m_oConnectionPoint.Unadvise(this.m_Cookie);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_oConnectionPoint);
                    GC.Collect();
                }
            }
            catch (System.Exception) {}
        }
        #endregion

        #region PowerPoint events
		// Delegated from Application.WindowActivate event
        [System.Runtime.InteropServices.DispId(2009)]
        public void WindowActivate(Microsoft.Office.Interop.PowerPoint.Presentation Pres, Microsoft.Office.Interop.PowerPoint.DocumentWindow Wn)
		{

			// Runs on every window activation, but the setup inside runs only while no
			// installation ID is known and startup succeeded. CheckVersion runs first, then
			// CheckActivation returns a code: 0 builds the UI; 1 reports an installation error; 2
			// shows the activation dialog and builds the UI only on OK; 3 asks for an
			// administrator run. Any other code does nothing. Whether later activations repeat
			// this check depends on m_strInstallationID becoming non-empty.
			try 
			{
                // Initial config
                if (m_clsEditionControl.m_strInstallationID == "" && m_bInitError == false)
                {
                    // Check version and activation config
                    m_clsEditionControl.CheckVersion();
                    int nRes = m_clsEditionControl.CheckActivation();
                    if (nRes == 0)
                    {
                        CreateOfficeUI();
                    }
                    else if (nRes == 1)
                    {
                        MessageBox.Show(PPAudio.Properties.Resources.strInstallationError, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (nRes == 2)
                    {
                        frmActivate frm_Act = new frmActivate();
                        frm_Act.strUserMessage = "Trial edition expired.Please activate!";
                        if (frm_Act.ShowDialog() == DialogResult.OK)
                            CreateOfficeUI();
                    }
                    else if (nRes == 3)
                    {
                        MessageBox.Show("First time after add-in installation need to run PowerPoint under Administrator privileges.", PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
			}
			catch(Exception e)
			{
                // Failures here are logged under the label "On123PPTVisible", so log entries from
                // window activation appear under that name.
                if (this.m_ErrorLog != null)
                    this.m_ErrorLog.LogError("On123PPTVisible", e);
                MessageBox.Show(PPAudio.Properties.Resources.strInstallationError, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
    	}

		// Delegated from Application.PresentationClose event
        [System.Runtime.InteropServices.DispId(2004)]
        public void PresentationClose(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
		{
			// Runs as a presentation closes, and treats a count of 1 as the last open presentation
			// going away. It then clears the selection flag and disables entries 1 to 3 of both
			// the toolbar and the menu.
			if(Application.Presentations.Count == 1)
			{
				m_bSlideSelected = false;
                
				// Buttons
				if(this.m_baToolbar[1] != null)
				{
                    this.m_baToolbar[1].Enabled = false;
                    this.m_baToolbar[2].Enabled = false;
                    this.m_baToolbar[3].Enabled = false;
				}

				// Menu
				if(this.m_menuCommands[1] != null)
				{
					this.m_menuCommands[1].Enabled = false;
					this.m_menuCommands[2].Enabled = false;
					this.m_menuCommands[3].Enabled = false;
				}
            }
        }

		// Delegated from Application.PresentationBeforeSave event
        [System.Runtime.InteropServices.DispId(2018)]
        public void PresentationBeforeSave(Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
		{
            // Every save first runs the shared custom-data check. Cancel is left untouched, so
            // this handler never stops a save.
            PPTAudioCustomData.CheckPresentationData();
		}

		// Delegated from Application.SlideSelectionChanged event
        [System.Runtime.InteropServices.DispId(2016)]
        public void SlideSelectionChanged(Microsoft.Office.Interop.PowerPoint.SlideRange SldRange)
		{
			// An empty selection disables entries 2 and 3 but leaves entry 1 as it was. Any
			// selection enables entries 1 to 3. So entry 1 turns off only when the last
			// presentation closes, not when slides are deselected.
			if(SldRange.Count == 0)
			{
				m_bSlideSelected = false;

				// Buttons
				if(this.m_baToolbar[2] != null)
				{
                    this.m_baToolbar[2].Enabled = false;
                    this.m_baToolbar[3].Enabled = false;
				}

				// Menu
				if(this.m_menuCommands[2] != null)
				{
					this.m_menuCommands[2].Enabled = false;
					this.m_menuCommands[3].Enabled = false;
				}
				return;
			}

			m_bSlideSelected = true;

			// Buttons
			if(this.m_baToolbar[1] != null)
			{
                this.m_baToolbar[1].Enabled = true;
                this.m_baToolbar[2].Enabled = true;
                this.m_baToolbar[3].Enabled = true;
			}

			// Menu
			if(this.m_menuCommands[1] != null)
			{
                this.m_menuCommands[1].Enabled = true;
                this.m_menuCommands[2].Enabled = true;
                this.m_menuCommands[3].Enabled = true;
			}
		}
        #endregion

        #region CommandBars controls events
        /// <summary>
        /// Shows the playlist editor modally, then closes and disposes it and forces a collection.
        /// The other dialog handlers follow the same pattern, and any exception is logged when a
        /// log exists and then shown to the user.
        /// </summary>
        public void OnbtnPlaylist(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
                PPAudio.frmPlaylistEditor fmPlaylistEditor = new frmPlaylistEditor();
                fmPlaylistEditor.ShowDialog();
                fmPlaylistEditor.Close();
                fmPlaylistEditor.Dispose();
                GC.Collect();
		   }
			catch(System.Exception e)
			{
                if (this.m_ErrorLog != null)
                    this.m_ErrorLog.LogError("OnbtnPlaylist", e);
                MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Opens the full wizard when the settings ask for advanced UI mode, and the beginner
		/// wizard otherwise, using the same modal show, close, dispose and collect pattern.
		/// </summary>
		public void OnbtnWizard(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
					if(Application.ActiveWindow.Selection.Type != PpSelectionType.ppSelectionNone)
					{
						PowerPoint.SlideRange objSlRange = Application.ActiveWindow.Selection.SlideRange;
					}

                    if (this.m_clsAddInSettings.m_bUIAdvancedMode)
					{
                        PPAudio.frmWizard fmWizard = new frmWizard();
                        fmWizard.ShowDialog();
                        fmWizard.Close();
                        fmWizard.Dispose();
                        GC.Collect();
                    }
                    else
                    {
                        PPAudio.frmWizarForBegginers fmWizard = new frmWizarForBegginers();
                        fmWizard.ShowDialog();
                        fmWizard.Close();
                        fmWizard.Dispose();
                        GC.Collect();
                    }
				}
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnVBWizard", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				
			}
		
		/// <summary>
		/// Refuses a selection of more than one slide, then opens the slide audio editor with the
		/// SlideID of the first selected slide. With no slide selected, Item(1) throws and the
		/// catch shows the error box.
		/// </summary>
		public void OnbtnEdit(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				
				try
				{
                    if (Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.Count > 1)
                    {
                        MessageBox.Show("Multiple slide selected.\r\nPlease select one slide to continue.", PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    frmEditSlideAudio fmEditSlideAudio = new frmEditSlideAudio(Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.Item(1).SlideID);
                    fmEditSlideAudio.ShowDialog();
                    fmEditSlideAudio.Close();
                    fmEditSlideAudio.Dispose();
                    GC.Collect();
				}
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnEdit", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		
		/// <summary>
		/// Like OnbtnEdit, but passes the Slide object itself rather than its ID. The shape lookup
		/// has its own empty catch, so a selection without shapes does not stop the dialog from
		/// opening.
		/// </summary>
		public void OnbtnEditSE(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    if (Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.Count > 1)
                    {
                        MessageBox.Show("Multiple slide selected.\r\nPlease select one slide to continue.", PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    PowerPoint.Slide objSlide = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange.Item(1);
                    try
                    {
                        PowerPoint.Shape objShape = Globals.ThisAddIn.Application.ActiveWindow.Selection.ShapeRange.Item(1);
                    }
                    catch (Exception) { }
                    
                    frmEditSlideSound fmEditSlideSound = new frmEditSlideSound(objSlide);
                    fmEditSlideSound.ShowDialog();
                    fmEditSlideSound.Close();
                    fmEditSlideSound.Dispose();
                    GC.Collect();
				}
				catch(System.Exception e)
				{
					if(this.m_ErrorLog != null)
						this.m_ErrorLog.LogError("OnbtnEditSE", e);
					MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		/// <summary>
		/// The download and help handlers pass a resource URL to Process.Start, which hands it to
		/// the shell's default handler. The three download handlers all log under the same
		/// "OnbtnDownload" label.
		/// </summary>
		public void OnbtnDownloadPM(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToDwnPM);
                }
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnDownload", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		public void OnbtnDownloadSFX(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToDwnSFX);
                }
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnDownload", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		
		public void OnbtnDownloadPPL(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToDwnPPL);
                }
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnDownload", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		/// <summary>
		/// Edition gate for importing professional music. Lite with a music counter of 0 or less,
		/// and Trial, get an upgrade prompt whose Yes opens a URL. Every other edition string, and
		/// Lite with import count left, opens FormImport in "Music" mode. For example, Lite with a
		/// counter of 2 imports, while Lite with 0 is prompted.
		/// </summary>
		public void OnbtnImportPM(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    // Check Edition
                    if (m_clsEditionControl.m_strEdition == "Lite")
                    {
                        if (m_clsEditionControl.m_nLiteMusicCounter <= 0)
                        {
                            DialogResult drQuestion = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music tracks for use in your presentations. 3 music tracks have previously been imported. To import more music tracks you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?",
                                Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (drQuestion == DialogResult.Yes)
                                System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPM);
                            return;
                        }
                    }
                    else if (m_clsEditionControl.m_strEdition == "Trial")
                    {
                        string sQuestion = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import music tracks for use in your presentations. To import music tracks you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                        DialogResult drQuestion = MessageBox.Show(sQuestion, Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drQuestion == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPM);
                        return;
                    }

                    FormImport fmImport = new FormImport("Music");
                    fmImport.ShowDialog();
                    fmImport.Close();
                    fmImport.Dispose();
                }
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnDownload", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		/// <summary>
		/// Same gate as OnbtnImportPM, but using the sound-effects counter, its own upgrade URL and
		/// FormImport in "SoundFX" mode.
		/// </summary>
		public void OnbtnImportSFX(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    // Check Edition
                    if (m_clsEditionControl.m_strEdition == "Lite")
                    {
                        if (m_clsEditionControl.m_nLiteSoundFXCounter <= 0)
                        {
                            DialogResult drQuestion = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 sound effects for use in your presentations. 3 sound effects have previously been imported. To import more sound effects you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?",
                                Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (drQuestion == DialogResult.Yes)
                                System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPSFX);
                            return;
                        }
                    }
                    else if (m_clsEditionControl.m_strEdition == "Trial")
                    {
                        string sQuestion = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import sound effects for use in your presentations. To import sound effects you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                        DialogResult drQuestion = MessageBox.Show(sQuestion, Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drQuestion == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPSFX);
                        return;
                    }

                    FormImport fmImport = new FormImport("SoundFX");
                    fmImport.ShowDialog();
                    fmImport.Close();
                    fmImport.Dispose();
				}
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnDownload", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		/// <summary>
		/// Same gate again for playlists, using the playlist counter, its own upgrade URL and
		/// FormImport in "Playlists" mode.
		/// </summary>
		public void OnbtnImportPPL(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    // Check Edition
                    if (m_clsEditionControl.m_strEdition == "Lite")
                    {
                        if (m_clsEditionControl.m_nLitePlaylistCounter <= 0)
                        {
                            DialogResult drQuestion = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music playlists for use in your presentations. 3 music playlists have previously been imported. To import more music playlists you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?",
                                Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (drQuestion == DialogResult.Yes)
                                System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPPL);
                            return;
                        }
                    }
                    else if (m_clsEditionControl.m_strEdition == "Trial")
                    {
                        string sQuestion = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import music playlists for use in your presentations. To import music playlists you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                        DialogResult drQuestion = MessageBox.Show(sQuestion, Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drQuestion == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportPPL);
                        return;
                    }

                    FormImport fmImport = new FormImport("Playlists");
                    fmImport.ShowDialog();
                    fmImport.Close();
                    fmImport.Dispose();
				}
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnDownload", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		/// <summary>
		/// Importing the user's own music is stricter than the professional imports. Only Deluxe,
		/// and Lite with music count left, reach the converter, which is opened with true for
		/// music. The converter itself is not gated by any counter here.
		/// </summary>
		public void OnbtnImportYM(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    // Check Edition
                    if (m_clsEditionControl.m_strEdition == "Lite")
                    {
                        if (m_clsEditionControl.m_nLiteMusicCounter <= 0)
                        {
                            DialogResult drQuestion = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music tracks for use in your presentations. 3 music tracks have previously been imported. To import more music tracks you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?",
                                Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (drQuestion == DialogResult.Yes)
                                System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportYM);
                            return;
                        }
                    }
                    else if (m_clsEditionControl.m_strEdition != "Deluxe")
                    {
                        string sQuestion = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import music tracks for use in your presentations. To import your own music tracks you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                        if (m_clsEditionControl.m_strEdition == "Standard")
                            sQuestion = "The Standard Edition of the LORNENOR Music & SoundFX Studio allows you to import professional LORNENOR music tracks only. To import your own music tracks you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                        DialogResult drQuestion = MessageBox.Show(sQuestion, Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drQuestion == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportYM);
                        return;
                    }

                    frmAudioConverter fmAudioConverter = new frmAudioConverter(true);
                    fmAudioConverter.ShowDialog();
                    fmAudioConverter.Close();
                    fmAudioConverter.Dispose();
                }
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnImportYM", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		/// <summary>
		/// Counterpart of OnbtnImportYM for the user's own sound effects. It is gated by the
		/// sound-effects counter and opens the converter with false.
		/// </summary>
		public void OnbtnImportYSFX(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    // Check Edition
                    if (m_clsEditionControl.m_strEdition == "Lite")
                    {
                        if (m_clsEditionControl.m_nLiteSoundFXCounter <= 0)
                        {
                            DialogResult drQuestion = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 sound effects for use in your presentations. 3 sound effects have previously been imported. To import more sound effects you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?",
                                Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (drQuestion == DialogResult.Yes)
                                System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportYSFX);
                            return;
                        }
                    }
                    else if (m_clsEditionControl.m_strEdition != "Deluxe")
                    {
                        string sQuestion = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to import sound effects for use in your presentations. To import your own sound effects you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                        if (m_clsEditionControl.m_strEdition == "Standard")
                            sQuestion = "The Standard Edition of the LORNENOR Music & SoundFX Studio allows you to import professional LORNENOR sound effects only. To import your own sound effects you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                        DialogResult drQuestion = MessageBox.Show(sQuestion, Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drQuestion == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToImportYSFX);
                        return;
                    }

                    frmAudioConverter fmAudioConverter = new frmAudioConverter(false);
                    fmAudioConverter.ShowDialog();
                    fmAudioConverter.Close();
                    fmAudioConverter.Dispose();
				}
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnImportYSFX", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		public void OnbtnManage(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    PPAudio.frmManageAudio fmManageAudio = new frmManageAudio();
                    fmManageAudio.ShowDialog();
                    fmManageAudio.Close();
                    fmManageAudio.Dispose();
                    GC.Collect();
				}
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnManage", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		
		/// <summary>
		/// Narration passes two checks in a row. Lite with the sound-effects counter exhausted gets
		/// the first prompt, then any edition other than Deluxe gets the second. For example, Lite
		/// with a counter of 2 passes the first check and is then stopped by the second, which uses
		/// the trial wording, so only Deluxe reaches the narration form.
		/// </summary>
		public void OnbtnNarrate(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    // Check Edition
                    if (m_clsEditionControl.m_strEdition == "Lite" &&
                       m_clsEditionControl.m_nLiteSoundFXCounter <= 0)
                    {
                        DialogResult drQuestion = MessageBox.Show("The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music tracks and 3 sound effects for use in your presentations. 3 music tracks and 3 sound effects have previously been imported. To import more music tracks or sound effects you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?",
                           Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drQuestion == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLForNarrate);
                        return;
                    }

                    if (m_clsEditionControl.m_strEdition != "Deluxe")
                    {
                        string sQuestion = "The Free Trial Edition of the LORNENOR Music & SoundFX Studio does not allow you to record and narrate your presentations. To record and narrate your presentations you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                        if (m_clsEditionControl.m_strEdition == "Standard")
                            sQuestion = "The Standard Edition of the LORNENOR Music & SoundFX Studio allows you to import official LORNENOR music tracks and sound effects only. To record and narrate your presentations you must first upgrade your license.\r\n\r\nDo you wish to upgrade?";
                        DialogResult drQuestion = MessageBox.Show(sQuestion, Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drQuestion == DialogResult.Yes)
                            System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLForNarrate);
                        return;
                    }

                    PPAudio.frmNarration fmNarration = new frmNarration();
                    fmNarration.ShowDialog();
                    fmNarration.Close();
                    fmNarration.Dispose();
                    GC.Collect();
				}
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnNarrate", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

        /// <summary>
        /// Opens the settings dialog modally. Changes it makes, such as the advanced UI mode, are
        /// read by other handlers through m_clsAddInSettings.
        /// </summary>
        public void OnbtnSettings(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    PPAudio.frmSettings fmSettings = new frmSettings();
                    fmSettings.ShowDialog();
                    fmSettings.Close();
                    fmSettings.Dispose();
                    GC.Collect();
				}
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnSettings", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		/// <summary>
		/// Opens the help URL from resources the same way as the download handlers.
		/// </summary>
		public void OnbtnHelp(CommandBarButton Ctrl, ref bool CancelDefault)
			{
				try
				{
                    System.Diagnostics.Process.Start(PPAudio.Properties.Resources.strURLToHelp);
                }
				catch(System.Exception e)
				{
                    if (this.m_ErrorLog != null)
                        this.m_ErrorLog.LogError("OnbtnHelp", e);
                    MessageBox.Show("Add-in error!\r\n" + e.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		#endregion

        #region Development & debug functions		
		/// <summary>
		/// Development aid that rebuilds a command bar named "Test" holding 1000 icon-only buttons
		/// with FaceId 0 to 999 and the ID as tooltip, for browsing the built-in button faces. Both
		/// the bar and its buttons are added as temporary.
		/// </summary>
		private void ShowFaces()
		{
			// Delete existing command bar
			CommandBar objCommandBar = null;
			CommandBarButton[] nmbtn = new CommandBarButton[1000];

            
				try
				{
                    // The CommandBars indexer throws ArgumentException when no bar has that name.
                    // The exception is swallowed so that objCommandBar stays null and no delete is
                    // attempted.
                    objCommandBar = Application.CommandBars["Test"];
                }
				catch(ArgumentException) {}
                if (objCommandBar != null)
                {
                    objCommandBar.Delete();
                }

			// Create a new command bar
            objCommandBar = Application.CommandBars.Add("Test", MsoBarPosition.msoBarTop, false, true);
			objCommandBar.Visible = true;

			for(int i = 0; i < 1000; i++)
			{
            	
				nmbtn[i] = (CommandBarButton)objCommandBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
				nmbtn[i].Style = MsoButtonStyle.msoButtonIcon;
				nmbtn[i].FaceId = i;
				nmbtn[i].TooltipText = i.ToString();
				
			}

			objCommandBar.Visible = true;

		}
        #endregion

        #region Helper functions
		/// <summary>
		/// Builds the menu first and then the toolbar. It is called from WindowActivate after a
		/// successful activation check.
		/// </summary>
		private void CreateOfficeUI()
		{
			CreateMenu();
			CreateToolBar();
		}
        
		/// <summary>
		/// Deletes the menu and the toolbar. It is called from OnDisconnection while the
		/// application object is still held.
		/// </summary>
		private void DeleteOfficeUI()
		{
			DeleteMenu();
			DeleteToolBar();
		}
		
		/// <summary>
		/// Drops every managed reference to menu buttons and popups before deleting the top popup
		/// with Delete(true), so that the collection afterwards can release their wrappers. The
		/// inner loop covers indices 0 to 2 and clears the import-your-own array only for indices 0
		/// and 1, matching its length of 2.
		/// </summary>
		private void DeleteMenu()
		{
			for(int i = 0; i < m_menuCommands.Length; i++)
			{
				m_menuCommands[i] = null;
			}

			for(int i = 0; i < 3; i++)
			{
				m_menuDownloadButtons[i] = null;
				m_menuImportProfButtons[i] = null;
				if(i < 2)
					m_menuImportYourButtons[i] = null;
			}
			
			m_popupmenuDownload = null;
			m_popupmenuImportProf = null;
			m_popupmenuImportYour = null;

			if(m_menu123PPT != null)
				m_menu123PPT.Delete(true);
			m_menu123PPT = null;

            GC.Collect();
		}

		/// <summary>
		/// Toolbar counterpart of DeleteMenu: it clears the button and popup references, deletes
		/// the command bar if one was created, and forces a collection.
		/// </summary>
		private void DeleteToolBar()
		{
			for(int  i = 0;  i < m_baToolbar.Length; i++)
			{
				m_baToolbar[i] = null;
			}

			for(int i = 0; i < 3; i++)
			{
				m_baDownloadButtons[i] = null;
				m_baImportProf[i] = null;
				if(i < 2)
					m_baImportYour[i] = null;
			}
            
			m_cmpDownload = null;
			m_cmpImportProf = null;
			m_cmpImportYour = null;
            
            if (m_PPCommandBar != null)
                m_PPCommandBar.Delete();
			m_PPCommandBar = null;

            GC.Collect();
		}

        /// <summary>
        /// Returns the registry value unchanged when it is readable as an int. With the usual
        /// values this gives 0 when UAC is off and 1 when it is on, and 2 is kept for a failed read
        /// or cast so callers can tell the cases apart.
        /// </summary>
        private int CheckUAC()
        {
            try
            {
                // Reads the UAC flag (EnableLUA), with 0 as the default when the value is
                // missing. The return value is 2 when the read or the int cast fails, for example
                // when the key itself is absent and GetValue returns null.
                return (int)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System", "EnableLUA", 0);
            }
            catch (System.Exception)
            {
                return 2;
            }
        }
		#endregion
	}
}
