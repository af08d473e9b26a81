/*
 * Puts the add-in's commands into PowerPoint's command bars. OnStartupComplete reads the add-in
 * settings and subscribes to WindowActivate only when they are usable; the WindowActivate handler
 * later builds the UI. OnBeginShutdown removes that subscription again. CreateMenu and
 * CreateToolBar each fill their own four-slot button array through CreateCommands, which makes
 * every button with CreateButton. The toolbar also gets two dropdowns whose Change handlers take
 * the loop and pack-with-player choices. m_bInitError is the state shared with the rest of the
 * add-in: it ends up false only when startup ran to the end.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace PPPlayback
{
    public partial class ThisAddIn
    {
        #region COM events
        public void OnStartupComplete(ref Array custom)
        {
            try
            {
                // Set first and cleared only at the end, so any early return keeps
                // WindowActivate from building the UI.
                m_bInitError = true;

                // Without Application, no settings are read and no WindowActivate handler is
                // attached.
                if (Application == null)
                    return;

                // Read add-in settings
                int nRes = m_clsAddInSettings.ReadAddInSettings();
                // Result 1 shows the installation error and result 2 the player-not-installed
                // error, and both stop startup. Any other value, including 0, goes on to attaching
                // WindowActivate.
                if (nRes == 1)
                {
                    MessageBox.Show(Properties.Resources.strInstallationError, Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (nRes == 2)
                {
                    MessageBox.Show(Properties.Resources.strPPlayerNotInstalled, Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The UI is built on the first window activation, after the activation check.
                Application.WindowActivate += new EApplication_WindowActivateEventHandler(Application_WindowActivate);

                // Reset Init flag
                m_bInitError = false;
            }
            catch (Exception e)
            {
                // Failures from reading settings or subscribing end here, after the flag reset was
                // skipped, so m_bInitError stays true.
                MessageBox.Show("Add-in initialization error!\r\n" + e.Message, Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void OnBeginShutdown(ref Array custom)
        {
            // Any failure while unsubscribing is swallowed, so shutdown goes on.
            try
            {
                // OnDisconnection calls this before its own null check.
                if (Application == null)
                    return;
                // Removing a new delegate instance works because delegates compare equal by target
                // and method, so this matches the one added in OnStartupComplete.
                Application.WindowActivate -= new EApplication_WindowActivateEventHandler(Application_WindowActivate);
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region UI
        void CreateMenu()
        {
            // Popup on the menu bar with the same four commands as the toolbar.
            m_menu123PPT = (CommandBarPopup)Application.CommandBars.ActiveMenuBar.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
            // Ampersands are doubled so that a name such as "A&B" is shown literally instead of
            // making B an access key.
            m_menu123PPT.Caption = Properties.Resources.strAppName.Replace("&", "&&");
            m_menu123PPT.Visible = true;

            // The popup's buttons go into m_menuCommands, apart from the toolbar's m_baToolbar, so
            // menu and toolbar each keep references to their own four buttons.
            CreateCommands(m_menu123PPT.Controls, m_menuCommands);
        }

        void CreateToolBar()
        {
            // The arguments are: top of the window, not a menu bar, temporary. So the bar is not
            // kept in PowerPoint's settings and is created again each session.
            m_PPCommandBar = Application.CommandBars.Add(Properties.Resources.strAppName, MsoBarPosition.msoBarTop, false, true);

            CreateCommands(m_PPCommandBar.Controls, m_baToolbar);

            // Item 2 means "on"; both start at item 1 to match the Globals defaults (false).
            m_cmbtoolbarLoop = (CommandBarComboBox)m_PPCommandBar.Controls.Add(MsoControlType.msoControlDropdown, Type.Missing, Type.Missing, Type.Missing, true);
            m_cmbtoolbarLoop.Caption = "Loop";
            m_cmbtoolbarLoop.TooltipText = "Loop presentation";
            // BeginGroup draws a separator between the four command buttons and the two dropdowns.
            m_cmbtoolbarLoop.BeginGroup = true;
            m_cmbtoolbarLoop.AddItem("Play once", 1);
            m_cmbtoolbarLoop.AddItem("Loop presentation", 2);
            m_cmbtoolbarLoop.ListIndex = 1;
            // The handler is attached after ListIndex is set, so that initial selection does not
            // call LoopPresentation_Changed; only later changes do.
            m_cmbtoolbarLoop.Change += new _CommandBarComboBoxEvents_ChangeEventHandler(LoopPresentation_Changed);

            m_cmbtoolbarPackWithPlayer = (CommandBarComboBox)m_PPCommandBar.Controls.Add(MsoControlType.msoControlDropdown, Type.Missing, Type.Missing, Type.Missing, true);
            m_cmbtoolbarPackWithPlayer.Caption = "Pack with player";
            m_cmbtoolbarPackWithPlayer.TooltipText = "Pack with player";
            m_cmbtoolbarPackWithPlayer.AddItem("Without player", 1);
            m_cmbtoolbarPackWithPlayer.AddItem("With player", 2);
            m_cmbtoolbarPackWithPlayer.ListIndex = 1;
            // As with Loop, attaching after ListIndex keeps the default selection from calling
            // PackWithPlayer_Changed.
            m_cmbtoolbarPackWithPlayer.Change += new _CommandBarComboBoxEvents_ChangeEventHandler(PackWithPlayer_Changed);

            m_PPCommandBar.Visible = true;
        }

        // Play, Play from current slide, Pack and Burn, in the order EnableOfficeUI and the handlers expect.
        void CreateCommands(CommandBarControls Controls, CommandBarButton[] Buttons)
        {
            // Buttons must have at least four slots. A shorter array throws
            // IndexOutOfRangeException after the earlier buttons have already been added to
            // Controls.
            Buttons[0] = CreateButton(Controls, "Play", OnbtnPlay, Properties.Resources.PlayBtn, Properties.Resources.PlayBtnMask);
            Buttons[1] = CreateButton(Controls, "Play from current slide", OnbtnPlayFromCurrent, Properties.Resources.PlayFromBtn, Properties.Resources.PlayFromBtnMask);
            Buttons[2] = CreateButton(Controls, "Pack", OnbtnPack, Properties.Resources.PackBtn, Properties.Resources.PackBtnMask);
            Buttons[3] = CreateButton(Controls, "Burn", OnbtnBurn, Properties.Resources.Burn, Properties.Resources.BurnMask);
        }

        CommandBarButton CreateButton(CommandBarControls Controls, string strCaption, _CommandBarButtonEvents_ClickEventHandler Handler, System.Drawing.Bitmap bmPicture, System.Drawing.Bitmap bmMask)
        {
            // The final true makes each control temporary, like the toolbar itself.
            CommandBarButton btn = (CommandBarButton)Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            btn.Caption = strCaption;
            btn.TooltipText = strCaption;
            btn.Style = MsoButtonStyle.msoButtonIconAndCaption;
            try
            {
                // Picture and mask are converted one after the other. If the mask conversion
                // throws, the picture already set stays on the button.
                btn.Picture = PictureConverter.ImageToPictureDisp(bmPicture);
                btn.Mask = PictureConverter.ImageToPictureDisp(bmMask);
            }
            catch (NotImplementedException)
            {
                // Mono can't convert pictures; the button keeps its caption.
            }
            // The click handler is attached even when the pictures could not be set, so the button
            // still works with its caption alone.
            btn.Click += Handler;
            return btn;
        }
        #endregion
    }
}
