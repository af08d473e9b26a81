/*
 * Load builds the playlist tree with frmWizard.FillPlaylistTree and shows the presentation's
 * stored playlist. Attach, also reached by double-clicking the tree, saves the selected playlist's
 * path for the presentation, and Remove clears it. Both close the dialog with DialogResult OK only
 * on success. On failure they log through m_ErrorLog when it exists, show the error and leave the
 * dialog open.
 */
using System;
using System.Windows.Forms;
using PPAudio.Properties;

namespace PPAudio
{
    /// <summary>
    /// Beginners' wizard (the default wizard mode). Attaches a playlist of the library to the whole
    /// presentation, or removes it, through PPTAudioCustomData.
    /// </summary>
    internal class frmWizarForBegginers : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owns toolTip1, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TreeView tvPlaylists;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCurrent;
        private System.Windows.Forms.Button btnAttach;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ToolTip toolTip1;

        public frmWizarForBegginers()
        {
            InitializeComponent();
        }

        private void frmWizarForBegginers_Load(object sender, System.EventArgs e)
        {
            try
            {
                TreeNode root = tvPlaylists.Nodes.Add("Playlists");
                frmWizard.FillPlaylistTree(root, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists");
                root.Expand();

                string strPlayList = PPTAudioCustomData.GetAudioDataForPresentation();
                // The absolute library prefix MediaLocation\Playlists is shown as the
                // strPlayListsPath resource text. Replace is case-sensitive, so a stored path
                // under a different or differently cased folder is shown unchanged.
                txtCurrent.Text = strPlayList.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists", Resources.strPlayListsPath);
                // Remove is enabled only when the presentation already holds a playlist. If
                // reading throws first, the button keeps its designer state, which is disabled.
                btnRemove.Enabled = strPlayList != "";
            }
            catch (Exception ex)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("WizarForBegginers_Load", ex);
                MessageBox.Show("Can't read the playlists.\r\n" + ex.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tvPlaylists_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Only playlist nodes carry a string Tag; the root and folder nodes have none, so
            // selecting them keeps Attach disabled.
            btnAttach.Enabled = tvPlaylists.SelectedNode != null && tvPlaylists.SelectedNode.Tag is string;
        }

        private void btnAttach_Click(object sender, System.EventArgs e)
        {
            // This check is needed because the tree's DoubleClick also calls this handler,
            // whatever node is selected and even while Attach is disabled.
            if (tvPlaylists.SelectedNode == null || !(tvPlaylists.SelectedNode.Tag is string))
                return;

            try
            {
                PPTAudioCustomData.SaveAudioDataForPresentation((string)tvPlaylists.SelectedNode.Tag);
            }
            catch (Exception ex)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("WizarForBegginers_btnAttach_Click", ex);
                MessageBox.Show("Can't attach the playlist.\r\n" + ex.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // OK tells the caller that the presentation's data changed; Close then ends ShowDialog
            // with that result.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            try
            {
                PPTAudioCustomData.ClearPresentationAudioData();
            }
            catch (Exception ex)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("WizarForBegginers_btnRemove_Click", ex);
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
            this.label1 = new System.Windows.Forms.Label();
            this.tvPlaylists = new System.Windows.Forms.TreeView();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCurrent = new System.Windows.Forms.TextBox();
            this.btnAttach = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(360, 30);
            this.label1.Text = "Choose the playlist to play during the whole presentation and click Attach.";
            // 
            // tvPlaylists
            // 
            this.tvPlaylists.HideSelection = false;
            this.tvPlaylists.Location = new System.Drawing.Point(12, 42);
            this.tvPlaylists.Name = "tvPlaylists";
            this.tvPlaylists.Size = new System.Drawing.Size(360, 300);
            this.tvPlaylists.TabIndex = 1;
            this.tvPlaylists.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvPlaylists_AfterSelect);
            this.tvPlaylists.DoubleClick += new System.EventHandler(this.btnAttach_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 351);
            this.label2.Name = "label2";
            this.label2.Text = "Current playlist:";
            // 
            // txtCurrent
            // 
            this.txtCurrent.Location = new System.Drawing.Point(100, 348);
            this.txtCurrent.Name = "txtCurrent";
            this.txtCurrent.ReadOnly = true;
            this.txtCurrent.Size = new System.Drawing.Size(272, 20);
            this.txtCurrent.TabIndex = 2;
            // 
            // btnAttach
            // 
            this.btnAttach.Enabled = false;
            this.btnAttach.Location = new System.Drawing.Point(12, 379);
            this.btnAttach.Name = "btnAttach";
            this.btnAttach.Size = new System.Drawing.Size(75, 23);
            this.btnAttach.TabIndex = 3;
            this.btnAttach.Text = "&Attach";
            this.toolTip1.SetToolTip(this.btnAttach, "Play the selected playlist during the presentation");
            this.btnAttach.UseVisualStyleBackColor = true;
            this.btnAttach.Click += new System.EventHandler(this.btnAttach_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Enabled = false;
            this.btnRemove.Location = new System.Drawing.Point(93, 379);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Text = "&Remove";
            this.toolTip1.SetToolTip(this.btnRemove, "Remove the presentation's playlist");
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(297, 379);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmWizarForBegginers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(384, 414);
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
            this.Name = "frmWizarForBegginers";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LORNENOR Music Wizard";
            this.Load += new System.EventHandler(this.frmWizarForBegginers_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
