/*
 * Load moves the form to ptLocation, which holds because StartPosition is Manual. It then builds
 * the whole folder tree recursively from RootFolder, storing each node's path in its Tag, and
 * selects the node that matches SelectedPath. OK, or a double-click on a folder without
 * sub-folders, copies the selected node's Tag back into SelectedPath and closes with OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PPAudio
{
    /// <summary>
    /// Folder picker limited to one media folder. The tree shows RootFolder and its sub-folders,
    /// with the root shown as RootNickName. The dialog opens at ptLocation (screen coordinates)
    /// with SelectedPath selected, and on OK SelectedPath holds the chosen folder.
    /// Sub-folder paths are built as parent + "\" + name, the way the callers build theirs.
    /// </summary>
    internal class frmLocation : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView tvFolders;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ImageList ilFolders;

        public string RootFolder = "";
        public string RootNickName = "";
        public string SelectedPath = "";
        public Point ptLocation;

        public frmLocation()
        {
            InitializeComponent();
        }

        private void frmLocation_Load(object sender, EventArgs e)
        {
            this.Location = ptLocation;

            TreeNode root = tvFolders.Nodes.Add(RootNickName);
            root.Tag = RootFolder;
            FillFolders(root);
            root.Expand();

            TreeNode selNode = FindNode(root, SelectedPath);
            // If SelectedPath matches no node, for example when it is empty or lies outside
            // RootFolder, the root is selected instead.
            tvFolders.SelectedNode = (selNode != null) ? selNode : root;
            tvFolders.SelectedNode.EnsureVisible();
        }

        private void FillFolders(TreeNode parent)
        {
            // Every level is read at Load, down to the deepest sub-folder.
            string[] saFolders = Directory.GetDirectories((string)parent.Tag);
            // Each level is sorted ignoring case before its nodes are added, so alpha, Beta and
            // gamma appear in that order.
            Array.Sort(saFolders, StringComparer.OrdinalIgnoreCase);
            foreach (string strFolder in saFolders)
            {
                TreeNode node = parent.Nodes.Add(Path.GetFileName(strFolder));
                // The Tag is built from the parent's Tag rather than taken from strFolder, so
                // every path keeps the exact RootFolder prefix the caller passed in.
                node.Tag = (string)parent.Tag + "\\" + Path.GetFileName(strFolder);
                FillFolders(node);
            }
        }

        private TreeNode FindNode(TreeNode node, string strPath)
        {
            // The match ignores case and trailing backslashes, so C:\Media\Rock\ finds the node
            // tagged C:\Media\Rock. The search runs depth-first and returns the first hit.
            if (string.Compare(((string)node.Tag).TrimEnd('\\'), strPath.TrimEnd('\\'), true) == 0)
                return node;
            foreach (TreeNode child in node.Nodes)
            {
                TreeNode found = FindNode(child, strPath);
                if (found != null)
                    return found;
            }
            return null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no node selected, OK does nothing and the dialog stays open, because btnOK has
            // no DialogResult of its own.
            if (tvFolders.SelectedNode == null)
                return;
            SelectedPath = (string)tvFolders.SelectedNode.Tag;
            this.DialogResult = DialogResult.OK;
        }

        private void tvFolders_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A double-click accepts only folders without sub-folders; on any other node it is
            // left to the tree's own handling.
            if (e.Node.Nodes.Count == 0)
                btnOK_Click(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvFolders = new System.Windows.Forms.TreeView();
            this.ilFolders = new System.Windows.Forms.ImageList(this.components);
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ilFolders
            // 
            this.ilFolders.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilFolders.ImageSize = new System.Drawing.Size(16, 16);
            this.ilFolders.TransparentColor = System.Drawing.Color.Transparent;
            this.ilFolders.Images.Add(Properties.Resources.Folder1);
            // 
            // tvFolders
            // 
            this.tvFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvFolders.HideSelection = false;
            this.tvFolders.ImageIndex = 0;
            this.tvFolders.ImageList = this.ilFolders;
            this.tvFolders.Location = new System.Drawing.Point(6, 6);
            this.tvFolders.Name = "tvFolders";
            this.tvFolders.SelectedImageIndex = 0;
            this.tvFolders.Size = new System.Drawing.Size(238, 226);
            this.tvFolders.TabIndex = 0;
            this.tvFolders.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvFolders_NodeMouseDoubleClick);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(88, 238);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(169, 238);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmLocation
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(250, 267);
            this.Controls.Add(this.tvFolders);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLocation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Select folder";
            this.Load += new System.EventHandler(this.frmLocation_Load);
            this.ResumeLayout(false);
        }
    }
}
