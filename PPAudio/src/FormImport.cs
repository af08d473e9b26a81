/*
 * A dialog that takes a source folder, lists the importable media of one kind, and copies the
 * checked files to a chosen destination. Choosing a source refills the list. Choosing a
 * destination rewrites the displayed token into the real path kept in m_strLocation. Playlists are
 * imported inline, while tracks go to a worker thread that a one-second timer watches; as long as
 * that timer exists, the form refuses to close. In the Lite edition, the counters are checked
 * before the copy and reduced after it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PPAudio.Properties;

namespace PPAudio
{
    /// <summary>
    /// Imports professional LORNENOR media of one kind ("Music", "SoundFX" or "Playlists") from a
    /// folder the user picks (a download or a disc) into MediaLocation\kind or one of its
    /// sub-folders. Tracks and sound effects are copied with their info files on a worker thread
    /// (PPTAudioInfo.ImportAudioInThread); playlists go through MusicPlaylistImporter, which also
    /// copies their tracks. The Lite counters are checked and reduced the way the Manage audio
    /// import does.
    /// </summary>
    internal class FormImport : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtSource;
        private System.Windows.Forms.Button btnSource;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView lstMedia;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label lbSkipped;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtLocation;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Panel pnProgress;
        private System.Windows.Forms.Label lbStatusText;
        private System.Windows.Forms.PictureBox pbProgress;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.FolderBrowserDialog fbdSource;

        private string m_strType;           // "Music", "SoundFX" or "Playlists"
        private string m_strRootFolder;     // MediaLocation\<m_strType>
        private string m_strRootToken;      // display token that stands for m_strRootFolder
        private string m_strExt;            // info file extension of this kind, without the dot
        private string m_strLocation;       // real destination folder
        /// <summary>
        /// This is non-null only from the worker's start until the tick that sees the worker
        /// stopped; FormImport_FormClosing relies on that.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        private Thread m_Thread;
        /// <summary>
        /// Shared with the worker: it carries the destination and the file list in, and carries
        /// bSuccess, ErrorMessage and nActualImported back. m_timer_Tick reads those only after the
        /// thread has stopped.
        /// </summary>
        private ThImportAudioData ThreadUserData;

        public FormImport(string strType)
        {
            InitializeComponent();

            m_strType = strType;
            m_strRootFolder = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\" + strType;
            if (strType == "Music")
            {
                m_strRootToken = Resources.strAudioPath;
                m_strExt = Resources.str123PPTAudioExt;
                this.Text = "Import LORNENOR Music";
            }
            else if (strType == "SoundFX")
            {
                m_strRootToken = Resources.strSoundEffectsPath;
                m_strExt = Resources.str123PPTSoundExt;
                this.Text = "Import LORNENOR SoundFX";
            }
            else
            {
                m_strRootToken = Resources.strPlayListsPath;
                m_strExt = Resources.str123PPTPlaylistExt;
                this.Text = "Import LORNENOR Playlists";
            }
            // This is set after m_strRootToken and m_strRootFolder because the assignment fires
            // txtLocation_TextChanged. That handler then starts m_strLocation off as the root
            // folder.
            txtLocation.Text = m_strRootToken;
        }

        /// <summary>
        /// The text box shows the display token in place of the real root, as the converter does.
        /// </summary>
        private void txtLocation_TextChanged(object sender, EventArgs e)
        {
            // Every occurrence of the token is replaced. With token T and root R =
            // MediaLocation\Music, "T\Pop" becomes "R\Pop".
            m_strLocation = txtLocation.Text.Replace(m_strRootToken, m_strRootFolder);
        }

        private void btnSource_Click(object sender, EventArgs e)
        {
            fbdSource.Description = "Select the folder that holds the LORNENOR media to import.";
            // The browser starts at the current source. A chosen folder goes into the read-only
            // text box, and its TextChanged event refills the list.
            fbdSource.SelectedPath = txtSource.Text;
            if (fbdSource.ShowDialog(this) == DialogResult.OK)
                txtSource.Text = fbdSource.SelectedPath;
        }

        private void txtSource_TextChanged(object sender, EventArgs e)
        {
            FillList();
        }

        /// <summary>
        /// Lists the info files of this kind found in the source folder and its sub-folders. Only
        /// files that can be imported are listed: tracks and sound effects that ReadAudioXML
        /// accepts, playlists that read without missing tracks. The rest are only counted.
        /// </summary>
        private void FillList()
        {
            int nSkipped = 0;

            lstMedia.Items.Clear();
            lbSkipped.Text = "";
            // An empty or missing source leaves the list empty and turns Import off.
            if (txtSource.Text == "" || !Directory.Exists(txtSource.Text))
            {
                btnImport.Enabled = false;
                return;
            }

            // The search covers all sub-folders, so the list can mix files from several levels;
            // the second column shows where each one came from.
            foreach (string strFile in Directory.GetFiles(txtSource.Text, "*." + m_strExt, SearchOption.AllDirectories))
            {
                string strName;
                if (m_strType == "Playlists")
                {
                    AudioPlayList pl = new AudioPlayList();
                    try
                    {
                        // Any exception while reading counts the file as skipped; the scan still
                        // goes on to the next file.
                        pl.ReadPlayList(strFile);
                    }
                    catch (Exception)
                    {
                        nSkipped++;
                        continue;
                    }
                    // A playlist with loading errors is skipped only when it is missing files. One
                    // with errors but no missing files is still listed.
                    if (pl.bLoadingErrors && pl.slMissedFiles.Count > 0)
                    {
                        nSkipped++;
                        continue;
                    }
                    strName = pl.strName;
                }
                else
                {
                    // The last argument is true for music tracks and false for sound effects.
                    PPTAudioInfo ai = new PPTAudioInfo(Path.GetDirectoryName(strFile), Path.GetFileName(strFile), m_strType == "Music");
                    if (!ai.ReadAudioXML())
                    {
                        nSkipped++;
                        continue;
                    }
                    strName = ai.m_strName;
                }
                ListViewItem lvi = lstMedia.Items.Add(strName);
                // Example: source D:\Media and file D:\Media\Pop\a.x give "Pop\a.x". The full path
                // stays in Tag for the import.
                lvi.SubItems.Add(strFile.Substring(txtSource.Text.Length).TrimStart('\\', '/'));
                lvi.Tag = strFile;
                // Every listed file starts out checked.
                lvi.Checked = true;
            }

            if (nSkipped > 0)
                lbSkipped.Text = nSkipped.ToString() + " file(s) in this folder cannot be imported.";
            // Import stays off when nothing importable was found.
            btnImport.Enabled = lstMedia.Items.Count > 0;
        }

        /// <summary>
        /// The destination picker is rooted at MediaLocation\kind, as in the converter.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            frmLocation dlgLocation = new frmLocation();
            dlgLocation.RootFolder = m_strRootFolder;
            dlgLocation.RootNickName = m_strType;
            dlgLocation.SelectedPath = m_strLocation;
            // This lines up the dialog's right edge with the button's right edge: X = button X −
            // dialog width + button width, in groupBox3 coordinates. The point is then converted
            // to screen coordinates through the button's parent.
            dlgLocation.ptLocation = new System.Drawing.Point(btnBrowse.Location.X - dlgLocation.Width + btnBrowse.Width,
                btnBrowse.Location.Y);
            dlgLocation.ptLocation = btnBrowse.Parent.PointToScreen(dlgLocation.ptLocation);

            if (dlgLocation.ShowDialog(this) == DialogResult.OK)
                txtLocation.Text = dlgLocation.SelectedPath.Replace(m_strRootFolder, m_strRootToken);

            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            dlgLocation.Dispose();
        }

        /// <summary>
        /// Lite: choosing more files than the counter allows offers the upgrade and imports
        /// nothing; otherwise the user confirms first. Tracks and sound effects are then copied on
        /// a worker thread and m_timer_Tick finishes; playlists are imported here.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            // The Tags of the checked items hold full source paths, in list order.
            string[] saFiles = new string[lstMedia.CheckedItems.Count];
            for (int i = 0; i < saFiles.Length; i++)
                saFiles[i] = (string)lstMedia.CheckedItems[i].Tag;
            if (saFiles.Length == 0)
            {
                MessageBox.Show("Select the media to import.", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The Lite check runs before any copying, so a refusal leaves both the files and the
            // counters unchanged.
            if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite" && !CheckLiteCounter(saFiles.Length))
                return;

            if (m_strType == "Playlists")
            {
                int nActuallyImported = 0;
                string strErrors = "";
                // Playlists are imported one by one on the UI thread. A failure is recorded and
                // the next file still runs.
                this.Cursor = Cursors.WaitCursor;
                foreach (string strFile in saFiles)
                {
                    string strError = "";
                    if (MusicPlaylistImporter.Import(strFile, m_strLocation, ref strError))
                        nActuallyImported++;
                    else
                        strErrors += "\r\n" + strError;
                }
                this.Cursor = Cursors.Default;

                // Only playlists actually imported count against the Lite limit.
                if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
                {
                    Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter -= nActuallyImported;
                    Globals.ThisAddIn.m_clsEditionControl.UpdateLiteCounters();
                }

                // On any error, the form stays open and the successful imports have already been
                // counted. Only a run with no errors reports completion and hides the form.
                if (strErrors != "")
                {
                    MessageBox.Show("Error during importing playlists:" + strErrors, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                MessageBox.Show(this, "Import complete.", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Hide();
                return;
            }

            // Turning off Close here, together with the timer created below, keeps the form open
            // and the selection fixed until the worker ends.
            pnProgress.Visible = true;
            pnProgress.BringToFront();
            btnImport.Enabled = false;
            btnClose.Enabled = false;

            // The worker gets ThreadUserData as its single object argument and writes its results
            // back into it.
            m_Thread = new Thread(PPTAudioInfo.ImportAudioInThread);
            ThreadUserData = new ThImportAudioData(m_strLocation, saFiles);
            m_Thread.Start(ThreadUserData);

            // A Windows Forms timer ticks on the form's own thread, so m_timer_Tick can update
            // controls directly.
            m_timer = new System.Windows.Forms.Timer();
            m_timer.Tick += new EventHandler(m_timer_Tick);
            m_timer.Interval = 1000;
            m_timer.Start();
        }

        /// <summary>
        /// The Lite checks of the Manage audio import: more files than remain offers the upgrade
        /// and refuses; otherwise the user is asked to continue.
        /// </summary>
        private bool CheckLiteCounter(int nFiles)
        {
            int nCounter;
            string strWhat, strOne, strURL;
            if (m_strType == "Music")
            {
                nCounter = Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter;
                strWhat = "music tracks";
                strOne = "music track";
                strURL = Resources.strURLToImportPM;
            }
            else if (m_strType == "SoundFX")
            {
                nCounter = Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter;
                strWhat = "sound effects";
                strOne = "sound effect";
                strURL = Resources.strURLToImportPSFX;
            }
            else
            {
                nCounter = Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter;
                strWhat = "music playlists";
                strOne = "music playlist";
                strURL = Resources.strURLToImportPPL;
            }

            // nCounter is the number of imports still allowed out of 3: 2 means one has been
            // imported and 1 means two have. At 3 or 0, no count sentence is added.
            string strMsg = "The LORNENOR Music & SoundFX Studio Lite Edition allows you to import up to 3 " + strWhat + " for use in your presentations. ";
            if (nCounter == 2)
                strMsg += "1 " + strOne + " has previously been imported. ";
            else if (nCounter == 1)
                strMsg += "2 " + strWhat + " have previously been imported. ";

            // Example: with a counter of 1 and 2 files, the message says 2 were imported and only
            // 1 more music track is allowed. It then offers the upgrade and returns false whatever
            // the answer. A counter of 0 always lands here.
            if (nCounter < nFiles)
            {
                if (nCounter > 0)
                    strMsg += "You may only import " + nCounter.ToString() + " more " + (nCounter == 1 ? strOne : strWhat) + " with the Lite Edition.";
                strMsg += "\r\n\r\nDo you wish to upgrade?";
                if (MessageBox.Show(strMsg, Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                    Process.Start(strURL);
                return false;
            }

            strMsg += "\r\n\r\nDo you want to continue?";
            // When enough allowance is left, the import goes ahead only on an explicit Yes.
            return MessageBox.Show(strMsg, Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Polled once a second until the import thread stops. As in Manage audio, a failed import
        /// leaves the Lite counters untouched; a successful one subtracts what was copied.
        /// </summary>
        private void m_timer_Tick(object sender, EventArgs e)
        {
            // ThreadState becomes Stopped only after the worker method has returned; until then,
            // each tick does nothing.
            if (m_Thread.ThreadState != System.Threading.ThreadState.Stopped)
                return;

            // The timer is torn down and set to null first, so the form can be closed again even
            // when an error box follows.
            m_timer.Stop();
            m_timer.Tick -= m_timer_Tick;
            m_timer.Dispose();
            m_timer = null;

            pnProgress.Visible = false;
            btnImport.Enabled = true;
            btnClose.Enabled = true;

            // On failure, the counters are left as they were and the form stays open so the user
            // can try again.
            if (!ThreadUserData.bSuccess)
            {
                MessageBox.Show(ThreadUserData.ErrorMessage, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
            {
                // Playlists never reach this point, so any kind other than SoundFX here is music.
                if (m_strType == "SoundFX")
                    Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter -= ThreadUserData.nActualImported;
                else
                    Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter -= ThreadUserData.nActualImported;
                Globals.ThisAddIn.m_clsEditionControl.UpdateLiteCounters();
            }

            MessageBox.Show(this, "Import complete.", Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Success hides the form, the same way the playlist path does.
            this.Hide();
        }

        /// <summary>
        /// The form cannot be closed while the worker is copying.
        /// </summary>
        private void FormImport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // m_timer is non-null only while a worker import runs, so any attempt to close the
            // form during that time is cancelled.
            if (m_timer != null)
                e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// txtSource and txtLocation are read-only, so only the browse buttons change them, and
        /// their TextChanged handlers drive FillList and m_strLocation. btnImport starts disabled
        /// until FillList finds something, and btnClose acts as the CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtSource = new System.Windows.Forms.TextBox();
            this.btnSource = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lstMedia = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lbSkipped = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtLocation = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnProgress = new System.Windows.Forms.Panel();
            this.lbStatusText = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.fbdSource = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.pnProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtSource);
            this.groupBox1.Controls.Add(this.btnSource);
            this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(375, 56);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Import from";
            // 
            // txtSource
            // 
            this.txtSource.Location = new System.Drawing.Point(8, 19);
            this.txtSource.Name = "txtSource";
            this.txtSource.ReadOnly = true;
            this.txtSource.Size = new System.Drawing.Size(321, 20);
            this.txtSource.TabIndex = 1;
            this.txtSource.TabStop = false;
            this.txtSource.TextChanged += new System.EventHandler(this.txtSource_TextChanged);
            // 
            // btnSource
            // 
            this.btnSource.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSource.Image = Resources.OpenFolder;
            this.btnSource.Location = new System.Drawing.Point(335, 14);
            this.btnSource.Name = "btnSource";
            this.btnSource.Size = new System.Drawing.Size(28, 29);
            this.btnSource.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnSource, "Browse for the folder to import from");
            this.btnSource.UseVisualStyleBackColor = true;
            this.btnSource.Click += new System.EventHandler(this.btnSource_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lstMedia);
            this.groupBox2.Controls.Add(this.lbSkipped);
            this.groupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.groupBox2.Location = new System.Drawing.Point(3, 62);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(375, 248);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Media to import";
            // 
            // lstMedia
            // 
            this.lstMedia.CheckBoxes = true;
            this.lstMedia.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lstMedia.FullRowSelect = true;
            this.lstMedia.HideSelection = false;
            this.lstMedia.Location = new System.Drawing.Point(9, 19);
            this.lstMedia.Name = "lstMedia";
            this.lstMedia.Size = new System.Drawing.Size(354, 203);
            this.lstMedia.TabIndex = 4;
            this.lstMedia.UseCompatibleStateImageBehavior = false;
            this.lstMedia.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 160;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "File";
            this.columnHeader2.Width = 170;
            // 
            // lbSkipped
            // 
            this.lbSkipped.AutoSize = true;
            this.lbSkipped.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbSkipped.Location = new System.Drawing.Point(6, 227);
            this.lbSkipped.Name = "lbSkipped";
            this.lbSkipped.Size = new System.Drawing.Size(0, 13);
            this.lbSkipped.TabIndex = 5;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtLocation);
            this.groupBox3.Controls.Add(this.btnBrowse);
            this.groupBox3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.groupBox3.Location = new System.Drawing.Point(3, 316);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(375, 56);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Save in";
            // 
            // txtLocation
            // 
            this.txtLocation.Location = new System.Drawing.Point(8, 19);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.ReadOnly = true;
            this.txtLocation.Size = new System.Drawing.Size(321, 20);
            this.txtLocation.TabIndex = 7;
            this.txtLocation.TabStop = false;
            this.txtLocation.TextChanged += new System.EventHandler(this.txtLocation_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnBrowse.Image = Resources.OpenFolder;
            this.btnBrowse.Location = new System.Drawing.Point(335, 14);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(28, 29);
            this.btnBrowse.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnBrowse, "Browse for destination folder");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnImport
            // 
            this.btnImport.Enabled = false;
            this.btnImport.Location = new System.Drawing.Point(219, 380);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 9;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(300, 380);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // pnProgress
            // 
            this.pnProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnProgress.Controls.Add(this.lbStatusText);
            this.pnProgress.Controls.Add(this.pbProgress);
            this.pnProgress.Location = new System.Drawing.Point(105, 163);
            this.pnProgress.Name = "pnProgress";
            this.pnProgress.Size = new System.Drawing.Size(176, 88);
            this.pnProgress.TabIndex = 11;
            this.pnProgress.Visible = false;
            // 
            // lbStatusText
            // 
            this.lbStatusText.AutoSize = true;
            this.lbStatusText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lbStatusText.Location = new System.Drawing.Point(62, 22);
            this.lbStatusText.Name = "lbStatusText";
            this.lbStatusText.Size = new System.Drawing.Size(50, 13);
            this.lbStatusText.TabIndex = 0;
            this.lbStatusText.Text = "Importing";
            // 
            // pbProgress
            // 
            this.pbProgress.Image = Resources.status_anim;
            this.pbProgress.Location = new System.Drawing.Point(43, 56);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(91, 11);
            this.pbProgress.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbProgress.TabIndex = 1;
            this.pbProgress.TabStop = false;
            // 
            // FormImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(383, 410);
            this.Controls.Add(this.pnProgress);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormImport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import LORNENOR Media";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormImport_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.pnProgress.ResumeLayout(false);
            this.pnProgress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
