/*
 * Load records the SlideIDs of the current PowerPoint selection, labels and enables the slides
 * option by their count, fills the playlist tree and shows the current playlist for the checked
 * target. Switching the target refreshes that display. Attach (the button or a tree double-click)
 * saves the selected playlist's path to the presentation or to every recorded slide, and Remove
 * clears the same target. A successful change closes the dialog with OK; a failure is logged when
 * m_ErrorLog exists, reported, and leaves the dialog open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PPAudio.Properties;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace PPAudio
{
    /// <summary>
    /// Advanced wizard (Settings: Advanced mode). Attaches a playlist of the library to the whole
    /// presentation or to the slides selected when it opens, or removes it, through
    /// PPTAudioCustomData. A presentation playlist and slide playlists exclude each other there.
    /// </summary>
    internal class frmWizard : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owns toolTip1, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbTarget;
        private System.Windows.Forms.RadioButton rbPresentation;
        private System.Windows.Forms.RadioButton rbSlides;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TreeView tvPlaylists;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCurrent;
        private System.Windows.Forms.Button btnAttach;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// SlideIDs of the slides selected when the wizard opened.
        /// </summary>
        private List<int> m_lstSlideIDs;

        public frmWizard()
        {
            InitializeComponent();
            // Created empty here so Load can fill it and the handlers can read it even when no
            // slides are selected.
            m_lstSlideIDs = new List<int>();
        }

        /// <summary>
        /// Adds the sub-folders of strPath under root, then each playlist that ReadPlayList accepts
        /// without loading errors, shown by its stored name with its file path
        /// (strPath\file) as Tag. Used by both wizards and frmEditSlideAudio.
        /// </summary>
        internal static void FillPlaylistTree(TreeNode root, string strPath)
        {
            foreach (string dir in Directory.GetDirectories(strPath))
            {
                // Folder nodes get no Tag, which keeps Attach disabled for them and makes
                // btnAttach_Click ignore them.
                TreeNode newNode = root.Nodes.Add(Path.GetFileName(dir));
                FillPlaylistTree(newNode, strPath + "\\" + Path.GetFileName(dir));
            }

            foreach (string file in Directory.GetFiles(strPath, "*." + Resources.str123PPTPlaylistExt))
            {
                AudioPlayList pl = new AudioPlayList();
                // A playlist that throws while reading, or reports loading errors, is skipped so
                // one bad file does not stop the rest of the tree. Errors while listing folders
                // still reach the caller.
                try
                {
                    pl.ReadPlayList(file);
                    if (pl.bLoadingErrors)
                        continue;
                }
                catch (Exception)
                {
                    continue;
                }
                TreeNode newNode = root.Nodes.Add(pl.strName);
                // This full path is what the wizards store with SaveAudioDataForPresentation or
                // SaveAudioDataForSlide.
                newNode.Tag = strPath + "\\" + Path.GetFileName(file);
            }
        }

        private void frmWizard_Load(object sender, System.EventArgs e)
        {
            try
            {
                // With nothing selected no slides are collected. Otherwise the loop reads
                // SlideRange, which is 1-based, so items run from 1 to Count.
                if (Globals.ThisAddIn.Application.ActiveWindow.Selection.Type != PowerPoint.PpSelectionType.ppSelectionNone)
                {
                    PowerPoint.SlideRange sldRange = Globals.ThisAddIn.Application.ActiveWindow.Selection.SlideRange;
                    for (int i = 1; i <= sldRange.Count; i++)
                    {
                        // SlideIDs are kept rather than slide indexes, because a SlideID stays
                        // with its slide when slides are moved.
                        m_lstSlideIDs.Add(sldRange.Item(i).SlideID);
                    }
                }
            }
            catch (Exception)
            {
                // No window or no slide selection: only the whole presentation can be chosen.
                m_lstSlideIDs.Clear();
            }
            // For example, three selected slides give "Selected slides (3)". With none, the option
            // is disabled and the default rbPresentation target remains.
            rbSlides.Text = "Selected slides (" + m_lstSlideIDs.Count + ")";
            rbSlides.Enabled = m_lstSlideIDs.Count > 0;

            try
            {
                TreeNode root = tvPlaylists.Nodes.Add("Playlists");
                FillPlaylistTree(root, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists");
                root.Expand();
                // Kept inside the try because reading the stored playlist may also throw.
                ShowCurrent();
            }
            catch (Exception ex)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("Wizard_Load", ex);
                MessageBox.Show("Can't read the playlists.\r\n" + ex.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the stored (tokenised) playlist of the chosen target; several slides show none.
        /// </summary>
        private void ShowCurrent()
        {
            string strPlayList = "";
            if (rbPresentation.Checked)
                strPlayList = PPTAudioCustomData.GetAudioDataForPresentation();
            else if (m_lstSlideIDs.Count == 1)
                strPlayList = PPTAudioCustomData.GetAudioDataForSlide(m_lstSlideIDs[0]);
            // The library prefix is shown as the strPlayListsPath resource text, the same way as
            // in the beginners' wizard.
            txtCurrent.Text = strPlayList.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists", Resources.strPlayListsPath);
        }

        /// <summary>
        /// Wired only to rbPresentation: switching to rbSlides unchecks it, so this one handler
        /// runs for either change.
        /// </summary>
        private void rbTarget_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowCurrent();
        }

        private void tvPlaylists_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            btnAttach.Enabled = tvPlaylists.SelectedNode != null && tvPlaylists.SelectedNode.Tag is string;
        }

        private void btnAttach_Click(object sender, System.EventArgs e)
        {
            // Guards the double-click path, which can arrive on a folder node or while Attach is
            // disabled.
            if (tvPlaylists.SelectedNode == null || !(tvPlaylists.SelectedNode.Tag is string))
                return;

            string strPlayList = (string)tvPlaylists.SelectedNode.Tag;
            try
            {
                if (rbPresentation.Checked)
                {
                    PPTAudioCustomData.SaveAudioDataForPresentation(strPlayList);
                }
                else
                {
                    // Slides are written one by one. If one throws, the loop stops, slides already
                    // written keep the new playlist, and the dialog stays open.
                    foreach (int nSlideID in m_lstSlideIDs)
                    {
                        PPTAudioCustomData.SaveAudioDataForSlide(nSlideID, strPlayList);
                    }
                }
            }
            catch (Exception ex)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("Wizard_btnAttach_Click", ex);
                MessageBox.Show("Can't attach the playlist.\r\n" + ex.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (rbPresentation.Checked)
                {
                    PPTAudioCustomData.ClearPresentationAudioData();
                }
                else
                {
                    // The same partial-result rule as Attach applies: a failure mid-loop leaves
                    // the earlier slides cleared.
                    foreach (int nSlideID in m_lstSlideIDs)
                    {
                        PPTAudioCustomData.ClearSlideAudioData(nSlideID);
                    }
                }
            }
            catch (Exception ex)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("Wizard_btnRemove_Click", ex);
                MessageBox.Show("Can't remove the playlist.\r\n" + ex.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbTarget = new System.Windows.Forms.GroupBox();
            this.rbPresentation = new System.Windows.Forms.RadioButton();
            this.rbSlides = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.tvPlaylists = new System.Windows.Forms.TreeView();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCurrent = new System.Windows.Forms.TextBox();
            this.btnAttach = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbTarget.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbTarget
            // 
            this.gbTarget.Controls.Add(this.rbPresentation);
            this.gbTarget.Controls.Add(this.rbSlides);
            this.gbTarget.Location = new System.Drawing.Point(12, 12);
            this.gbTarget.Name = "gbTarget";
            this.gbTarget.Size = new System.Drawing.Size(360, 70);
            this.gbTarget.TabIndex = 0;
            this.gbTarget.TabStop = false;
            this.gbTarget.Text = "Music for";
            // 
            // rbPresentation
            // 
            this.rbPresentation.AutoSize = true;
            this.rbPresentation.Checked = true;
            this.rbPresentation.Location = new System.Drawing.Point(15, 20);
            this.rbPresentation.Name = "rbPresentation";
            this.rbPresentation.TabIndex = 1;
            this.rbPresentation.TabStop = true;
            this.rbPresentation.Text = "The whole presentation";
            this.rbPresentation.UseVisualStyleBackColor = true;
            this.rbPresentation.CheckedChanged += new System.EventHandler(this.rbTarget_CheckedChanged);
            // 
            // rbSlides
            // 
            this.rbSlides.AutoSize = true;
            this.rbSlides.Location = new System.Drawing.Point(15, 43);
            this.rbSlides.Name = "rbSlides";
            this.rbSlides.TabIndex = 2;
            this.rbSlides.Text = "Selected slides";
            this.rbSlides.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 90);
            this.label1.Name = "label1";
            this.label1.Text = "Choose a playlist:";
            // 
            // tvPlaylists
            // 
            this.tvPlaylists.HideSelection = false;
            this.tvPlaylists.Location = new System.Drawing.Point(12, 108);
            this.tvPlaylists.Name = "tvPlaylists";
            this.tvPlaylists.Size = new System.Drawing.Size(360, 240);
            this.tvPlaylists.TabIndex = 3;
            this.tvPlaylists.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvPlaylists_AfterSelect);
            this.tvPlaylists.DoubleClick += new System.EventHandler(this.btnAttach_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 357);
            this.label2.Name = "label2";
            this.label2.Text = "Current playlist:";
            // 
            // txtCurrent
            // 
            this.txtCurrent.Location = new System.Drawing.Point(100, 354);
            this.txtCurrent.Name = "txtCurrent";
            this.txtCurrent.ReadOnly = true;
            this.txtCurrent.Size = new System.Drawing.Size(272, 20);
            this.txtCurrent.TabIndex = 4;
            // 
            // btnAttach
            // 
            this.btnAttach.Enabled = false;
            this.btnAttach.Location = new System.Drawing.Point(12, 385);
            this.btnAttach.Name = "btnAttach";
            this.btnAttach.Size = new System.Drawing.Size(75, 23);
            this.btnAttach.TabIndex = 5;
            this.btnAttach.Text = "&Attach";
            this.toolTip1.SetToolTip(this.btnAttach, "Attach the selected playlist");
            this.btnAttach.UseVisualStyleBackColor = true;
            this.btnAttach.Click += new System.EventHandler(this.btnAttach_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(93, 385);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 6;
            this.btnRemove.Text = "&Remove";
            this.toolTip1.SetToolTip(this.btnRemove, "Remove the playlist");
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(297, 385);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(384, 420);
            this.Controls.Add(this.gbTarget);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tvPlaylists);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtCurrent);
            this.Controls.Add(this.btnAttach);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LORNENOR Music Wizard";
            this.Load += new System.EventHandler(this.frmWizard_Load);
            this.gbTarget.ResumeLayout(false);
            this.gbTarget.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
