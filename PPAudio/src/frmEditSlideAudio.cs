/*
 * Slide playlist editor: Load reads the slide's stored playlist path, fills a tree from the
 * Playlists folder under the media location, and titles the form with the slide's current index.
 * Picking a tree node that carries a string Tag, or pressing the clear button, changes only the
 * pending m_strPlaylist. OK writes to the presentation's data only when that value differs from
 * the one read at Load. Cancel closes without writing anything.
 */
using System;
using System.Windows.Forms;
using PPAudio.Properties;

namespace PPAudio
{
    /// <summary>
    /// Shows one slide's playlist (PPTAudioData_Slide_&lt;SlideID&gt;_Playlist), lets the user pick
    /// another playlist of the library or clear it, and saves the change on OK.
    /// </summary>
    internal class frmEditSlideAudio : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPlaylist;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TreeView tvPlaylists;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// The slide's ID is kept rather than its position, and the title looks up the current
        /// index from that ID.
        /// </summary>
        private int m_nSlideID;
        /// <summary>
        /// The slide's stored playlist when the form opened, and the one chosen now ("" = none).
        /// </summary>
        private string m_strOldPlaylist;
        private string m_strPlaylist;

        public frmEditSlideAudio(int SlideID)
        {
            InitializeComponent();
            m_nSlideID = SlideID;
            m_strOldPlaylist = "";
            m_strPlaylist = "";
        }

        private void ShowPlaylist()
        {
            // The stored value is a full path, and for display the media-location Playlists prefix
            // is replaced by Resources.strPlayListsPath. With the media location C:\Media, the
            // path C:\Media\Playlists\Rock\x shows as strPlayListsPath followed by \Rock\x.
            // Replace is case-sensitive, so a path stored with different letter case is shown
            // unchanged.
            txtPlaylist.Text = m_strPlaylist.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists", Resources.strPlayListsPath);
            // Clear is enabled only while a playlist is chosen.
            btnClear.Enabled = m_strPlaylist != "";
        }

        private void frmEditSlideAudio_Load(object sender, System.EventArgs e)
        {
            try
            {
                m_strOldPlaylist = PPTAudioCustomData.GetAudioDataForSlide(m_nSlideID);
                m_strPlaylist = m_strOldPlaylist;
                ShowPlaylist();

                TreeNode root = tvPlaylists.Nodes.Add("Playlists");
                frmWizard.FillPlaylistTree(root, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\Playlists");
                root.Expand();

                // If any step here fails, the catch logs and reports it, and the form still opens
                // with whatever was filled so far.
                this.Text = "Slide " + Globals.ThisAddIn.Application.ActivePresentation.Slides.FindBySlideID(m_nSlideID).SlideIndex + " audio";
            }
            catch (Exception ex)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("EditSlideAudio_Load", ex);
                MessageBox.Show("Can't read the slide audio.\r\n" + ex.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tvPlaylists_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Nodes without a string Tag, such as the Playlists root, leave the current choice
            // unchanged.
            if (tvPlaylists.SelectedNode == null || !(tvPlaylists.SelectedNode.Tag is string))
                return;
            m_strPlaylist = (string)tvPlaylists.SelectedNode.Tag;
            ShowPlaylist();
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            m_strPlaylist = "";
            ShowPlaylist();
        }

        /// <summary>
        /// Writes only a change: ClearSlideAudioData and SaveAudioDataForSlide also drop the
        /// presentation playlist.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Picking another playlist and then the original one again leaves the two values
                // equal, so nothing is written.
                if (m_strPlaylist != m_strOldPlaylist)
                {
                    // An empty choice clears the slide's data rather than saving an empty path.
                    if (m_strPlaylist == "")
                        PPTAudioCustomData.ClearSlideAudioData(m_nSlideID);
                    else
                        PPTAudioCustomData.SaveAudioDataForSlide(m_nSlideID, m_strPlaylist);
                }
            }
            catch (Exception ex)
            {
                if (Globals.ThisAddIn.m_ErrorLog != null)
                    Globals.ThisAddIn.m_ErrorLog.LogError("EditSlideAudio_btnOK_Click", ex);
                MessageBox.Show("Can't save the slide audio.\r\n" + ex.Message, Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // After a failed save the form stays open with the choice kept, so OK can be
                // pressed again.
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Nothing is written here, and the caller sees the Cancel DialogResult set on the
            // button.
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
            this.txtPlaylist = new System.Windows.Forms.TextBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tvPlaylists = new System.Windows.Forms.TreeView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Text = "Slide playlist:";
            // 
            // txtPlaylist
            // 
            this.txtPlaylist.Location = new System.Drawing.Point(12, 27);
            this.txtPlaylist.Name = "txtPlaylist";
            this.txtPlaylist.ReadOnly = true;
            this.txtPlaylist.Size = new System.Drawing.Size(329, 20);
            this.txtPlaylist.TabIndex = 1;
            // 
            // btnClear
            // 
            this.btnClear.Enabled = false;
            this.btnClear.Image = Resources.RemoveFile;
            this.btnClear.Location = new System.Drawing.Point(347, 24);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(25, 25);
            this.btnClear.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnClear, "No playlist for this slide");
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 58);
            this.label2.Name = "label2";
            this.label2.Text = "Choose another playlist:";
            // 
            // tvPlaylists
            // 
            this.tvPlaylists.HideSelection = false;
            this.tvPlaylists.Location = new System.Drawing.Point(12, 76);
            this.tvPlaylists.Name = "tvPlaylists";
            this.tvPlaylists.Size = new System.Drawing.Size(360, 270);
            this.tvPlaylists.TabIndex = 3;
            this.tvPlaylists.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvPlaylists_AfterSelect);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(216, 357);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 357);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmEditSlideAudio
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 392);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPlaylist);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tvPlaylists);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditSlideAudio";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Slide audio";
            this.Load += new System.EventHandler(this.frmEditSlideAudio_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
