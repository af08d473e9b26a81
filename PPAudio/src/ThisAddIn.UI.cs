/*
 * Builds the add-in's commands twice: once as a popup on the host's active menu bar and once as a
 * separate toolbar docked at the top. Both use the same captions, pictures and click handlers.
 * Each builder goes through AddUIButton and AddUIPopup and stores every control in a field, so
 * other members can enable, disable or remove it later. The slide-specific items are set from
 * m_bSlideSelected when they are created. Every control is added as temporary, so the host does
 * not keep it between sessions.
 */
using System;
using System.Drawing;
using Microsoft.Office.Core;

namespace PPAudio
{
    /// <summary>
    /// The add-in's toolbar and menu (both builds). CreateOfficeUI calls CreateMenu and
    /// CreateToolBar once the edition check has passed; DeleteMenu and DeleteToolBar remove them.
    /// The arrays share one layout: 0 Playlist, 1 Wizard, 2 Edit slide audio, 3 Edit slide sound
    /// effects, 4 Manage, 5 Narrate, 6 Settings, 7 Help. Items 1-3 follow the presentation and
    /// slide selection (PresentationClose, SlideSelectionChanged).
    /// </summary>
    public partial class ThisAddIn
    {
        private void CreateMenu()
        {
            CommandBar objMenuBar = Application.CommandBars.ActiveMenuBar;

            // Type.Missing leaves the id, parameter and position unset, so the popup is appended
            // at the end of the bar. The final true makes it temporary.
            m_menu123PPT = (CommandBarPopup)objMenuBar.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
            m_menu123PPT.Caption = "LORNENOR &Audio";

            CommandBarControls objControls = m_menu123PPT.Controls;
            // Indexes 0-3 and 4-7 follow the shared layout. The same handlers are wired again for
            // the toolbar, so both surfaces run the same command.
            m_menuCommands[0] = AddUIButton(objControls, "&Playlist editor...", Properties.Resources.PlaylistBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnPlaylist), false);
            m_menuCommands[1] = AddUIButton(objControls, "Music &wizard...", Properties.Resources.WizardBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnWizard), false);
            m_menuCommands[2] = AddUIButton(objControls, "Edit slide &audio...", Properties.Resources.EditSlideAudioBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnEdit), false);
            m_menuCommands[3] = AddUIButton(objControls, "Edit slide &sound effects...", Properties.Resources.EditSlideSoundBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnEditSE), false);

            // The buttons inside the three popups have no pictures. Only Download starts a new
            // group, which puts a separator above it.
            m_popupmenuDownload = AddUIPopup(objControls, "&Download", true);
            m_menuDownloadButtons[0] = AddUIButton(m_popupmenuDownload.Controls, "Professional &music", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnDownloadPM), false);
            m_menuDownloadButtons[1] = AddUIButton(m_popupmenuDownload.Controls, "&Sound effects", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnDownloadSFX), false);
            m_menuDownloadButtons[2] = AddUIButton(m_popupmenuDownload.Controls, "Music &playlists", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnDownloadPPL), false);

            m_popupmenuImportProf = AddUIPopup(objControls, "Import &professional", false);
            m_menuImportProfButtons[0] = AddUIButton(m_popupmenuImportProf.Controls, "&Music...", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportPM), false);
            m_menuImportProfButtons[1] = AddUIButton(m_popupmenuImportProf.Controls, "&Sound effects...", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportSFX), false);
            m_menuImportProfButtons[2] = AddUIButton(m_popupmenuImportProf.Controls, "Music &playlists...", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportPPL), false);

            m_popupmenuImportYour = AddUIPopup(objControls, "Import your &own", false);
            m_menuImportYourButtons[0] = AddUIButton(m_popupmenuImportYour.Controls, "&Music...", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportYM), false);
            m_menuImportYourButtons[1] = AddUIButton(m_popupmenuImportYour.Controls, "&Sound effects...", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportYSFX), false);

            // Manage and Settings each start a group. This splits the menu into the slide
            // commands, the media popups, Manage/Narrate, and Settings/Help.
            m_menuCommands[4] = AddUIButton(objControls, "&Manage audio...", Properties.Resources.ManageBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnManage), true);
            m_menuCommands[5] = AddUIButton(objControls, "&Narrate...", Properties.Resources.NarrateBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnNarrate), false);
            m_menuCommands[6] = AddUIButton(objControls, "S&ettings...", Properties.Resources.SettingsBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnSettings), true);
            m_menuCommands[7] = AddUIButton(objControls, "&Help", Properties.Resources.HelpBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnHelp), false);

            // The UI is built on a window activation, so a presentation is open; the slide commands
            // wait for a slide selection.
            m_menuCommands[2].Enabled = m_bSlideSelected;
            m_menuCommands[3].Enabled = m_bSlideSelected;

            m_menu123PPT.Visible = true;
        }

        private void CreateToolBar()
        {
            // The arguments are name, position, menu-bar flag and temporary flag: this creates an
            // ordinary, temporary bar named after the application and docked at the top.
            m_PPCommandBar = Application.CommandBars.Add(Properties.Resources.strAppName, MsoBarPosition.msoBarTop, false, true);

            CommandBarControls objControls = m_PPCommandBar.Controls;
            // Toolbar captions have no access keys or ellipses, so each tooltip is the same as its
            // caption.
            m_baToolbar[0] = AddUIButton(objControls, "Playlist", Properties.Resources.PlaylistBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnPlaylist), false);
            m_baToolbar[1] = AddUIButton(objControls, "Wizard", Properties.Resources.WizardBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnWizard), false);
            m_baToolbar[2] = AddUIButton(objControls, "Edit slide audio", Properties.Resources.EditSlideAudioBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnEdit), false);
            m_baToolbar[3] = AddUIButton(objControls, "Edit slide sound effects", Properties.Resources.EditSlideSoundBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnEditSE), false);

            m_cmpDownload = AddUIPopup(objControls, "Download", true);
            m_baDownloadButtons[0] = AddUIButton(m_cmpDownload.Controls, "Professional music", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnDownloadPM), false);
            m_baDownloadButtons[1] = AddUIButton(m_cmpDownload.Controls, "Sound effects", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnDownloadSFX), false);
            m_baDownloadButtons[2] = AddUIButton(m_cmpDownload.Controls, "Music playlists", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnDownloadPPL), false);

            m_cmpImportProf = AddUIPopup(objControls, "Import professional", false);
            m_baImportProf[0] = AddUIButton(m_cmpImportProf.Controls, "Music", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportPM), false);
            m_baImportProf[1] = AddUIButton(m_cmpImportProf.Controls, "Sound effects", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportSFX), false);
            m_baImportProf[2] = AddUIButton(m_cmpImportProf.Controls, "Music playlists", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportPPL), false);

            m_cmpImportYour = AddUIPopup(objControls, "Import your own", false);
            m_baImportYour[0] = AddUIButton(m_cmpImportYour.Controls, "Music", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportYM), false);
            m_baImportYour[1] = AddUIButton(m_cmpImportYour.Controls, "Sound effects", null, new _CommandBarButtonEvents_ClickEventHandler(OnbtnImportYSFX), false);

            m_baToolbar[4] = AddUIButton(objControls, "Manage", Properties.Resources.ManageBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnManage), true);
            m_baToolbar[5] = AddUIButton(objControls, "Narrate", Properties.Resources.NarrateBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnNarrate), false);
            m_baToolbar[6] = AddUIButton(objControls, "Settings", Properties.Resources.SettingsBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnSettings), true);
            m_baToolbar[7] = AddUIButton(objControls, "Help", Properties.Resources.HelpBtn, new _CommandBarButtonEvents_ClickEventHandler(OnbtnHelp), false);

            // As in the menu, the slide commands stay disabled until a slide is selected.
            m_baToolbar[2].Enabled = m_bSlideSelected;
            m_baToolbar[3].Enabled = m_bSlideSelected;

            // The bar is shown only after all of its controls exist.
            m_PPCommandBar.Visible = true;
        }

        /// <summary>
        /// Adds one button with its caption and, where it has one, its picture, and wires its
        /// Click handler. Mono cannot convert a picture (NotImplementedException); the button
        /// then keeps its caption only.
        /// </summary>
        private CommandBarButton AddUIButton(CommandBarControls objControls, string strCaption, Bitmap bmpPicture, _CommandBarButtonEvents_ClickEventHandler handler, bool bBeginGroup)
        {
            // The final true makes each button temporary, like its parent.
            CommandBarButton objButton = (CommandBarButton)objControls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            objButton.Caption = strCaption;
            // Example: "&Playlist editor..." gives the tooltip "Playlist editor".
            objButton.TooltipText = strCaption.Replace("&", "").Replace("...", "");
            objButton.BeginGroup = bBeginGroup;
            // The caption-only style is set first and switched to icon-and-caption only after the
            // picture has been set. A failed conversion therefore leaves a plain text button.
            objButton.Style = MsoButtonStyle.msoButtonCaption;
            if (bmpPicture != null)
            {
                try
                {
                    objButton.Picture = PictureConverter.ImageToPictureDisp(bmpPicture);
                    objButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
                }
                catch (NotImplementedException)
                {
                }
            }
            // Every caller keeps the returned button in a field, which keeps this wrapper, and the
            // Click subscription with it, reachable.
            objButton.Click += handler;
            objButton.Visible = true;
            // Buttons start enabled; the callers then turn off the slide commands when no slide is
            // selected.
            objButton.Enabled = true;
            return objButton;
        }

        private CommandBarPopup AddUIPopup(CommandBarControls objControls, string strCaption, bool bBeginGroup)
        {
            // A popup has no handler of its own. Its Controls collection receives the sub-buttons
            // that the caller adds next.
            CommandBarPopup objPopup = (CommandBarPopup)objControls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
            objPopup.Caption = strCaption;
            objPopup.BeginGroup = bBeginGroup;
            objPopup.Visible = true;
            return objPopup;
        }
    }
}
