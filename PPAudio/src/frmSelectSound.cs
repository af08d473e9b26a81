/*
 * Lets the user pick one sound effect. Load walks the SoundFX folder tree under the media
 * location, and FillSoundTree adds folders and readable sound info files as nodes and preselects
 * the one matching m_strSelectFile. AfterSelect enables OK only on a sound node, and the OK
 * handler writes the chosen path back before the dialog closes with OK.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PPAudio
{
    /// <summary>
    /// Picks one sound effect of the library under MediaLocation\SoundFX. m_strSelectFile is the
    /// preset on open and, after OK, the chosen sound's info file path. The dialog opens at
    /// m_ptLocation (screen coordinates).
    /// </summary>
    internal class frmSelectSound : System.Windows.Forms.Form
    {
        public string m_strSelectFile = "";
        public Point m_ptLocation;

        private System.Windows.Forms.TreeView tvSound;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public frmSelectSound()
        {
            InitializeComponent();
        }

        private void frmSelectSound_Load(object sender, System.EventArgs e)
        {
            // Set in Load and honoured because StartPosition is Manual; any other start position
            // would place the form itself.
            this.Location = m_ptLocation;

            string strRoot = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX";
            TreeNode root = tvSound.Nodes.Add("SoundFX");
            root.Tag = strRoot;
            FillSoundTree(root, strRoot);
            root.Expand();
            // FillSoundTree has already selected a matching sound if there is one. Otherwise the
            // root is selected, and because its Tag is a path string OK stays disabled.
            if (tvSound.SelectedNode == null)
                tvSound.SelectedNode = root;
        }

        /// <summary>
        /// Folders first, then the valid sound effects of each folder. A sound's Tag is its
        /// PPTAudioInfo, a folder's Tag its path.
        /// </summary>
        private void FillSoundTree(TreeNode root, string strPath)
        {
            foreach (string strDir in Directory.GetDirectories(strPath))
            {
                TreeNode newNode = root.Nodes.Add(Path.GetFileName(strDir));
                newNode.Tag = strDir;
                FillSoundTree(newNode, strDir);
            }

            foreach (string strFile in Directory.GetFiles(strPath, "*." + Properties.Resources.str123PPTSoundExt))
            {
                PPTAudioInfo info = new PPTAudioInfo(strPath, Path.GetFileName(strFile), false);
                if (!info.ReadAudioXML())
                    continue;

                TreeNode newNode = root.Nodes.Add(info.m_strName);
                newNode.Tag = info;
                // This is an exact, case-sensitive match against the same location + "\" + info
                // file form that btnOK_Click writes, so a path returned earlier is found again. If
                // several files match, the last one wins.
                if (info.m_strLocation + "\\" + info.m_strInfoFile == m_strSelectFile)
                {
                    newNode.EnsureVisible();
                    tvSound.SelectedNode = newNode;
                }
            }
        }

        private void tvSound_AfterSelect(object sender, TreeViewEventArgs e)
        {
            btnOK.Enabled = tvSound.SelectedNode != null && tvSound.SelectedNode.Tag is PPTAudioInfo;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The cast holds because OK is enabled only while the selected node's Tag is a
            // PPTAudioInfo.
            PPTAudioInfo info = (PPTAudioInfo)tvSound.SelectedNode.Tag;
            m_strSelectFile = info.m_strLocation + "\\" + info.m_strInfoFile;
        }

        private void InitializeComponent()
        {
            this.tvSound = new System.Windows.Forms.TreeView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tvSound
            // 
            this.tvSound.HideSelection = false;
            this.tvSound.Location = new System.Drawing.Point(6, 6);
            this.tvSound.Name = "tvSound";
            this.tvSound.Size = new System.Drawing.Size(240, 260);
            this.tvSound.TabIndex = 0;
            this.tvSound.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSound_AfterSelect);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(90, 272);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(171, 272);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmSelectSound
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(252, 301);
            this.Controls.Add(this.tvSound);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectSound";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.frmSelectSound_Load);
            this.ResumeLayout(false);
        }
    }
}
