/*
 * Lets the user pick audio files, check each one, preview it, and convert the list into a music or
 * sound-effect folder. The radio buttons choose the mode and destination. The text box shows an
 * alias path, and the two location fields hold the real path. Add, remove and selection handlers
 * keep the list, the buttons and the preview stream in step. Convert hands a ThConvertData to a
 * worker thread. A UI timer then polls that thread and, once it has stopped, reads the results
 * back from the same object.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;

namespace PPAudio
{
    internal partial class frmAudioConverter : Form
    {
        /// <summary>
        /// Real destination path for music mode; starts at the media location plus \Music and is
        /// rewritten from the text box whenever its text changes.
        /// </summary>
        private string m_strAudioLocation = null;
        /// <summary>
        /// Real destination path for sound-effect mode, kept in step with the text box the same way
        /// as the music path.
        /// </summary>
        private string m_strSoundLocation = null;
        /// <summary>
        /// Non-null only while a conversion is running, so FormClosing and the tick handler also
        /// use it as the busy flag.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        private Thread m_Thread;
        /// <summary>
        /// Shared between the worker thread, which fills in the results, and m_timer_Tick, which
        /// reads nActConverted, bErrors and strErrorsDescription after the thread stops.
        /// </summary>
        public ThConvertData ThreadUserData;
        /// <summary>
        /// Preview player for the selected list item, prepared in lstAudio_SelectedIndexChanged and
        /// started or stopped by btnPlay.
        /// </summary>
        private GraphBuilderLib.AudioStreamCOMClass aStream = null;

        /// <summary>
        /// true converts to music tracks under MediaLocation\Music, false to sound effects under
        /// MediaLocation\SoundFX. Checking the radio button shows the destination.
        /// </summary>
        public frmAudioConverter(bool bAudio)
        {
            InitializeComponent();

            // Both paths must be set before the radio button is checked below, because its
            // CheckedChanged handler calls Replace on them and would fail on null.
            m_strAudioLocation = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music";
            m_strSoundLocation = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX";
            aStream = new GraphBuilderLib.AudioStreamCOMClass();
            // Playback can end on its own; this event unchecks btnPlay so the button returns to
            // its Play state.
            aStream.FireStop += new GraphBuilderLib._IAudioStreamCOMEvents_FireStopEventHandler(aStream_FireStop);

            // Checking a radio button runs its CheckedChanged handler, which fills the text box
            // (and through TextChanged the real path) and sets the title.
            if (bAudio)
                rbAudio.Checked = true;
            else
                rbSound.Checked = true;
        }

        /// <summary>
        /// Stays open while a conversion runs (Close is disabled then too); otherwise stops the preview.
        /// </summary>
        private void frmAudioConverter_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_timer != null)
            {
                // Cancelling the close keeps the form, and the timer's tick handler, alive until
                // the worker thread has finished.
                e.Cancel = true;
                return;
            }

            // Unchecking runs btnPlay_CheckedChanged, which stops the preview if it is still
            // playing.
            btnPlay.Checked = false;
        }

        public void aStream_FireStop()
        {
            try
            {
                // The stop event may arrive on a thread other than the UI thread, so the uncheck
                // is marshalled through Invoke in that case; any exception from this is swallowed.
                if (InvokeRequired)
                    Invoke(new MethodInvoker(PlayStopped));
                else
                    btnPlay.Checked = false;
            }
            catch (Exception ex)
            { 
            }
        }

        public void PlayStopped()
        {
            btnPlay.Checked = false;
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            // Called once a second on the UI thread; nothing happens until the worker thread
            // reaches Stopped.
            if (m_Thread.ThreadState == ThreadState.Stopped)
            {
                m_timer.Stop();
                m_timer.Enabled = false;
                m_timer.Tick -= m_timer_Tick;
                m_timer.Dispose();
                // Clearing the field before the message box ends the busy state, so the form can
                // be closed from then on.
                m_timer = null;

                lstAudio.Items.Clear();
                pnProgress.Visible = false;
                btnCancel.Enabled = true;

                // In the Lite edition, the remaining allowance is lowered by the number of files
                // the thread actually converted, not by the number queued.
                if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
                {
                    if (rbAudio.Checked)
                        Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter -= ThreadUserData.nActConverted;
                    else
                        Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter -= ThreadUserData.nActConverted;
                    Globals.ThisAddIn.m_clsEditionControl.UpdateLiteCounters();
                }

                if (ThreadUserData.bErrors)
                    MessageBox.Show(ThreadUserData.strErrorsDescription, Properties.Resources.strAppName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show(this, "Conversion complete.", Properties.Resources.strAppName,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The form is hidden rather than closed.
                this.Hide();
            }
        }

        private void btnAddFile_Click(object sender, EventArgs e)
        {
            // Lite pre-check before the file dialog: the remaining allowance minus the files
            // already queued must stay above zero. For example, a counter of 3 with 1 queued
            // leaves 2 and is allowed; a counter of 1 with 1 queued leaves 0 and is refused.
            if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
            {
                if (rbAudio.Checked)
                {
                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter - lstAudio.Items.Count <= 0)
                    {
                        string strQuestion = "The LORNENOR Music & SoundFX Studio allows you to import up to 3 music tracks for use in your presentation. ";
                        if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 2)
                            strQuestion += "1 music track has previously been imported. You may only import 2 more music tracks with the Lite Edition.";
                        else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 1)
                            strQuestion += "2 music tracks have previously been imported. You may only import 1 more music track with the Lite Edition.";

                        strQuestion += "\r\n\r\nDo you wish to upgrade?";

                        DialogResult dRes = MessageBox.Show(strQuestion, Properties.Resources.strAppName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        // Yes opens the upgrade resource through the shell; either answer ends the
                        // add.
                        if (dRes == DialogResult.Yes)
                            System.Diagnostics.Process.Start(Properties.Resources.strURLToImportYM);
                        return;
                    }
                }
                else
                {
                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter - lstAudio.Items.Count <= 0)
                    {
                        string strQuestion = "The LORNENOR Music & SoundFX Studio allows you to import up to 3 sound effects for use in your presentation. ";
                        if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 2)
                            strQuestion += "1 sound effect has previously been imported. You may only import 2 more sound effects with the Lite Edition.";
                        else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 1)
                            strQuestion += "2 sound effects have previously been imported. You may only import 1 more sound effect with the Lite Edition.";

                        strQuestion += "\r\n\r\nDo you wish to upgrade?";

                        DialogResult dRes = MessageBox.Show(strQuestion, Properties.Resources.strAppName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if (dRes == DialogResult.Yes)
                            System.Diagnostics.Process.Start(Properties.Resources.strURLToImportYSFX);
                        return;
                    }
                }
            }

            OFDialog.Filter = Properties.Resources.strFormatFilter;
            OFDialog.FileName = "";
            // A cancelled dialog, or one returning no names, leaves the list unchanged.
            if (OFDialog.ShowDialog() != DialogResult.OK)
                return;
            if (OFDialog.FileNames.Length < 1)
                return;

            // Second Lite check: refuses the whole pick when more files are chosen than the
            // counter allows.
            if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
            {
                if (rbAudio.Checked)
                {
                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter < OFDialog.FileNames.Length)
                    {
                        string strQuestion = "The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music tracks for use in your presentations. ";
                        if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 2)
                            strQuestion += "1 music track has previously been imported. You may only import 2 more music tracks with the Lite Edition.";
                        else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 1)
                            strQuestion += "2 music tracks have previously been imported. You may only import 1 more music track with the Lite Edition.";

                        strQuestion += "\r\n\r\nDo you wish to upgrade?";

                        DialogResult dRes = MessageBox.Show(strQuestion, Properties.Resources.strAppName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if (dRes == DialogResult.Yes)
                            System.Diagnostics.Process.Start(Properties.Resources.strURLToImportYM);
                        return;
                    }
                }
                else
                {
                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter < OFDialog.FileNames.Length)
                    {
                        string strQuestion = "The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 sound effects for use in your presentations. ";
                        if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 2)
                            strQuestion += "1 sound effect has previously been imported. You may only import 2 more sound effects with the Lite Edition.";
                        else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 1)
                            strQuestion += "2 sound effects have previously been imported. You may only import 1 more sound effect with the Lite Edition.";

                        strQuestion += "\r\n\r\nDo you wish to upgrade?";

                        DialogResult dRes = MessageBox.Show(strQuestion, Properties.Resources.strAppName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if (dRes == DialogResult.Yes)
                            System.Diagnostics.Process.Start(Properties.Resources.strURLToImportYSFX);
                        return;
                    }
                }
            }

            foreach (string strFile in OFDialog.FileNames)
            {
                bool bAlreadyFile = false;

                // Files with no extension are rejected first. Otherwise the leading dot is
                // stripped before the support check, so ".mp3" is checked as "mp3".
                if (Path.GetExtension(strFile) == "" || !PPTAudioInfo.isFormatSupported(Path.GetExtension(strFile).Substring(1)))
                {
                    MessageBox.Show("File format for \"" + Path.GetFileName(strFile) + "\" is not supported.",
                        Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    continue;
                }

                // Duplicates are matched by file name only, so a file with the same name from
                // another folder is skipped without a message.
                foreach (ListViewItem li in lstAudio.Items)
                {
                    if (li.Text == Path.GetFileName(strFile))
                        bAlreadyFile = true;
                }

                if (!bAlreadyFile)
                {
                    // The file is added to the hidden player's media collection only to read its
                    // Artist tag. It is then removed, with false so the file itself is not
                    // deleted.
                    object oRes = axWMP.mediaCollection.add(strFile);
                    string strArtist = ((WMPLib.IWMPMedia)oRes).getItemInfo("Artist");
                    axWMP.mediaCollection.remove((WMPLib.IWMPMedia)oRes, false);
                    if (strArtist.Contains("LORNENOR") || Path.GetFileName(strFile).Contains("LORNENOR"))
                    {
                        MessageBox.Show(Path.GetFileName(strFile) + " file is protected and managed under copyright. © 2010 LORNENOR.example. To purchase and include this media in your presentation please visit http://www.lornenor.example", Properties.Resources.strAppName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continue;
                    }
                    // Each new item becomes the only selection, which fires SelectedIndexChanged
                    // and prepares it for preview. After a multi-file add, the last accepted file
                    // is the one selected.
                    lstAudio.SelectedItems.Clear();
                    // Image index 0 is the single icon in ilSmall. The item text is the bare file
                    // name, and the Tag holds the full path used for preview and conversion.
                    ListViewItem lvi = lstAudio.Items.Add(Path.GetFileName(strFile), 0);
                    lvi.Tag = strFile;
                    lvi.Selected = true;
                }
            }
            btnPlay.Enabled = btnConvert.Enabled = btnRemoveFile.Enabled = lstAudio.Items.Count > 0;
        }

        private void btnRemoveFile_Click(object sender, EventArgs e)
        {
            if (lstAudio.SelectedItems.Count == 0)
                return;
            int index = lstAudio.SelectedItems[0].Index;
            lstAudio.Items.Remove(lstAudio.SelectedItems[0]);
            // The selection moves to the previous item, or stays at index 0 when the first item
            // was removed. For example, removing index 2 of 3 selects index 1. Removing the only
            // item gives index 0, which is not below a count of 0, so nothing is selected.
            if (index > 0)
                index--;
            else
                index = 0;
            if (index < lstAudio.Items.Count)
                lstAudio.Items[index].Selected = true;
            // All three buttons are disabled once the list is empty.
            if (lstAudio.Items.Count == 0)
            {
                btnConvert.Enabled = false;
                btnPlay.Enabled = false;
                btnRemoveFile.Enabled = false;
            }
        }

        private void btnPlay_CheckedChanged(object sender, EventArgs e)
        {
            // Play uses whatever file lstAudio_SelectedIndexChanged last prepared. Unchecking
            // swaps the icon and tooltip back, and calls Stop only if the stream reports it is
            // playing, since FireStop also unchecks after playback has already ended.
            if (btnPlay.Checked)
            {
                btnPlay.Image = PPAudio.Properties.Resources.StopButton;
                toolTip1.SetToolTip(btnPlay, "Stop playing");
                aStream.Play();
            }
            else
            {
                btnPlay.Image = PPAudio.Properties.Resources.PlayButton;
                toolTip1.SetToolTip(btnPlay, "Play selected file");
                if (aStream.IsPlayed())
                    aStream.Stop();
            }
        }

        private void lstAudio_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection, unchecking btnPlay stops any running preview through its
            // CheckedChanged handler.
            if (lstAudio.SelectedItems.Count == 0)
            {
                btnRemoveFile.Enabled = false;
                btnPlay.Enabled = false;
                btnPlay.Checked = false;
                return;
            }

            btnRemoveFile.Enabled = true;
            btnPlay.Enabled = true;
            btnRemoveFile.Enabled = true;

            // The full path from the item's Tag is loaded and prepared without looping, so Play
            // can start it at once.
            aStream.SetFileName((string)lstAudio.SelectedItems[0].Tag);
            aStream.SetLoop(false);
            aStream.Prepare();
        }

        private void rbAudio_CheckedChanged(object sender, EventArgs e)
        {
            if (rbAudio.Checked)
            {
                // The real path is shown under its alias by replacing the media root plus \Music
                // with strAudioPath. Setting Text raises TextChanged, which maps it back into
                // m_strAudioLocation.
                txtAudioLocation.Text = m_strAudioLocation.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music", Properties.Resources.strAudioPath);
                this.Text = "Import Your Own Music";
            }
            // This runs for both the newly checked and the unchecked button, so the list is
            // cleared on any mode switch.
            lstAudio.Items.Clear();
        }

        private void rbSound_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSound.Checked)
            {
                // Same alias mapping as music mode, using the \SoundFX root and
                // strSoundEffectsPath.
                txtAudioLocation.Text = m_strSoundLocation.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX", Properties.Resources.strSoundEffectsPath);
                this.Text = "Import Your Own SoundFX";
            }
            lstAudio.Items.Clear();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The dialog's root is limited to the current mode's folder, and its start path is the
            // alias in the text box turned back into a real path.
            frmLocation dlgLocation = new frmLocation();
            if (rbAudio.Checked)
            {
                dlgLocation.RootFolder = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music";
                dlgLocation.RootNickName = "Music tracks";
                dlgLocation.SelectedPath = txtAudioLocation.Text.Replace(Properties.Resources.strAudioPath, dlgLocation.RootFolder);
            }
            else
            {
                dlgLocation.RootFolder = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX";
                dlgLocation.RootNickName = "SoundFX";
                dlgLocation.SelectedPath = txtAudioLocation.Text.Replace(Properties.Resources.strSoundEffectsPath, dlgLocation.RootFolder);
            }
            //make it up right on the button//
            dlgLocation.ptLocation = new System.Drawing.Point(btnBrowse.Location.X - dlgLocation.Width + btnBrowse.Width,
                btnBrowse.Location.Y);
            // The X offset lines up the dialog's right edge with the button's right edge; for
            // example, a button at X 335 and 28 wide with a 300-wide dialog gives X 63. The point
            // is relative to groupBox1, so it is converted through the button's parent to screen
            // coordinates.
            dlgLocation.ptLocation = btnBrowse.Parent.PointToScreen(dlgLocation.ptLocation);

            // The chosen real path is turned back into its alias for display, and TextChanged then
            // updates the real path field.
            if (dlgLocation.ShowDialog(this) == DialogResult.OK)
            {
                if (rbAudio.Checked)
                    txtAudioLocation.Text = dlgLocation.SelectedPath.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music", Properties.Resources.strAudioPath);
                else
                    txtAudioLocation.Text = dlgLocation.SelectedPath.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX", Properties.Resources.strSoundEffectsPath);
            }

            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            dlgLocation.Dispose();
        }

        private void txtAudioLocation_TextChanged(object sender, EventArgs e)
        {
            // This is the reverse of the display mapping: the alias prefix is replaced by the real
            // root, and only the current mode's field is updated.
            if (rbAudio.Checked)
                m_strAudioLocation = txtAudioLocation.Text.Replace(Properties.Resources.strAudioPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music");
            else
                m_strSoundLocation = txtAudioLocation.Text.Replace(Properties.Resources.strSoundEffectsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX");
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            // Lite edition only: the user confirms the count before anything starts, and No
            // cancels with no change.
            if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
            {
                if (rbAudio.Checked)
                {
                    string strQuestion = "The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 music tracks for use in your presentation. ";
                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 2)
                        strQuestion += "1 music track has previously been imported. ";
                    else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 1)
                        strQuestion += "2 music tracks have previously been imported. ";

                    if (lstAudio.Items.Count == 1)
                        strQuestion += "You have selected 1 music file for conversion.";
                    else
                        strQuestion += "You have selected " + lstAudio.Items.Count.ToString() + " music files for conversion.";

                    strQuestion += "\r\n\r\nDo you want to continue?";

                    DialogResult dRes = MessageBox.Show(strQuestion, Properties.Resources.strAppName,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dRes == DialogResult.No)
                        return;
                }
                else
                {
                    string strQuestion = "The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 sound effects for use in your presentation. ";
                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 2)
                        strQuestion += "1 sound effect has previously been imported. ";
                    else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 1)
                        strQuestion += "2 sound effects have previously been imported. ";

                    if (lstAudio.Items.Count == 1)
                        strQuestion += "You have selected 1 sound effect file for conversion.";
                    else
                        strQuestion += "You have selected " + lstAudio.Items.Count.ToString() + " sound effect files for conversion.";

                    strQuestion += "\r\n\r\nDo you want to continue?";

                    DialogResult dRes = MessageBox.Show(strQuestion, Properties.Resources.strAppName,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dRes == DialogResult.No)
                        return;
                }
            }

            // Hiding Close and Convert during the run keeps the user from restarting or leaving
            // while the thread uses ThreadUserData.
            pnProgress.Visible = true;
            pnProgress.BringToFront();
            btnCancel.Enabled = false;
            btnConvert.Enabled = false;
            m_Thread = new Thread(new ParameterizedThreadStart(PPTAudioInfo.ConvertAudioTo123pptInThread));
            ThreadUserData = new ThConvertData();
            // Clearing the selection raises SelectedIndexChanged, which unchecks btnPlay and so
            // stops any preview before conversion.
            lstAudio.SelectedItems.Clear();
            // The files array is sized to the list count and filled with the full paths from each
            // item's Tag, in list order.
            Array.Resize(ref ThreadUserData.saFiles, lstAudio.Items.Count);
            int i = 0;
            foreach (ListViewItem li in lstAudio.Items)
                ThreadUserData.saFiles.SetValue((string)li.Tag, i++);
            ThreadUserData.bToAudio = rbAudio.Checked;
            // The worker gets the real path for the current mode, not the alias shown in the text
            // box.
            if (rbAudio.Checked)
                ThreadUserData.strPath = m_strAudioLocation;
            else
                ThreadUserData.strPath = m_strSoundLocation;
            // The thread is started before the timer exists, and m_timer_Tick reads m_Thread, so
            // the thread must be assigned first.
            m_Thread.Start(ThreadUserData);

            // Polling once a second on the UI thread lets the completion work touch controls
            // without needing Invoke.
            m_timer = new System.Windows.Forms.Timer();
            m_timer.Tick += new EventHandler(m_timer_Tick);
            m_timer.Interval = 1000;
            m_timer.Start();
        }
    }
}
