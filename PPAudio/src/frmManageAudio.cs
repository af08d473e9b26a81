/*
 * Shows one media folder on disk as a tree and lets the user preview, create folders, delete, move
 * and import entries; the selected tab (Music, SoundFX or Playlists) picks which folder is shown.
 * Each node's ImageIndex doubles as its kind: 0 is a folder with its directory path in Tag, 1 and
 * 2 are tracks with a PPTAudioInfo in Tag, 3 is a playlist with its file path in Tag, and 4 is an
 * entry that failed to load. tabManage_SelectedIndexChanged rebuilds the tree through the
 * recursive FillTree, and tvAudio_AfterSelect sets the buttons and loads the selected track into
 * the shared aStream player. Cut/paste and drag/drop move files on disk first and re-parent the
 * node only after that succeeds. Music and SoundFX imports run on a worker thread; a one-second
 * form timer polls for its end, then refills the target folder and lowers the Lite counters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using PPAudio.Properties;

namespace PPAudio
{
    internal partial class frmManageAudio : System.Windows.Forms.Form
    {
        /// <summary>
        /// Designer container that owns the image list and tooltip; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabManage;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnNewFolder;
        private System.Windows.Forms.TreeView tvAudio;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList IL1;
        private System.Windows.Forms.OpenFileDialog OFDialog;
        private System.Windows.Forms.CheckBox btnPlay;
        private System.Windows.Forms.Panel pnProgress;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pbProgress;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button btnOpenPLEditor;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.Button btnCut;
        private System.Windows.Forms.Button btnImport;
        /// <summary>
        /// Set on mouse-down over a track or playlist node and cleared by a mouse move without the
        /// left button; DragOver and DragDrop read it as the node being moved.
        /// </summary>
        private TreeNode DragNode;     //node  for dragging

        /// <summary>
        /// Non-null only from the start of a Music or SoundFX import until Tick sees the worker
        /// stopped; FormClosing refuses to close while it is set.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        /// <summary>
        /// Worker running PPTAudioInfo.ImportAudioInThread; Tick polls its ThreadState rather than
        /// joining it, so the UI thread never blocks.
        /// </summary>
        private Thread m_Thread;
        /// <summary>
        /// Passed to the worker as its start argument and read by Tick afterwards for bSuccess,
        /// ErrorMessage and nActualImported, so it is replaced only when a new import starts.
        /// </summary>
        private ThImportAudioData ThreadUserData;
        /// <summary>
        /// The folder node and tab an import was started in. The selection and the tab may change
        /// while the thread runs, so the Tick refills and counts for these.
        /// </summary>
        private TreeNode m_tnImportNode;
        /// <summary>
        /// Tab text captured at import start; Tick uses it for FillTree's extension choice and to
        /// pick which Lite counter to lower.
        /// </summary>
        private string m_strImportType;

        /// <summary>
        /// One COM player for the whole form: AfterSelect loads the selected track into it, btnPlay
        /// toggles playback, and FireStop unchecks btnPlay when playback ends.
        /// </summary>
        private GraphBuilderLib.AudioStreamCOMClass aStream;
        /// <summary>
        /// Node marked by Cut and moved by Paste; cleared whenever the tab changes, so a paste
        /// cannot move an entry into another media type's tree.
        /// </summary>
        private TreeNode m_tnCutNode = null;

        public frmManageAudio()
        {
            InitializeComponent();
            // Import is turned off when the edition string is "Trial"; every other edition goes
            // through the per-kind checks in btnImport_Click.
            btnImport.Enabled = Globals.ThisAddIn.m_clsEditionControl.m_strEdition != "Trial";

            aStream = new GraphBuilderLib.AudioStreamCOMClass();
            // The FireStop handler may run on a thread other than the form's, which is why
            // aStream_FireStop checks InvokeRequired.
            aStream.FireStop += new GraphBuilderLib._IAudioStreamCOMEvents_FireStopEventHandler(aStream_FireStop);
        }

        /// <summary>
        /// Stays open while an import runs (Close is disabled then too); otherwise stops the preview.
        /// </summary>
        private void frmManageAudio_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_timer != null)
            {
                e.Cancel = true;
                return;
            }

            // Unchecking btnPlay runs btnPlay_CheckedChanged, which stops aStream if it still
            // reports playback and restores the play icon.
            btnPlay.Checked = false;
        }

        /// <summary>
        /// Raised by the player when playback stops. WinForms controls may only be touched on the
        /// thread that created them, so from another thread it marshals to PlayStopped through
        /// Invoke, which waits until the UI thread has run it. Any exception, such as Invoke on a
        /// form that is already disposed, is swallowed.
        /// </summary>
        public void aStream_FireStop()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(PlayStopped), null);
                }
                else
                {
                    btnPlay.Checked = false;
                }
            }
            catch (Exception) //ignore
            {
            }
        }

        /// <summary>
        /// Invoke target for aStream_FireStop; unchecking btnPlay also resets its icon and tooltip
        /// through CheckedChanged.
        /// </summary>
        public void PlayStopped()
        {
            btnPlay.Checked = false;
        }

        /// <summary>
        /// Adds under root one folder node per subdirectory of strPath, filling each recursively
        /// before moving on, and then one node per file with the type's extension. Folders
        /// therefore come before files at each level. Any strType other than "Music" or "SoundFX"
        /// is treated as Playlists. Example: "SoundFX" on a folder holding subfolder "A" and two
        /// matching files gives node "A" with its own contents, then two nodes with image 2. Errors
        /// from GetDirectories or GetFiles are not caught here.
        /// </summary>
        private void FillTree(System.Windows.Forms.TreeNode root, string strPath, string strType)
        {
            string strExtToFind;
            int nImageIndex;

            if (strType == "Music")
            {
                strExtToFind = Resources.str123PPTAudioExt;
                nImageIndex = 1;
            }
            else if (strType == "SoundFX")
            {
                strExtToFind = Resources.str123PPTSoundExt;
                nImageIndex = 2;
            }
            else //Playlists
            {
                strExtToFind = Resources.str123PPTPlaylistExt;
                nImageIndex = 3;
            }

            // Folder nodes keep their full directory path in Tag; the paste, drop, new-folder and
            // import handlers build target paths by appending "\\" and a name to it.
            string[] strDirs = System.IO.Directory.GetDirectories(strPath);
            foreach (string dir in strDirs)
            {
                string strNodeText = System.IO.Path.GetFileName(dir);
                TreeNode newNode = root.Nodes.Add(strNodeText);
                newNode.ImageIndex = 0;
                newNode.Tag = dir;
                newNode.SelectedImageIndex = 0;

                FillTree(newNode, dir, strType);
            }

            string[] strFiles = System.IO.Directory.GetFiles(strPath, "*." + strExtToFind);
            foreach (string file in strFiles)
            {
                //Read only name from path
                string strNodeText = System.IO.Path.GetFileName(file);
                // Playlist nodes take their text from the playlist's own strName, not the file
                // name, and keep the path string in Tag; the paste, drag and delete handlers rely
                // on this when ImageIndex is 3.
                if (nImageIndex == 3) //playlist
                {
                    AudioPlayList pl = new AudioPlayList();
                    try
                    {
                        pl.ReadPlayList(file);
                        // Loading errors come back as a flag, so they are turned into an exception
                        // and handled by the same catch that builds the error node.
                        if (pl.bLoadingErrors)
                            throw new Exception(pl.strErrDescriptions);
                    }
                    catch (Exception oe)
                    {
                        // A playlist that fails to load gets image 4 but keeps the path string in
                        // Tag, so deleting it on the Playlists tab goes through the playlist
                        // branch of btnDelete_Click.
                        TreeNode errorNode = root.Nodes.Add(System.IO.Path.GetFileNameWithoutExtension(file));
                        errorNode.Tag = file;
                        errorNode.ImageIndex = 4;
                        errorNode.SelectedImageIndex = 4;
                        errorNode.ToolTipText = oe.Message;
                        continue;
                    }

                    TreeNode newNode = root.Nodes.Add(pl.strName);
                    newNode.Tag = file;
                    newNode.ImageIndex = nImageIndex;
                    newNode.SelectedImageIndex = nImageIndex;
                    continue;
                }

                // The last argument is true for Music (image 1) and false for SoundFX (image 2).
                PPTAudioInfo aInfo = new PPTAudioInfo(strPath, strNodeText, nImageIndex != 2);
                bool bRes = aInfo.ReadAudioXML();

                // The node is added before the read result is checked, so invalid files still
                // appear. The block below only relabels them with the file name, sets image 4 and
                // shows the reason as a tooltip. Their Tag stays the PPTAudioInfo, which the audio
                // branch of btnDelete_Click casts.
                TreeNode inRootNode = root.Nodes.Add(aInfo.m_strName);
                inRootNode.Tag = aInfo;
                inRootNode.ImageIndex = nImageIndex;
                inRootNode.SelectedImageIndex = nImageIndex;

                if (!bRes) //invalid file
                {
                    inRootNode.Text = System.IO.Path.GetFileNameWithoutExtension(file);
                    inRootNode.ImageIndex = 4;
                    inRootNode.SelectedImageIndex = 4;
                    inRootNode.ToolTipText = aInfo.m_strInvalidDescription;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread once a second while an import is watched. Until the worker reaches
        /// Stopped it returns at once. After that it first tears down the timer, so FormClosing
        /// allows closing again and a later import can create its own timer. Then it refreshes the
        /// import folder, hides the progress panel and either reports the error or updates the Lite
        /// counters.
        /// </summary>
        private void m_timer_Tick(object sender, EventArgs e)
        {
            // Any state other than Stopped, including WaitSleepJoin while the worker copies, keeps
            // the timer waiting.
            if (m_Thread.ThreadState != System.Threading.ThreadState.Stopped)
            {
                return;
            }

            m_timer.Stop();
            m_timer.Enabled = false;
            m_timer.Dispose();
            m_timer = null;

            // Rebuilds the import folder's children from disk, so the nodes show whatever the
            // worker actually wrote.
            m_tnImportNode.Nodes.Clear();
            string strType = m_strImportType;
            FillTree(m_tnImportNode, (string) m_tnImportNode.Tag, strType);
            // Hiding the panel and re-enabling Close undo what btnImport_Click set before starting
            // the thread.
            pnProgress.Visible = false;
            btnClose.Enabled = true;

            //Check for errors during import
            if (!ThreadUserData.bSuccess)
            {
                // A failed import leaves the Lite counters untouched.
                MessageBox.Show(ThreadUserData.ErrorMessage, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //Update Lite Edition counters if did not get exception about them during insert to import
            if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition != "Lite")
                return;
            // The Lite counters hold how many imports are left. Example: 3 left and the worker
            // reports 2 imported leaves 1.
            if (strType == "SoundFX")
            {
                Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter -= ThreadUserData.nActualImported;
            }
            else
            {
                Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter -= ThreadUserData.nActualImported;
            }
            // Called after every counter change, here and after playlist imports.
            Globals.ThisAddIn.m_clsEditionControl.UpdateLiteCounters();
        }

        /// <summary>
        /// Builds the first tree for the tab selected at start, which is the Playlists page because
        /// the designer adds it first at index 0. The context menu is created once here and
        /// refilled by NodeMouseClick on each right click.
        /// </summary>
        private void frmManageAudio_Load(object sender, System.EventArgs e)
        {
            tabManage_SelectedIndexChanged(null, null);
            tvAudio.ContextMenuStrip = new ContextMenuStrip();
            tvAudio.ContextMenuStrip.ImageList = IL1;
        }

        /// <summary>
        /// Rebuilds the whole tree for the current tab. The root node is named after the tab and
        /// its Tag is the media location plus "\\" plus the tab text; for a location L on the Music
        /// tab that is L\Music. Clearing the nodes also drops every node reference held elsewhere.
        /// </summary>
        private void tabManage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string strType = tabManage.SelectedTab.Text;
            m_tnCutNode = null; //no cut files if change type

            // strType already equals the tab text; this test only picks the play button's tooltip.
            if (tabManage.SelectedTab.Text == "SoundFX")
            {
                strType = "SoundFX";
                toolTip1.SetToolTip(btnPlay, "Play selected sound effect");
            }
            else
            {
                toolTip1.SetToolTip(btnPlay, "Play selected music track");
            }

            tvAudio.Nodes.Clear();

            TreeNode root = tvAudio.Nodes.Add(strType);
            root.ImageIndex = 0;
            root.Tag = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\" + strType;
            root.SelectedImageIndex = 0;

            FillTree(root, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\" + strType, strType);

            root.Expand();
            // Selecting the root raises AfterSelect, which sets the buttons for a root folder: New
            // Folder on, Delete off.
            tvAudio.SelectedNode = root;

            // Play is hidden on the Playlists tab, since playlist nodes are never loaded into
            // aStream.
            btnPlay.Visible = (strType != "Playlists");
        }

        /// <summary>
        /// btnPlay is a CheckBox with Button appearance used as a play/stop toggle. Checking it
        /// plays whatever AfterSelect last prepared; unchecking it stops only if IsPlayed reports
        /// playback. Errors are logged, not shown, and the check state stays as the user set it
        /// even when Play fails.
        /// </summary>
        private void btnPlay_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (btnPlay.Checked)
                {
                    aStream.Play();
                    btnPlay.Image = Resources.StopButton;
                    toolTip1.SetToolTip(btnPlay, "Stop playing");
                }
                else
                {
                    if (aStream.IsPlayed())
                    {
                        aStream.Stop();
                    }

                    btnPlay.Image = Resources.PlayButton;
                    toolTip1.SetToolTip(btnPlay, "Play selected file");
                }
            }
            catch (Exception oe)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("ManageForm_btnPlay_CheckedChanged", oe);
            }
        }

        /// <summary>
        /// Turns Delete on, Playlist Editor, Cut and Paste off, then re-enables by node kind. It
        /// unprepares and stops aStream first so the previous track stops playing. For a track it
        /// loads the new file without looping and, if btnPlay is still checked, starts it at once,
        /// so playback follows the selection.
        /// </summary>
        private void tvAudio_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                btnDelete.Enabled = true;
                btnOpenPLEditor.Enabled = false;
                btnCut.Enabled = btnPaste.Enabled = false;

                aStream.UnPrepare();
                aStream.Stop();

                if (tvAudio.SelectedNode == null)
                {
                    btnDelete.Enabled = false;
                    btnNewFolder.Enabled = false;
                    btnPlay.Enabled = false;
                    return;
                }

                // Folder: Paste is enabled only when something has been cut; the root (no parent)
                // cannot be deleted.
                if (tvAudio.SelectedNode.ImageIndex == 0)
                {
                    btnNewFolder.Enabled = true;
                    btnPaste.Enabled = m_tnCutNode == null ? false : true;
                    btnPlay.Enabled = false;
                    if (tvAudio.SelectedNode.Parent == null)
                        btnDelete.Enabled = false;
                }
                else if (tvAudio.SelectedNode.ImageIndex == 1 ||
                    tvAudio.SelectedNode.ImageIndex == 2)
                {
                    btnNewFolder.Enabled = false;
                    btnCut.Enabled = true;
                    btnPlay.Enabled = true;
                    // The full audio path is the info's location plus "\\" plus its audio file
                    // name; the paste, drop and delete handlers build it the same way.
                    PPTAudioInfo aInfo = (PPTAudioInfo) tvAudio.SelectedNode.Tag;
                    aStream.SetFileName(aInfo.m_strLocation + "\\" + aInfo.m_strAudioFile);
                    aStream.SetLoop(false);
                    aStream.Prepare();

                    if (btnPlay.Checked)
                    {
                        aStream.Play();
                    }
                }
                else if (tvAudio.SelectedNode.ImageIndex == 3)
                {
                    btnNewFolder.Enabled = false;
                    btnOpenPLEditor.Enabled = true;
                    btnCut.Enabled = true;
                }
                else
                {
                    // Error nodes (image 4): Delete stays on from the top of the method, but
                    // btnDelete_Click decides by tab how to remove them.
                    btnNewFolder.Enabled = false;
                    btnPlay.Enabled = false;
                }
            }
            catch (Exception oe)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("ManageForm_tvAudio_AfterSelect", oe);
            }
        }

        /// <summary>
        /// Also wired to the context menu. Suggests the first free name: "New Folder", then "New
        /// Folder1", "New Folder2" and so on. Substring(0, nLend) cuts off the previous number so
        /// the counter replaces it instead of piling up; if "New Folder" and "New Folder1" exist,
        /// the loop tries "New Folder1" and stops at "New Folder2". The name the user types in the
        /// dialog is then used as given.
        /// </summary>
        private void btnNewFolder_Click(object sender, System.EventArgs e)
        {
            if (tvAudio.SelectedNode == null)
                return;
            if (tvAudio.SelectedNode.ImageIndex != 0)
                return;

            int nCounter = 1;
            string strNewFolder = "New Folder";
            int nLend = strNewFolder.Length;

            while (System.IO.Directory.Exists((string)tvAudio.SelectedNode.Tag + "\\" + strNewFolder))
            {
                strNewFolder = strNewFolder.Substring(0, nLend) + nCounter.ToString();
                nCounter++;
            }

            UserInput UI = new UserInput();
            UI.strCaption = "New folder name";
            UI.strLabel = "Name:";
            UI.strResult = strNewFolder;

            if (UI.ShowDialog() != DialogResult.OK)
                return;

            System.IO.Directory.CreateDirectory((string)tvAudio.SelectedNode.Tag + "\\" + UI.strResult);
            TreeNode newNode = tvAudio.SelectedNode.Nodes.Add(UI.strResult);
            newNode.ImageIndex = 0;
            // The new node follows the folder convention: image 0 and the full path in Tag.
            newNode.Tag = tvAudio.SelectedNode.Tag + "\\" + UI.strResult;
            newNode.SelectedImageIndex = 0;
            newNode.EnsureVisible();
            tvAudio.SelectedNode = newNode;
        }

        /// <summary>
        /// Cut only records the node. Nothing moves until Paste, and the node stays where it is
        /// until then.
        /// </summary>
        private void btnCut_Click(object sender, EventArgs e)
        {
            m_tnCutNode = tvAudio.SelectedNode;
        }

        /// <summary>
        /// Moves the cut entry into the selected folder. A playlist is one file moved with
        /// File.Move, which throws if the target already exists, and that case is reported as
        /// "Can't move file!". A track is two files, audio and info, and same-named files already
        /// in the target are deleted first, so tracks overwrite. The tree changes only after the
        /// disk moves succeed.
        /// </summary>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            if (m_tnCutNode == null || tvAudio.SelectedNode == null)
                return;

            TreeNode tn = tvAudio.SelectedNode;

            if (m_tnCutNode.ImageIndex == 3)
            {
                try
                {
                    System.IO.File.Move((string)m_tnCutNode.Tag,
                        (string)tn.Tag + "\\" + System.IO.Path.GetFileName((string)m_tnCutNode.Tag));
                }
                catch (Exception)
                {
                    MessageBox.Show("Can't move file!", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The Tag must follow the file, or a later move or delete would use the old path.
                m_tnCutNode.Tag = (string)tn.Tag + "\\" + System.IO.Path.GetFileName((string)m_tnCutNode.Tag);
                // A TreeNode can belong to only one collection, so it is removed from its old
                // parent before being added to the target.
                m_tnCutNode.Parent.Nodes.RemoveAt(m_tnCutNode.Index);
                tn.Nodes.Add(m_tnCutNode);
                tn.Expand();
                tvAudio.SelectedNode = m_tnCutNode;
                return;
            }

            // Only tracks reach this point: the cut node is enabled just for images 1 to 3, and 3
            // returned above.
            PPTAudioInfo aInfo = (PPTAudioInfo) m_tnCutNode.Tag;
            // Pasted into the folder it already sits in, the same-named files below would be the
            // track itself, so nothing is moved.
            if (aInfo.m_strLocation == (string)tn.Tag)
                return;

            try
            {
                // File.Move does not overwrite, so an existing target file is deleted first; the
                // audio file moves before the info file.
                if (System.IO.File.Exists((string)tn.Tag + "\\" + aInfo.m_strAudioFile))
                {
                    System.IO.File.Delete((string)tn.Tag + "\\" + aInfo.m_strAudioFile);
                }
                System.IO.File.Move(aInfo.m_strLocation + "\\" + aInfo.m_strAudioFile, (string)tn.Tag + "\\" + aInfo.m_strAudioFile);

                if (System.IO.File.Exists((string)tn.Tag + "\\" + aInfo.m_strInfoFile))
                {
                    System.IO.File.Delete((string)tn.Tag + "\\" + aInfo.m_strInfoFile);
                }
                System.IO.File.Move(aInfo.m_strLocation + "\\" + aInfo.m_strInfoFile, (string)tn.Tag + "\\" + aInfo.m_strInfoFile);
            }
            catch (Exception)
            {
                MessageBox.Show("Can't move file!", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Updates the location on the same PPTAudioInfo object the node holds, so later plays,
            // moves and deletes use the new folder.
            aInfo.m_strLocation = (string)tn.Tag;
            m_tnCutNode.Tag = aInfo;
            m_tnCutNode.Parent.Nodes.RemoveAt(m_tnCutNode.Index);
            tn.Nodes.Add(m_tnCutNode);
            tn.Expand();
            tvAudio.SelectedNode = m_tnCutNode;
        }

        /// <summary>
        /// Shared by the Delete button and both Delete menu items. The root is never deleted. The
        /// branch is chosen by ImageIndex: folders, audio or error entries, and playlists.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (tvAudio.SelectedNode == null)
                return;

            //Delete root is not allowed
            if (tvAudio.SelectedNode.Parent == null)
                return;

            if (tvAudio.SelectedNode.ImageIndex == 0) // delete folder
            {
                DialogResult nRes = MessageBox.Show("Are you sure that you want to delete the \"" +
                    tvAudio.SelectedNode.Text + "\" folder?", Resources.strAppName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (nRes == DialogResult.No)
                    return;
                try
                {
                    // The recursive delete removes everything below the folder, subfolders, tracks
                    // and playlists included; the node is removed only if that succeeds.
                    System.IO.Directory.Delete((string)tvAudio.SelectedNode.Tag, true);
                    tvAudio.SelectedNode.Remove();
                }
                catch (Exception ex)
                {
                    if (Globals.ThisAddIn.m_ErrorLog != null)
                        Globals.ThisAddIn.m_ErrorLog.LogError("ManageAudio-btnDelete_Click", ex);
                    MessageBox.Show("Error happen during deleting folder.\r\n" + ex.Message, Resources.strAppName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (tvAudio.SelectedNode.ImageIndex == 1 || tvAudio.SelectedNode.ImageIndex == 2 ||
                (tvAudio.SelectedNode.ImageIndex == 4 && tabManage.SelectedIndex > 0)) //remove audio File
            {
                DialogResult nRes = MessageBox.Show("Are you sure you wish to remove the \"" +
                    tvAudio.SelectedNode.Text + "\" file?", Resources.strAppName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (nRes == DialogResult.No)
                    return;
                try
                {
                    PPTAudioInfo aInfo = (PPTAudioInfo) tvAudio.SelectedNode.Tag;
                    // The player is cleared before deleting, since AfterSelect may have prepared
                    // this same file in it.
                    aStream.ClearAll();
                    // Empty names are skipped, so only the files the entry actually names are
                    // deleted.
                    if (aInfo.m_strAudioFile != "")
                    {
                        System.IO.File.Delete(aInfo.m_strLocation + "\\" + aInfo.m_strAudioFile);
                    }
                    if (aInfo.m_strInfoFile != "")
                    {
                        System.IO.File.Delete(aInfo.m_strLocation + "\\" + aInfo.m_strInfoFile);
                    }
                    tvAudio.SelectedNode.Remove();
                }
                catch (Exception ex)
                {
                    if (Globals.ThisAddIn.m_ErrorLog != null)
                        Globals.ThisAddIn.m_ErrorLog.LogError("ManageAudio-btnDelete_Click", ex);
                    MessageBox.Show("Error happen during deleting file\r\n" + ex.Message, Resources.strAppName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else //Delete playlist
            {
                DialogResult nRes = MessageBox.Show("Are you sure you wish to remove the \"" +
                    tvAudio.SelectedNode.Text + "\" playlist?", Resources.strAppName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (nRes == DialogResult.No)
                    return;
                try
                {
                    System.IO.File.Delete((string) tvAudio.SelectedNode.Tag);
                    tvAudio.SelectedNode.Remove();
                }
                catch (Exception ex)
                {
                    if (Globals.ThisAddIn.m_ErrorLog != null)
                        Globals.ThisAddIn.m_ErrorLog.LogError("ManageAudio-btnDelete_Click", ex);
                    MessageBox.Show("Error happen during deleting playlist\r\n" + ex.Message, Resources.strAppName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Chooses a branch by tab text. Playlists are copied right here; Music and SoundFX are
        /// handed to a worker thread. Each branch follows the same steps: A asks about the Lite
        /// counter, B opens the multi-select file dialog and checks the chosen count, C imports.
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e)
        {
            if (tvAudio.SelectedNode.ImageIndex != 0)
                return;

            if (tabManage.SelectedTab.Text == "Playlists") // Import Playlist
            {
                // A. Check counter
                string strMsg;

                if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
                {

                    // The counter holds how many imports are left. Above 0 the user confirms after
                    // seeing how many were used; at 0 an upgrade page is offered and the import
                    // ends.
                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter > 0)
                    {
                        strMsg = "The LORNENOR Music & SoundFX Studio" +
                            " Lite Edition allows you to import up to 3 music playlists for use in your presentations. ";

                        if (Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter == 2)
                            strMsg += "1 playlist has previously been imported";
                        else if (Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter == 1)
                            strMsg += "2 playlist have previously been imported";

                        strMsg += "\r\n\r\nDo you want to continue?";

                        DialogResult dr = MessageBox.Show(strMsg, Resources.strAppName, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);

                        if (dr == DialogResult.No)
                        {
                            return;
                        }
                    }
                    else
                    {
                        DialogResult dr = MessageBox.Show("The LORNENOR Music & SoundFX Studio" +
                            " allows you to import up to 3 music playlists for use in your presentations. " +
                            "3 music playlists have previously been imported. To import more music playlists you must upgrade your Edition.\r\n\r\n" +
                            "Do you wish to upgrade?" , Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (dr == DialogResult.Yes)
                        {
                            Process.Start(Resources.strURLToImportPPL);
                        }
                        return;
                    }
                }

                // B. Select files
                OFDialog.Filter = "LORNENOR Music Playlist files|*." + Resources.str123PPTPlaylistExt;
                if (OFDialog.ShowDialog() != DialogResult.OK)
                    return;

                // Choosing more files than are left rejects the whole selection. Example: 2 left
                // and 3 files chosen shows the message and imports nothing.
                if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite" &&
                    Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter < OFDialog.FileNames.Length)
                {
                    strMsg = "The LORNENOR Music & SoundFX Studio" +
                        " Lite Edition allows you to import up to 3 music playlists for use in your presentations. ";

                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter == 2)
                        strMsg += "1 playlist has previously been imported. " +
                            "You may only import 2 more playlists with the Lite Edition.";
                    else if (Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter == 1)
                        strMsg += "2 playlists have previously been imported. " +
                            "You may only import 1 more playlist with the Lite Edition.";

					strMsg += "\r\n\r\nDo you wish to upgrade?";

                    DialogResult dr = MessageBox.Show(strMsg, Resources.strAppName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Error);

                    if (dr == DialogResult.Yes)
                    {
                        Process.Start(Resources.strURLToImportPPL);
                    }

                    return;
                }

                // C. Read playlists
                int nActuallyImported = 0;
                foreach (string strFile in OFDialog.FileNames)
                {
                    // Each playlist goes into the selected folder under its original file name.
                    string strNewPath = (string)tvAudio.SelectedNode.Tag + "\\" + System.IO.Path.GetFileName(strFile);

                    if (System.IO.File.Exists(strNewPath))
                    {
                        DialogResult nAsk = MessageBox.Show("File  " + System.IO.Path.GetFileName(strFile) +
                            " already exist.\r\nDo you want to overwrite existing file?", Resources.strAppName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        // No ends the whole import, not just this file. Yes overwrites it only when the
                        // playlist is copied below, so a skipped one leaves the existing file.
                        if (nAsk == DialogResult.No)
                            return;
                    }

                    AudioPlayList pl = new AudioPlayList();
                    pl.ReadPlayList(strFile);

                    // A playlist is refused only when it has loading errors and lists missing
                    // tracks; the rest of the selection still goes on.
                    if (pl.bLoadingErrors && pl.slMissedFiles.Count > 0)
                    {
                        string strMsgError = "Import of playlist \"" + pl.strName + "\" failed." +
                            "\r\nThe following music tracks are missing:";
                        foreach (string missedFile in pl.slMissedFiles)
                        {
                            strMsgError += "\r\n   " + missedFile;
                        }
                        strMsgError += "\r\nPlease import these music tracks before importing the playlist.";
                        MessageBox.Show(strMsgError, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continue;
                    }

                    // Overwrite is allowed here, because the user already confirmed any existing
                    // target above.
                    System.IO.File.Copy(strFile, strNewPath, true);
                    // The new node is named by file name without extension; FillTree names
                    // playlist nodes by strName, so the text can change on the next rebuild.
                    TreeNode newNode = tvAudio.SelectedNode.Nodes.Add(System.IO.Path.GetFileNameWithoutExtension(strFile));
                    newNode.ImageIndex = 3;
                    newNode.Tag = strNewPath;
                    newNode.SelectedImageIndex = 3;
                    // Only copied playlists count, so the Lite counter drops by what was actually
                    // imported. Example: 3 left, 2 files chosen, 1 refused leaves 2.
                    nActuallyImported += 1;
                }

                // D. Update Lite counter
                if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
                {
                    Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter -= nActuallyImported;
                    Globals.ThisAddIn.m_clsEditionControl.UpdateLiteCounters();
                }
            }
            else if (tabManage.SelectedTab.Text == "Music") // Import Music
            {
                // A. check counter
                string strMsg;
                if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
                {
                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter > 0)
                    {
                        strMsg = "The LORNENOR Music & SoundFX Studio" +
                            " Lite Edition allows you to import up to 3 music tracks for use in your presentations. ";

                        if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 2)
                            strMsg += "1 music track has previously been imported";
                        else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 1)
                            strMsg += "2 music tracks have previously been imported";

                        strMsg += "\r\n\r\nDo you want to continue?";

                        DialogResult dr = MessageBox.Show(strMsg , Resources.strAppName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dr == DialogResult.No)
                            return;
                    }
                    else
                    {
                        DialogResult dr = MessageBox.Show("The LORNENOR Music & SoundFX Studio" +
                            " allows you to import up to 3 music tracks for use in your presentations. " +
                            "3 music tracks have previously been imported. To import more music tracks you must upgrade your Edition.\r\n\r\n" +
                            "Do you wish to upgrade?", Resources.strAppName, MessageBoxButtons.YesNo, 
                            MessageBoxIcon.Question);

                        if (dr == DialogResult.Yes)
                        {
                            Process.Start(Resources.strURLToImportPM);
                        }
                        return;
                    }
                }

                // B. select files
                OFDialog.Filter = "LORNENOR Music files|*." + Resources.str123PPTAudioExt;
                if (OFDialog.ShowDialog() != DialogResult.OK)
                    return;

                if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite" &&
                    Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter < OFDialog.FileNames.Length)
                {
                    strMsg = "The LORNENOR Music & SoundFX Studio" +
                        " Lite Edition allows you to import up to 3 music tracks for use in your presentations. ";

                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 2)
                        strMsg += "1 music track has previously been imported. " +
                            "You may only import 2 more music tracks with the Lite Edition.";
                    else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter == 1)
                        strMsg += "2 music tracks have previously been imported. " +
                            "You may only import 1 more music track with the Lite Edition.";

					strMsg += "\r\n\r\nDo you wish to upgrade?";

                    DialogResult dr = MessageBox.Show(strMsg, Resources.strAppName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Error);

                    if (dr == DialogResult.Yes)
                    {
                        Process.Start(Resources.strURLToImportPM);
                    }

                    return;
                }

                // C. Start import audio files in thread and wait
                pnProgress.Visible = true;
                pnProgress.BringToFront();
                btnClose.Enabled = false;

                // The target folder and the chosen files travel to the worker in ThreadUserData.
                // The import node and type are captured before Start so Tick still refills the
                // right folder if the selection or tab changes meanwhile.
                m_Thread = new Thread(PPTAudioInfo.ImportAudioInThread);
                ThreadUserData = new ThImportAudioData((string)tvAudio.SelectedNode.Tag, OFDialog.FileNames);
                m_tnImportNode = tvAudio.SelectedNode;
                m_strImportType = tabManage.SelectedTab.Text;
                m_Thread.Start(ThreadUserData);

                // A Windows Forms timer ticks on the UI thread, so Tick may touch the tree; the
                // first check comes 1000 ms after start.
                m_timer = new System.Windows.Forms.Timer();
                m_timer.Tick += new EventHandler(m_timer_Tick);
                m_timer.Interval = 1000;
                m_timer.Start();
            }
            else //Import SoundFX
            {
                // A. check counter
                string strMsg;
                if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
                {
                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter > 0)
                    {
                        strMsg = "The LORNENOR Music & SoundFX Studio" +
                            " Lite Edition allows you to import up to 3 sound effects for use in your presentations. ";

                        if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 2)
                            strMsg += "1 sound effect has previously been imported";
                        else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 1)
                            strMsg += "2 sound effects have previously been imported";

                        strMsg += "\r\n\r\nDo you want to continue?";

                        DialogResult dr = MessageBox.Show(strMsg, Resources.strAppName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dr == DialogResult.No)
                            return;
                    }
                    else
                    {
                        DialogResult dr = MessageBox.Show("The LORNENOR Music & SoundFX Studio" +
                            " allows you to import up to 3 sound effects for use in your presentations. " +
                            "3 sound effects have previously been imported. To import more sound effects you must upgrade your Edition.\r\n\r\n" +
                            "Do you wish to upgrade?", Resources.strAppName, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);

                        if (dr == DialogResult.Yes)
                        {
                            Process.Start(Resources.strURLToImportPSFX);
                        }
                        return;
                    }
                }

                // B. select files
                OFDialog.Filter = "LORNENOR SoundFX files|*." + Resources.str123PPTSoundExt;
                if (OFDialog.ShowDialog() != DialogResult.OK)
                    return;

                if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite" &&
                    Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter < OFDialog.FileNames.Length)
                {
                    strMsg = "The LORNENOR Music & SoundFX Studio" +
                        " Lite Edition allows you to import up to 3 sound effects for use in your presentations. ";

                    if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 2)
                        strMsg += "1 sound effect has previously been imported. " +
                            "You may only import 2 more sound effects with the Lite Edition.";
                    else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 1)
                        strMsg += "2 sound effects have previously been imported. " +
                            "You may only import 1 more sound effect with the Lite Edition.";

					strMsg += "\r\n\r\nDo you wish to upgrade?";

                    DialogResult dr = MessageBox.Show(strMsg, Resources.strAppName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Error);

                    if (dr == DialogResult.Yes)
                    {
                        Process.Start(Resources.strURLToImportPSFX);
                    }

                    return;
                }

                // C. Start import audio files in thread and wait
                pnProgress.Visible = true;
                pnProgress.BringToFront();
                btnClose.Enabled = false;

                m_Thread = new Thread(PPTAudioInfo.ImportAudioInThread);
                ThreadUserData = new ThImportAudioData((string)tvAudio.SelectedNode.Tag, OFDialog.FileNames);
                m_tnImportNode = tvAudio.SelectedNode;
                m_strImportType = tabManage.SelectedTab.Text;
                m_Thread.Start(ThreadUserData);

                m_timer = new System.Windows.Forms.Timer();
                m_timer.Tick += new EventHandler(m_timer_Tick);
                m_timer.Interval = 1000;
                m_timer.Start();
            }
        }

        /// <summary>
        /// On a right click it selects the clicked node first, which raises AfterSelect, because
        /// the menu items reuse the button handlers and those act on SelectedNode. The menu is
        /// cleared and rebuilt each time: folders get create, delete (not on the root) and paste;
        /// other nodes get cut and delete.
        /// </summary>
        private void tvAudio_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                tvAudio.SelectedNode = e.Node;
                ToolStripMenuItem tsmi;

                ContextMenuStrip cms = tvAudio.ContextMenuStrip;
                cms.Items.Clear();

                if (e.Node.ImageIndex == 0)
                {
                    tsmi = cms.Items.Add("Create subfolder") as ToolStripMenuItem;
                    tsmi.Click += new EventHandler(btnNewFolder_Click);
                    tsmi.ImageIndex = 0;

                    if (tvAudio.SelectedNode.Parent != null)
                    {
                        tsmi = cms.Items.Add("Delete Folder") as ToolStripMenuItem;
                        tsmi.Click += new EventHandler(btnDelete_Click);
                        tsmi.ImageIndex = 5;
                    }

                    tsmi = cms.Items.Add("Paste File") as ToolStripMenuItem;
                    tsmi.Click += new EventHandler(btnPaste_Click);
                    tsmi.Enabled = m_tnCutNode == null ? false : true;
                    tsmi.ImageIndex = 8;
                }
                else
                {
                    tsmi = cms.Items.Add("Cut File") as ToolStripMenuItem;
                    tsmi.Click += new EventHandler(btnCut_Click);
                    // Cut is enabled only for tracks and playlists (images 1 to 3), not for error
                    // nodes.
                    tsmi.Enabled = e.Node.ImageIndex >= 1 && e.Node.ImageIndex <= 3;
                    tsmi.ImageIndex = 7;

                    tsmi = cms.Items.Add("Delete File") as ToolStripMenuItem;
                    tsmi.Click += new EventHandler(btnDelete_Click);
                    tsmi.ImageIndex = 5;
                }

                // e.X and e.Y are in tree client coordinates, which is what Show expects with
                // tvAudio as the owner.
                cms.Show(tvAudio, e.X, e.Y);
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Disabling Play also unchecks it, which stops playback through CheckedChanged.
        /// </summary>
        private void btnPlay_EnabledChanged(object sender, System.EventArgs e)
        {
            if (!btnPlay.Enabled)
            {
                btnPlay.Checked = false;
            }
        }

        /// <summary>
        /// A double click toggles playback, but only on track nodes.
        /// </summary>
        private void tvAudio_DoubleClick(object sender, System.EventArgs e)
        {
            if (tvAudio.SelectedNode.ImageIndex == 1 || tvAudio.SelectedNode.ImageIndex == 2)
            {
                btnPlay.Checked = !btnPlay.Checked;
            }
        }

        /// <summary>
        /// Opens the playlist editor as a modal dialog and passes the path when a playlist is
        /// selected. Afterwards the whole tree is rebuilt so changes saved by the editor show up,
        /// which also clears any cut node.
        /// </summary>
        private void btnOpenPLEditor_Click(object sender, System.EventArgs e)
        {
            frmPlaylistEditor PLEditor = new frmPlaylistEditor();
            if (tvAudio.SelectedNode != null)
                if (tvAudio.SelectedNode.ImageIndex == 3)
                    PLEditor.m_strFileName = (string)tvAudio.SelectedNode.Tag;
            PLEditor.ShowDialog();
            PLEditor.Close();
            PLEditor.Dispose();
            tabManage_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Drag coordinates arrive in screen space and are converted to tree client space. A move
        /// is allowed only over a folder that is not the dragged node's current parent; anywhere
        /// else the effect stays None.
        /// </summary>
        private void tvAudio_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            TreeNode newSelected = ((TreeView)sender).GetNodeAt(((TreeView)sender).PointToClient(new Point(e.X, e.Y)));

            e.Effect = DragDropEffects.None;

            if (newSelected != null &&
                newSelected.ImageIndex == 0 &&  //drop only to folder
                DragNode != null && //has node, fo dragging
                newSelected != DragNode.Parent)  //node is not in this folder yet
                e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// WinForms raises DragDrop only where DragOver left a non-None effect, so newSelected is a
        /// folder other than the node's current parent. The move itself follows the same steps as
        /// btnPaste_Click: files on disk first, then the Tag, then the node's place in the tree.
        /// </summary>
        private void tvAudio_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            TreeNode newSelected = ((TreeView)sender).GetNodeAt(((TreeView)sender).PointToClient(new Point(e.X, e.Y)));

            if (newSelected != null && DragNode != null)
            {
                if (DragNode.ImageIndex == 3)
                {
                    try
                    {
                        System.IO.File.Move((string)DragNode.Tag,
                                            (string)newSelected.Tag + "\\" + System.IO.Path.GetFileName((string)DragNode.Tag));
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Can't move file!", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    DragNode.Tag = (string)newSelected.Tag + "\\" + System.IO.Path.GetFileName((string)DragNode.Tag);
                    DragNode.Parent.Nodes.RemoveAt(DragNode.Index);
                    newSelected.Nodes.Add(DragNode);
                    newSelected.Expand();
                    tvAudio.SelectedNode = DragNode;
                }
                else
                {
                    // Only tracks reach here, since MouseDown records only images 1 to 3 and 3 is
                    // handled above.
                    PPTAudioInfo aInfo = (PPTAudioInfo)DragNode.Tag;

                    try
                    {
                        if (System.IO.File.Exists((string)newSelected.Tag + "\\" + aInfo.m_strAudioFile))
                        {
                            System.IO.File.Delete((string)newSelected.Tag + "\\" + aInfo.m_strAudioFile);
                        }

                        System.IO.File.Move(aInfo.m_strLocation + "\\" + aInfo.m_strAudioFile, (string)newSelected.Tag + "\\" + aInfo.m_strAudioFile);

                        if (System.IO.File.Exists((string)newSelected.Tag + "\\" + aInfo.m_strInfoFile))
                        {
                            System.IO.File.Delete((string)newSelected.Tag + "\\" + aInfo.m_strInfoFile);
                        }
                        System.IO.File.Move(aInfo.m_strLocation + "\\" + aInfo.m_strInfoFile, (string)newSelected.Tag + "\\" + aInfo.m_strInfoFile);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Can't move file!", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    aInfo.m_strLocation = (string)newSelected.Tag;
                    DragNode.Tag = aInfo;
                    DragNode.Parent.Nodes.RemoveAt(DragNode.Index);
                    newSelected.Nodes.Add(DragNode);
                    newSelected.Expand();
                    tvAudio.SelectedNode = DragNode;
                }
            }
        }

        /// <summary>
        /// Records a track or playlist under the cursor as the drag candidate. Folders and error
        /// nodes are never recorded, so they cannot be dragged.
        /// </summary>
        private void tvAudio_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeNode newNode;

            newNode = tvAudio.GetNodeAt(e.X, e.Y);

            if (newNode != null)
            {
                if (newNode.ImageIndex == 1 || newNode.ImageIndex == 2 || newNode.ImageIndex == 3)
                {
                    DragNode = newNode;
                }
            }
        }

        /// <summary>
        /// With the left button held, DoDragDrop starts the drag and does not return until the drop
        /// or cancel. Moving without it clears the candidate, so a drag cannot start from an old
        /// mouse-down.
        /// </summary>
        private void tvAudio_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (DragNode != null)
                {
                    tvAudio.DoDragDrop(DragNode, DragDropEffects.Move);
                }
            }
            else
            {
                DragNode = null;
            }
        }

        /// <summary>
        /// Releases the designer components, such as the image list and tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The tab pages are added Playlists first, which gives it index 0, the
        /// value the delete handler's SelectedIndex &gt; 0 test depends on. The image list keys are
        /// set in the same order as the ImageIndex kinds used throughout the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmManageAudio));
            this.tabManage = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btnOpenPLEditor = new System.Windows.Forms.Button();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnPlay = new System.Windows.Forms.CheckBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnNewFolder = new System.Windows.Forms.Button();
            this.tvAudio = new System.Windows.Forms.TreeView();
            this.IL1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnCut = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.OFDialog = new System.Windows.Forms.OpenFileDialog();
            this.pnProgress = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.PictureBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabManage.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.pnProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // tabManage
            // 
            this.tabManage.Controls.Add(this.tabPage3);
            this.tabManage.Controls.Add(this.tabPage1);
            this.tabManage.Controls.Add(this.tabPage2);
            this.tabManage.Location = new System.Drawing.Point(1, 6);
            this.tabManage.Name = "tabManage";
            this.tabManage.SelectedIndex = 0;
            this.tabManage.Size = new System.Drawing.Size(368, 449);
            this.tabManage.TabIndex = 1;
            this.tabManage.SelectedIndexChanged += new System.EventHandler(this.tabManage_SelectedIndexChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.btnOpenPLEditor);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(360, 423);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Playlists";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // btnOpenPLEditor
            // 
            this.btnOpenPLEditor.Image = Resources.PlaylistEditor_Small;
            this.btnOpenPLEditor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpenPLEditor.Location = new System.Drawing.Point(6, 391);
            this.btnOpenPLEditor.Name = "btnOpenPLEditor";
            this.btnOpenPLEditor.Size = new System.Drawing.Size(124, 25);
            this.btnOpenPLEditor.TabIndex = 3;
            this.btnOpenPLEditor.Text = "Open Playlist Editor";
            this.btnOpenPLEditor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnOpenPLEditor, "Open Playlist Editor");
            this.btnOpenPLEditor.UseVisualStyleBackColor = true;
            this.btnOpenPLEditor.Click += new System.EventHandler(this.btnOpenPLEditor_Click);
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(360, 423);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Music";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(360, 423);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "SoundFX";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnPlay
            // 
            this.btnPlay.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnPlay.Enabled = false;
            this.btnPlay.Image = Resources.PlayButton;
            this.btnPlay.Location = new System.Drawing.Point(12, 418);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(25, 25);
            this.btnPlay.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnPlay, "Play selected");
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.CheckedChanged += new System.EventHandler(this.btnPlay_CheckedChanged);
            this.btnPlay.EnabledChanged += new System.EventHandler(this.btnPlay_EnabledChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.Image = Resources.RemoveFile;
            this.btnDelete.Location = new System.Drawing.Point(334, 418);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(25, 25);
            this.btnDelete.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnDelete, "Delete selected file or folder");
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnNewFolder
            // 
            this.btnNewFolder.Image = Resources.Folder1;
            this.btnNewFolder.Location = new System.Drawing.Point(253, 418);
            this.btnNewFolder.Name = "btnNewFolder";
            this.btnNewFolder.Size = new System.Drawing.Size(25, 25);
            this.btnNewFolder.TabIndex = 6;
            this.toolTip1.SetToolTip(this.btnNewFolder, "Create new folder");
            this.btnNewFolder.UseVisualStyleBackColor = true;
            this.btnNewFolder.Click += new System.EventHandler(this.btnNewFolder_Click);
            // 
            // tvAudio
            // 
            this.tvAudio.AllowDrop = true;
            this.tvAudio.HideSelection = false;
            this.tvAudio.ImageIndex = 0;
            this.tvAudio.ImageList = this.IL1;
            this.tvAudio.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
            this.tvAudio.Location = new System.Drawing.Point(12, 37);
            this.tvAudio.Name = "tvAudio";
            this.tvAudio.SelectedImageIndex = 0;
            this.tvAudio.ShowNodeToolTips = true;
            this.tvAudio.Size = new System.Drawing.Size(347, 375);
            this.tvAudio.TabIndex = 2;
            this.tvAudio.DoubleClick += new System.EventHandler(this.tvAudio_DoubleClick);
            this.tvAudio.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvAudio_DragDrop);
            this.tvAudio.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvAudio_AfterSelect);
            this.tvAudio.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvAudio_MouseMove);
            this.tvAudio.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvAudio_MouseDown);
            this.tvAudio.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvAudio_NodeMouseClick);
            this.tvAudio.DragOver += new System.Windows.Forms.DragEventHandler(this.tvAudio_DragOver);
            // 
            // IL1
            // 
            this.IL1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL1.ImageStream")));
            this.IL1.TransparentColor = System.Drawing.Color.Transparent;
            this.IL1.Images.SetKeyName(0, "Folder.ico");
            this.IL1.Images.SetKeyName(1, "AudioFile.ico");
            this.IL1.Images.SetKeyName(2, "SoundFile.ico");
            this.IL1.Images.SetKeyName(3, "PlaylistEditor_16.ico");
            this.IL1.Images.SetKeyName(4, "SoundFileErr.ico");
            this.IL1.Images.SetKeyName(5, "Delete_icon.ico");
            this.IL1.Images.SetKeyName(6, "Import_icon.ico");
            this.IL1.Images.SetKeyName(7, "Cut.png");
            this.IL1.Images.SetKeyName(8, "Paste.png");
            // 
            // btnPaste
            // 
            this.btnPaste.Enabled = false;
            this.btnPaste.Image = Resources.Paste;
            this.btnPaste.Location = new System.Drawing.Point(307, 418);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(25, 25);
            this.btnPaste.TabIndex = 60;
            this.toolTip1.SetToolTip(this.btnPaste, "Paste file into selected folder");
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // btnCut
            // 
            this.btnCut.Enabled = false;
            this.btnCut.Image = Resources.Cut;
            this.btnCut.Location = new System.Drawing.Point(280, 418);
            this.btnCut.Name = "btnCut";
            this.btnCut.Size = new System.Drawing.Size(25, 25);
            this.btnCut.TabIndex = 61;
            this.toolTip1.SetToolTip(this.btnCut, "Cut selected file");
            this.btnCut.UseVisualStyleBackColor = true;
            this.btnCut.Click += new System.EventHandler(this.btnCut_Click);
            // 
            // btnImport
            // 
            this.btnImport.ImageList = this.IL1;
            this.btnImport.ImageIndex = 6;
            this.btnImport.Location = new System.Drawing.Point(226, 418);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(25, 25);
            this.btnImport.TabIndex = 62;
            this.toolTip1.SetToolTip(this.btnImport, "Import files into selected folder");
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // OFDialog
            // 
            this.OFDialog.Multiselect = true;
            // 
            // pnProgress
            // 
            this.pnProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnProgress.Controls.Add(this.label4);
            this.pnProgress.Controls.Add(this.pbProgress);
            this.pnProgress.Location = new System.Drawing.Point(104, 192);
            this.pnProgress.Name = "pnProgress";
            this.pnProgress.Size = new System.Drawing.Size(171, 83);
            this.pnProgress.TabIndex = 59;
            this.pnProgress.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label4.Location = new System.Drawing.Point(62, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Copying";
            // 
            // pbProgress
            // 
            this.pbProgress.Image = Resources.status_anim;
            this.pbProgress.InitialImage = null;
            this.pbProgress.Location = new System.Drawing.Point(40, 53);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(91, 11);
            this.pbProgress.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbProgress.TabIndex = 7;
            this.pbProgress.TabStop = false;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(288, 460);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmManageAudio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(371, 489);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnCut);
            this.Controls.Add(this.btnPaste);
            this.Controls.Add(this.btnNewFolder);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pnProgress);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.tvAudio);
            this.Controls.Add(this.tabManage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmManageAudio";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LORNENOR Manage Playlists, Music and SoundFX";
            this.Load += new System.EventHandler(this.frmManageAudio_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmManageAudio_FormClosing);
            this.tabManage.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.pnProgress.ResumeLayout(false);
            this.pnProgress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
