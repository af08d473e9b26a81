/*
 * Builds a playlist from the Music folder under the media location: the tree on the left lists
 * folders and tracks, and picked tracks are appended to m_clsPlayList and edited there in place.
 * Load builds the tree, reads m_strFileName if the caller set it, and fills the name, loop,
 * shuffle and track controls from the playlist. lbTracks and m_clsPlayList.AudioList share
 * indexes, so every change to the list is followed by FillTrackList, which rebuilds the box and
 * reselects an item. Two handlers, guarded by m_bFilling, keep the track controls and the selected
 * item in step. Nothing reaches disk until Save.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PPAudio.Properties;

namespace PPAudio
{
    /// <summary>
    /// Creates or edits a playlist file of the Music library. With m_strFileName set (Manage audio)
    /// the form opens that playlist and saves back to it; without it (toolbar) it starts a new one,
    /// which Save writes as MediaLocation\Playlists\&lt;name&gt;.str123PPTPlaylistExt.
    /// </summary>
    internal class frmPlaylistEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owns toolTip1, so Dispose releases it with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TreeView tvMusic;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.ListBox lbTracks;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.CheckBox chkLoop;
        private System.Windows.Forms.CheckBox chkShuffle;
        private System.Windows.Forms.GroupBox gbTrack;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudRepeat;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nudVolume;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkFadeIn;
        private System.Windows.Forms.NumericUpDown nudFadeInDuration;
        private System.Windows.Forms.NumericUpDown nudFadeInLevel;
        private System.Windows.Forms.CheckBox chkFadeOut;
        private System.Windows.Forms.NumericUpDown nudFadeOutDuration;
        private System.Windows.Forms.NumericUpDown nudFadeOutLevel;
        private System.Windows.Forms.CheckBox chkCrossFade;
        private System.Windows.Forms.CheckBox chkPanIn;
        private System.Windows.Forms.NumericUpDown nudPanInDuration;
        private System.Windows.Forms.ComboBox cbPanInDirection;
        private System.Windows.Forms.CheckBox chkPanOut;
        private System.Windows.Forms.NumericUpDown nudPanOutDuration;
        private System.Windows.Forms.ComboBox cbPanOutDirection;
        private System.Windows.Forms.CheckBox chkPanWhole;
        private System.Windows.Forms.ComboBox cbPanWholeDirection;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Playlist file to open and save to; empty for a new playlist. Set by Save once a new
        /// playlist has been written.
        /// </summary>
        public string m_strFileName;

        /// <summary>
        /// The playlist being edited. lbTracks lists AudioList in the same order.
        /// </summary>
        private AudioPlayList m_clsPlayList;

        /// <summary>
        /// Set while the track controls are filled from an item, so their change handler does not
        /// write the values back.
        /// </summary>
        private bool m_bFilling;

        /// <summary>
        /// Callers set the public m_strFileName after construction and before showing the form,
        /// because only Load reads it.
        /// </summary>
        public frmPlaylistEditor()
        {
            InitializeComponent();
            m_strFileName = "";
            m_clsPlayList = new AudioPlayList();
            m_bFilling = false;
        }

        /// <summary>
        /// Adds the sub-folders of strPath under root, then the music tracks whose info file
        /// ReadAudioXML accepts (ReadPlayList would skip the others). Track nodes hold their
        /// PPTAudioInfo in Tag.
        /// </summary>
        private void FillTree(TreeNode root, string strPath)
        {
            // Recurses depth first, so folders come before tracks at every level, each in the
            // order the file system returns them.
            foreach (string dir in Directory.GetDirectories(strPath))
            {
                TreeNode newNode = root.Nodes.Add(Path.GetFileName(dir));
                FillTree(newNode, strPath + "\\" + Path.GetFileName(dir));
            }

            foreach (string file in Directory.GetFiles(strPath, "*." + Resources.str123PPTAudioExt))
            {
                // A track whose info file ReadAudioXML rejects gets no node, so it can never be
                // added from this tree.
                PPTAudioInfo aInfo = new PPTAudioInfo(strPath, Path.GetFileName(file), true);
                if (!aInfo.ReadAudioXML())
                    continue;
                TreeNode newNode = root.Nodes.Add(aInfo.m_strName);
                newNode.Tag = aInfo;
            }
        }

        private void frmPlaylistEditor_Load(object sender, System.EventArgs e)
        {
            // If the library can't be read, the error is logged when a log exists and shown.
            // Loading continues, so the playlist can still be edited with a partial or empty tree.
            try
            {
                TreeNode root = tvMusic.Nodes.Add("Music");
                FillTree(root, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Music");
                root.Expand();
            }
            catch (Exception ex)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("PlaylistEditor_Load", ex);
                MessageBox.Show("Can't read the music library.\r\n" + ex.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // An empty or null name means a new playlist, which keeps the defaults of the
            // AudioPlayList made in the constructor.
            if (m_strFileName != null && m_strFileName != "")
            {
                try
                {
                    m_clsPlayList.ReadPlayList(m_strFileName);
                    // Tracks that could not be loaded are left out; Save writes the list without them.
                    if (m_clsPlayList.bLoadingErrors)
                        MessageBox.Show(m_clsPlayList.strErrDescriptions, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    // An unreadable playlist starts empty; Save writes over the same file.
                    m_clsPlayList = new AudioPlayList();
                    MessageBox.Show(ex.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // This runs on every path, including after a failed read, so the controls always
            // reflect whatever m_clsPlayList now holds.
            txtName.Text = m_clsPlayList.strName;
            chkLoop.Checked = m_clsPlayList.Loop;
            chkShuffle.Checked = m_clsPlayList.Shuffle;
            FillTrackList(0);
        }

        /// <summary>
        /// Rebuilds lbTracks from AudioList and selects nSelect (or the last item).
        /// </summary>
        private void FillTrackList(int nSelect)
        {
            // Items.Clear drops the selection, and each entry is rebuilt as "name (duration)" in
            // AudioList order.
            lbTracks.Items.Clear();
            foreach (AudioPlayListItem ple in m_clsPlayList.AudioList)
            {
                lbTracks.Items.Add(ple.ai.m_strName + " (" + ple.ai.GetDurationString() + ")");
            }
            // Clamps to the last item, for example after removing the last of three tracks, where
            // 2 becomes 1. With an empty list it gives -1, which clears the selection.
            if (nSelect >= lbTracks.Items.Count)
                nSelect = lbTracks.Items.Count - 1;
            lbTracks.SelectedIndex = nSelect;
            // Called directly so the buttons and track controls are refreshed on every rebuild,
            // not only when setting SelectedIndex raises the event.
            lbTracks_SelectedIndexChanged(null, null);
        }

        private void tvMusic_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Folder nodes and the root have no PPTAudioInfo in Tag, so only track nodes enable
            // the button.
            btnAdd.Enabled = tvMusic.SelectedNode != null && tvMusic.SelectedNode.Tag is PPTAudioInfo;
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            // The tree's DoubleClick also calls this handler, so double-clicking a folder must do
            // nothing.
            if (tvMusic.SelectedNode == null || !(tvMusic.SelectedNode.Tag is PPTAudioInfo))
                return;

            // The constructor with the track sets the default durations from the track's length.
            m_clsPlayList.AudioList.Add(new AudioPlayListItem((PPTAudioInfo)tvMusic.SelectedNode.Tag));
            FillTrackList(m_clsPlayList.AudioList.Count - 1);
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            // After removal, FillTrackList keeps the same index, which selects the next track, or
            // the new last one when the removed track was at the end.
            int nSel = lbTracks.SelectedIndex;
            if (nSel < 0)
                return;
            m_clsPlayList.AudioList.RemoveAt(nSel);
            FillTrackList(nSel);
        }

        private void btnUp_Click(object sender, System.EventArgs e)
        {
            int nSel = lbTracks.SelectedIndex;
            // Index 0 cannot move up, and -1 means nothing is selected. Example: index 2 is taken
            // out and reinserted at 1, and the selection follows it to 1.
            if (nSel < 1)
                return;
            AudioPlayListItem ple = m_clsPlayList.AudioList[nSel];
            m_clsPlayList.AudioList.RemoveAt(nSel);
            m_clsPlayList.AudioList.Insert(nSel - 1, ple);
            FillTrackList(nSel - 1);
        }

        private void btnDown_Click(object sender, System.EventArgs e)
        {
            int nSel = lbTracks.SelectedIndex;
            // The last item (Count - 1) cannot move down, which mirrors the btnDown.Enabled rule
            // in lbTracks_SelectedIndexChanged.
            if (nSel < 0 || nSel >= m_clsPlayList.AudioList.Count - 1)
                return;
            AudioPlayListItem ple = m_clsPlayList.AudioList[nSel];
            m_clsPlayList.AudioList.RemoveAt(nSel);
            m_clsPlayList.AudioList.Insert(nSel + 1, ple);
            FillTrackList(nSel + 1);
        }

        private static void SetValue(NumericUpDown nud, int nValue)
        {
            // Clamps into the control's range, since setting a value outside it would throw. A
            // stored volume of 150 shows as 100, and a repeat count of 0 shows as 1.
            nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, nValue));
        }

        /// <summary>
        /// Shows the selected item's values in the track controls.
        /// </summary>
        private void lbTracks_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The button and group states are set before the early return, so an empty list still
            // disables them.
            int nSel = lbTracks.SelectedIndex;
            btnRemove.Enabled = nSel >= 0;
            btnUp.Enabled = nSel > 0;
            btnDown.Enabled = nSel >= 0 && nSel < lbTracks.Items.Count - 1;
            gbTrack.Enabled = nSel >= 0;
            if (nSel < 0)
                return;

            AudioPlayListItem ple = m_clsPlayList.AudioList[nSel];
            // Each assignment below raises its control's change event, and the flag makes
            // TrackSetting_Changed ignore those events.
            m_bFilling = true;
            SetValue(nudRepeat, ple.RepeatCounter);
            SetValue(nudVolume, ple.Volume);
            chkFadeIn.Checked = ple.FadeInEnabled;
            SetValue(nudFadeInDuration, ple.FadeInDuration);
            SetValue(nudFadeInLevel, ple.FadeInLevel);
            chkFadeOut.Checked = ple.FadeOutEnabled;
            SetValue(nudFadeOutDuration, ple.FadeOutDuration);
            SetValue(nudFadeOutLevel, ple.FadeOutLevel);
            chkCrossFade.Checked = ple.CrossFadeEnabled;
            chkPanIn.Checked = ple.PanInEnabled;
            SetValue(nudPanInDuration, ple.PanInDuration);
            // A stored direction that matches neither combo item gives -1 and an empty combo.
            // TrackSetting_Changed then leaves that direction untouched.
            cbPanInDirection.SelectedIndex = cbPanInDirection.Items.IndexOf(ple.PanInDirection);
            chkPanOut.Checked = ple.PanOutEnabled;
            SetValue(nudPanOutDuration, ple.PanOutDuration);
            cbPanOutDirection.SelectedIndex = cbPanOutDirection.Items.IndexOf(ple.PanOutDirection);
            chkPanWhole.Checked = ple.PanWholeEnabled;
            cbPanWholeDirection.SelectedIndex = cbPanWholeDirection.Items.IndexOf(ple.PanWholeDirection);
            m_bFilling = false;
        }

        /// <summary>
        /// Every track control is wired here: the selected item takes all their values.
        /// </summary>
        private void TrackSetting_Changed(object sender, System.EventArgs e)
        {
            // Every control is copied back at once, so a value clamped by SetValue is written to
            // the item as soon as any other setting of that track changes.
            if (m_bFilling || lbTracks.SelectedIndex < 0)
                return;

            AudioPlayListItem ple = m_clsPlayList.AudioList[lbTracks.SelectedIndex];
            ple.RepeatCounter = (int)nudRepeat.Value;
            ple.Volume = (int)nudVolume.Value;
            ple.FadeInEnabled = chkFadeIn.Checked;
            ple.FadeInDuration = (int)nudFadeInDuration.Value;
            ple.FadeInLevel = (int)nudFadeInLevel.Value;
            ple.FadeOutEnabled = chkFadeOut.Checked;
            ple.FadeOutDuration = (int)nudFadeOutDuration.Value;
            ple.FadeOutLevel = (int)nudFadeOutLevel.Value;
            ple.CrossFadeEnabled = chkCrossFade.Checked;
            ple.PanInEnabled = chkPanIn.Checked;
            ple.PanInDuration = (int)nudPanInDuration.Value;
            // With no combo selection, the item keeps its existing direction string instead of
            // taking null.
            if (cbPanInDirection.SelectedIndex >= 0)
                ple.PanInDirection = (string)cbPanInDirection.SelectedItem;
            ple.PanOutEnabled = chkPanOut.Checked;
            ple.PanOutDuration = (int)nudPanOutDuration.Value;
            if (cbPanOutDirection.SelectedIndex >= 0)
                ple.PanOutDirection = (string)cbPanOutDirection.SelectedItem;
            ple.PanWholeEnabled = chkPanWhole.Checked;
            if (cbPanWholeDirection.SelectedIndex >= 0)
                ple.PanWholeDirection = (string)cbPanWholeDirection.SelectedItem;
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // The trimmed name is what gets saved. It is checked before anything else because a
            // new playlist uses it as its file name.
            string strName = txtName.Text.Trim();
            // The name is also the file name of a new playlist.
            if (strName == "" || strName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || strName.IndexOf('\\') >= 0)
            {
                MessageBox.Show("Please enter a playlist name that can be used as a file name.", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // ReadPlayList refuses a playlist without tracks.
            if (m_clsPlayList.AudioList.Count == 0)
            {
                MessageBox.Show("Please add at least one music track to the playlist.", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            m_clsPlayList.strName = strName;
            m_clsPlayList.Loop = chkLoop.Checked;
            m_clsPlayList.Shuffle = chkShuffle.Checked;

            // An existing file is saved back to its own path, so renaming the playlist does not
            // rename or move the file.
            string strFile = m_strFileName;
            if (strFile == null || strFile == "")
            {
                // For a name of "Party" this is MediaLocation\Playlists\Party. followed by
                // Resources.str123PPTPlaylistExt.
                strFile = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists\\" + strName + "." + Resources.str123PPTPlaylistExt;
                if (File.Exists(strFile))
                {
                    if (MessageBox.Show("A playlist file named \"" + strName + "\" already exists.\r\nDo you want to replace it?", Resources.strAppName,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                }
            }

            // On failure, m_strFileName is left unchanged, so the next Save rebuilds the path and
            // asks again about replacing it.
            if (!m_clsPlayList.SavePlayList(strFile))
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogEvent("PlaylistEditor_btnSave_Click: " + m_clsPlayList.strErrDescriptions);
                MessageBox.Show(m_clsPlayList.strErrDescriptions, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // After a first successful save, later saves go to this file without the replace
            // prompt.
            m_strFileName = strFile;
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // The form closes without saving, so edits made since the last Save are dropped.
            // Escape does the same through CancelButton.
            Close();
        }

        /// <summary>
        /// Releases the components container, and with it the tooltip, before the base form
        /// disposes its controls.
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
        /// Ranges are fixed here, and SetValue clamps stored values into them: repeat 1 to 99,
        /// volume and levels 0 to 100, durations 1 to 3600 seconds.
        /// </summary>
        private static NumericUpDown NewNumeric(Point ptLocation, int nMin, int nMax, string strName)
        {
            NumericUpDown nud = new NumericUpDown();
            nud.Location = ptLocation;
            nud.Minimum = nMin;
            nud.Maximum = nMax;
            nud.Name = strName;
            nud.Size = new System.Drawing.Size(55, 20);
            return nud;
        }

        private static CheckBox NewCheck(Point ptLocation, string strText, string strName)
        {
            CheckBox chk = new CheckBox();
            chk.AutoSize = true;
            chk.Location = ptLocation;
            chk.Name = strName;
            chk.Text = strText;
            chk.UseVisualStyleBackColor = true;
            return chk;
        }

        /// <summary>
        /// DropDownList allows only these two strings. lbTracks_SelectedIndexChanged looks them up
        /// with IndexOf, and TrackSetting_Changed stores them back exactly as shown.
        /// </summary>
        private static ComboBox NewDirection(Point ptLocation, string strName)
        {
            ComboBox cb = new ComboBox();
            cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cb.Items.AddRange(new object[] { "Right to Left", "Left to Right" });
            cb.Location = ptLocation;
            cb.Name = strName;
            cb.Size = new System.Drawing.Size(95, 21);
            return cb;
        }

        /// <summary>
        /// Builds the layout and wires every track control to TrackSetting_Changed. Enter triggers
        /// Save through AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.tvMusic = new System.Windows.Forms.TreeView();
            this.btnAdd = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lbTracks = new System.Windows.Forms.ListBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.chkLoop = NewCheck(new System.Drawing.Point(294, 388), "Loop playlist", "chkLoop");
            this.chkShuffle = NewCheck(new System.Drawing.Point(400, 388), "Shuffle", "chkShuffle");
            this.gbTrack = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudRepeat = NewNumeric(new System.Drawing.Point(100, 22), 1, 99, "nudRepeat");
            this.label4 = new System.Windows.Forms.Label();
            this.nudVolume = NewNumeric(new System.Drawing.Point(100, 52), 0, 100, "nudVolume");
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.chkFadeIn = NewCheck(new System.Drawing.Point(10, 102), "Fade in", "chkFadeIn");
            this.nudFadeInDuration = NewNumeric(new System.Drawing.Point(100, 100), 1, 3600, "nudFadeInDuration");
            this.nudFadeInLevel = NewNumeric(new System.Drawing.Point(165, 100), 0, 100, "nudFadeInLevel");
            this.chkFadeOut = NewCheck(new System.Drawing.Point(10, 132), "Fade out", "chkFadeOut");
            this.nudFadeOutDuration = NewNumeric(new System.Drawing.Point(100, 130), 1, 3600, "nudFadeOutDuration");
            this.nudFadeOutLevel = NewNumeric(new System.Drawing.Point(165, 130), 0, 100, "nudFadeOutLevel");
            this.chkCrossFade = NewCheck(new System.Drawing.Point(10, 162), "Cross-fade into the next track", "chkCrossFade");
            this.chkPanIn = NewCheck(new System.Drawing.Point(10, 192), "Pan in", "chkPanIn");
            this.nudPanInDuration = NewNumeric(new System.Drawing.Point(100, 190), 1, 3600, "nudPanInDuration");
            this.cbPanInDirection = NewDirection(new System.Drawing.Point(165, 190), "cbPanInDirection");
            this.chkPanOut = NewCheck(new System.Drawing.Point(10, 222), "Pan out", "chkPanOut");
            this.nudPanOutDuration = NewNumeric(new System.Drawing.Point(100, 220), 1, 3600, "nudPanOutDuration");
            this.cbPanOutDirection = NewDirection(new System.Drawing.Point(165, 220), "cbPanOutDirection");
            this.chkPanWhole = NewCheck(new System.Drawing.Point(10, 252), "Pan whole", "chkPanWhole");
            this.cbPanWholeDirection = NewDirection(new System.Drawing.Point(165, 250), "cbPanWholeDirection");
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbTrack.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Text = "Music library:";
            // 
            // tvMusic
            // 
            this.tvMusic.HideSelection = false;
            this.tvMusic.Location = new System.Drawing.Point(12, 28);
            this.tvMusic.Name = "tvMusic";
            this.tvMusic.Size = new System.Drawing.Size(230, 400);
            this.tvMusic.TabIndex = 1;
            this.tvMusic.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMusic_AfterSelect);
            this.tvMusic.DoubleClick += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(248, 180);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(40, 25);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = ">>";
            this.toolTip1.SetToolTip(this.btnAdd, "Add the selected music track to the playlist");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(294, 9);
            this.label2.Name = "label2";
            this.label2.Text = "Playlist name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(294, 28);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(200, 20);
            this.txtName.TabIndex = 3;
            // 
            // lbTracks
            // 
            this.lbTracks.Location = new System.Drawing.Point(294, 54);
            this.lbTracks.Name = "lbTracks";
            this.lbTracks.Size = new System.Drawing.Size(200, 290);
            this.lbTracks.TabIndex = 4;
            this.lbTracks.SelectedIndexChanged += new System.EventHandler(this.lbTracks_SelectedIndexChanged);
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(294, 352);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(50, 25);
            this.btnUp.TabIndex = 5;
            this.btnUp.Text = "Up";
            this.toolTip1.SetToolTip(this.btnUp, "Move the selected track up");
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(350, 352);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(50, 25);
            this.btnDown.TabIndex = 6;
            this.btnDown.Text = "Down";
            this.toolTip1.SetToolTip(this.btnDown, "Move the selected track down");
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = Resources.RemoveFile;
            this.btnRemove.Location = new System.Drawing.Point(469, 352);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(25, 25);
            this.btnRemove.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnRemove, "Remove the selected track from the playlist");
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // gbTrack
            // 
            this.gbTrack.Controls.Add(this.label3);
            this.gbTrack.Controls.Add(this.nudRepeat);
            this.gbTrack.Controls.Add(this.label4);
            this.gbTrack.Controls.Add(this.nudVolume);
            this.gbTrack.Controls.Add(this.label5);
            this.gbTrack.Controls.Add(this.label6);
            this.gbTrack.Controls.Add(this.chkFadeIn);
            this.gbTrack.Controls.Add(this.nudFadeInDuration);
            this.gbTrack.Controls.Add(this.nudFadeInLevel);
            this.gbTrack.Controls.Add(this.chkFadeOut);
            this.gbTrack.Controls.Add(this.nudFadeOutDuration);
            this.gbTrack.Controls.Add(this.nudFadeOutLevel);
            this.gbTrack.Controls.Add(this.chkCrossFade);
            this.gbTrack.Controls.Add(this.chkPanIn);
            this.gbTrack.Controls.Add(this.nudPanInDuration);
            this.gbTrack.Controls.Add(this.cbPanInDirection);
            this.gbTrack.Controls.Add(this.chkPanOut);
            this.gbTrack.Controls.Add(this.nudPanOutDuration);
            this.gbTrack.Controls.Add(this.cbPanOutDirection);
            this.gbTrack.Controls.Add(this.chkPanWhole);
            this.gbTrack.Controls.Add(this.cbPanWholeDirection);
            this.gbTrack.Location = new System.Drawing.Point(504, 22);
            this.gbTrack.Name = "gbTrack";
            this.gbTrack.Size = new System.Drawing.Size(270, 285);
            this.gbTrack.TabIndex = 10;
            this.gbTrack.TabStop = false;
            this.gbTrack.Text = "Selected track";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 24);
            this.label3.Name = "label3";
            this.label3.Text = "Repeat:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 54);
            this.label4.Name = "label4";
            this.label4.Text = "Volume (%):";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(100, 80);
            this.label5.Name = "label5";
            this.label5.Text = "Seconds";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(165, 80);
            this.label6.Name = "label6";
            this.label6.Text = "Level (%) / direction";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(618, 405);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 20;
            this.btnSave.Text = "&Save";
            this.toolTip1.SetToolTip(this.btnSave, "Save the playlist file");
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(699, 405);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 21;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // track controls all write the selected item
            // 
            this.nudRepeat.ValueChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.nudVolume.ValueChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.chkFadeIn.CheckedChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.nudFadeInDuration.ValueChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.nudFadeInLevel.ValueChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.chkFadeOut.CheckedChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.nudFadeOutDuration.ValueChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.nudFadeOutLevel.ValueChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.chkCrossFade.CheckedChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.chkPanIn.CheckedChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.nudPanInDuration.ValueChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.cbPanInDirection.SelectedIndexChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.chkPanOut.CheckedChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.nudPanOutDuration.ValueChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.cbPanOutDirection.SelectedIndexChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.chkPanWhole.CheckedChanged += new System.EventHandler(this.TrackSetting_Changed);
            this.cbPanWholeDirection.SelectedIndexChanged += new System.EventHandler(this.TrackSetting_Changed);
            // 
            // frmPlaylistEditor
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(786, 440);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tvMusic);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lbTracks);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.chkLoop);
            this.Controls.Add(this.chkShuffle);
            this.Controls.Add(this.gbTrack);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPlaylistEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LORNENOR Playlist Editor";
            this.Load += new System.EventHandler(this.frmPlaylistEditor_Load);
            this.gbTrack.ResumeLayout(false);
            this.gbTrack.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
