using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using PPAudio.Properties;

namespace PPAudio
{
    partial class frmEditSlideSound
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnDeleteEffect;
        private System.Windows.Forms.ImageList ilIcons;
        private System.Windows.Forms.GroupBox gbEffects;
        private System.Windows.Forms.TreeView tvSoundEffects;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox gbSoundEffects;
        private System.Windows.Forms.CheckBox btnPlay;
        private System.Windows.Forms.TreeView tvSound;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnAdd;

        PowerPoint.Slide m_SelSlide;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditSlideSound));
            this.btnDeleteEffect = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ilIcons = new System.Windows.Forms.ImageList(this.components);
            this.gbEffects = new System.Windows.Forms.GroupBox();
            this.tvSoundEffects = new System.Windows.Forms.TreeView();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbSoundEffects = new System.Windows.Forms.GroupBox();
            this.btnPlay = new System.Windows.Forms.CheckBox();
            this.tvSound = new System.Windows.Forms.TreeView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.gbEffects.SuspendLayout();
            this.gbSoundEffects.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDeleteEffect
            // 
            this.btnDeleteEffect.Image = global::PPAudio.Properties.Resources.RemoveSlide;
            this.btnDeleteEffect.Location = new System.Drawing.Point(281, 177);
            this.btnDeleteEffect.Name = "btnDeleteEffect";
            this.btnDeleteEffect.Size = new System.Drawing.Size(41, 22);
            this.btnDeleteEffect.TabIndex = 63;
            this.toolTip1.SetToolTip(this.btnDeleteEffect, "Delete Sound Effect");
            this.btnDeleteEffect.UseVisualStyleBackColor = true;
            this.btnDeleteEffect.Click += new System.EventHandler(this.btnDeleteEffect_Click);
            // 
            // ilIcons
            // 
            this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
            this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilIcons.Images.SetKeyName(0, "PPSlide.ico");
            this.ilIcons.Images.SetKeyName(1, "ToSlide.ico");
            this.ilIcons.Images.SetKeyName(2, "Mouse.ico");
            this.ilIcons.Images.SetKeyName(3, "Clock.ico");
            this.ilIcons.Images.SetKeyName(4, "Folder.ico");
            this.ilIcons.Images.SetKeyName(5, "SoundFile.ico");
            this.ilIcons.Images.SetKeyName(6, "SoundFileErr.ico");
            // 
            // gbEffects
            // 
            this.gbEffects.Controls.Add(this.tvSoundEffects);
            this.gbEffects.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.gbEffects.Location = new System.Drawing.Point(328, 12);
            this.gbEffects.Name = "gbEffects";
            this.gbEffects.Size = new System.Drawing.Size(263, 327);
            this.gbEffects.TabIndex = 6;
            this.gbEffects.TabStop = false;
            this.gbEffects.Text = "Sound effects for slide";
            // 
            // tvSoundEffects
            // 
            this.tvSoundEffects.AllowDrop = true;
            this.tvSoundEffects.HideSelection = false;
            this.tvSoundEffects.ImageIndex = 0;
            this.tvSoundEffects.ImageList = this.ilIcons;
            this.tvSoundEffects.Location = new System.Drawing.Point(5, 19);
            this.tvSoundEffects.Name = "tvSoundEffects";
            this.tvSoundEffects.SelectedImageIndex = 0;
            this.tvSoundEffects.Size = new System.Drawing.Size(253, 274);
            this.tvSoundEffects.TabIndex = 64;
            this.tvSoundEffects.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvSoundEffects_DragDrop);
            this.tvSoundEffects.DragOver += new System.Windows.Forms.DragEventHandler(this.tvSoundEffects_DragOver);
            this.tvSoundEffects.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSoundEffects_AfterSelect);
            this.tvSoundEffects.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvSoundEffects_MouseMove);
            this.tvSoundEffects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvSoundEffects_MouseDown);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(516, 350);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // gbSoundEffects
            // 
            this.gbSoundEffects.Controls.Add(this.btnPlay);
            this.gbSoundEffects.Controls.Add(this.tvSound);
            this.gbSoundEffects.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.gbSoundEffects.Location = new System.Drawing.Point(12, 13);
            this.gbSoundEffects.Name = "gbSoundEffects";
            this.gbSoundEffects.Size = new System.Drawing.Size(263, 327);
            this.gbSoundEffects.TabIndex = 8;
            this.gbSoundEffects.TabStop = false;
            this.gbSoundEffects.Text = "Sound effects";
            // 
            // btnPlay
            // 
            this.btnPlay.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnPlay.Enabled = false;
            this.btnPlay.Image = global::PPAudio.Properties.Resources.PlayButton;
            this.btnPlay.Location = new System.Drawing.Point(6, 299);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(25, 25);
            this.btnPlay.TabIndex = 60;
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.CheckedChanged += new System.EventHandler(this.btnPlay_CheckedChanged);
            // 
            // tvSound
            // 
            this.tvSound.AllowDrop = true;
            this.tvSound.HideSelection = false;
            this.tvSound.ImageIndex = 0;
            this.tvSound.ImageList = this.ilIcons;
            this.tvSound.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
            this.tvSound.Location = new System.Drawing.Point(6, 19);
            this.tvSound.Name = "tvSound";
            this.tvSound.SelectedImageIndex = 0;
            this.tvSound.ShowNodeToolTips = true;
            this.tvSound.Size = new System.Drawing.Size(251, 274);
            this.tvSound.TabIndex = 59;
            this.tvSound.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvSound_DragDrop);
            this.tvSound.DragOver += new System.Windows.Forms.DragEventHandler(this.tvSound_DragOver);
            this.tvSound.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSound_AfterSelect);
            this.tvSound.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvSound_MouseMove);
            this.tvSound.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvSound_MouseDown);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(435, 350);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::PPAudio.Properties.Resources.AddSlide;
            this.btnAdd.Location = new System.Drawing.Point(281, 149);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(41, 22);
            this.btnAdd.TabIndex = 10;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // frmEditSlideSound
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(597, 382);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDeleteEffect);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbSoundEffects);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.gbEffects);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditSlideSound";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "123PPT Edit Slide Sound effects";
            this.Load += new System.EventHandler(this.frmEditSlideSound_Load);
            this.gbEffects.ResumeLayout(false);
            this.gbSoundEffects.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion




        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        private void tvSound_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvSound.SelectedNode == null)
            {
                btnPlay.Enabled = false;
                btnAdd.Enabled = false;
                return;
            }

            btnPlay.Enabled = (tvSound.SelectedNode.ImageIndex == 5);
            btnAdd.Enabled = ((tvSoundEffects.SelectedNode != null) && 
                              (tvSoundEffects.SelectedNode.ImageIndex>0) && 
                              (tvSoundEffects.SelectedNode.ImageIndex<4) &&
                              (tvSoundEffects.SelectedNode.Nodes.Count == 0) &&
                              (tvSound.SelectedNode.ImageIndex == 5) );
        }

        private void btnPlay_CheckedChanged(object sender, EventArgs e)
        {
            if (btnPlay.Checked && (tvSound.SelectedNode.ImageIndex == 5))
            {
                PPTAudioInfo info = (PPTAudioInfo)tvSound.SelectedNode.Tag;
                btnPlay.Image = Resources.StopButton;
                toolTip1.SetToolTip(btnPlay, "Stop playing");
                aStream.SetFileName(info.m_strLocation + "\\" + info.m_strAudioFile);
                aStream.SetLoop(false);
                aStream.Prepare();
                aStream.Play();
            }
            else
            {
                btnPlay.Image = Resources.PlayButton;
                toolTip1.SetToolTip(btnPlay, "Play selected file");
                if (aStream.IsPrepared())
                    aStream.UnPrepare();
                aStream.Stop();

            }
        }

        private void tvSoundEffects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvSoundEffects.SelectedNode == null)
            {
                btnAdd.Enabled = false;
                btnDeleteEffect.Enabled = false;
                return;
            }

            btnAdd.Enabled = ((tvSoundEffects.SelectedNode.ImageIndex > 0) &&
                              (tvSoundEffects.SelectedNode.ImageIndex < 4) &&
                              (tvSoundEffects.SelectedNode.Nodes.Count == 0) &&
                              (tvSound.SelectedNode != null) &&
                              (tvSound.SelectedNode.ImageIndex == 5));
            btnDeleteEffect.Enabled = (tvSoundEffects.SelectedNode.ImageIndex == 5);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if ( (tvSound.SelectedNode == null) ||
                 (tvSound.SelectedNode.ImageIndex != 5) ||
                 (tvSoundEffects.SelectedNode == null) ||
                 (tvSoundEffects.SelectedNode.ImageIndex < 1) ||
                 (tvSoundEffects.SelectedNode.ImageIndex > 3) ||
                 (tvSoundEffects.SelectedNode.Nodes.Count > 0) )
                return;

            TreeNode Node = tvSoundEffects.SelectedNode.Nodes.Add(tvSound.SelectedNode.Text);
            Node.ImageIndex = Node.SelectedImageIndex = 5;
            PPTAudioInfo info = (PPTAudioInfo)tvSound.SelectedNode.Tag;
            Node.Tag = info.m_strLocation + "\\" + info.m_strInfoFile;
            tvSoundEffects.SelectedNode = Node;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int nStep=0;
            PowerPoint.Shape prevShape=null;
            List<CustomAnimationSound> Animations = null;

            foreach (TreeNode node in tvSoundEffects.Nodes[0].Nodes)
            {
                if (node.ImageIndex == 1)
                {
                    if (node.Nodes.Count > 0)
                        PPTAudioCustomData.SaveTransitionToSlideData(m_SelSlide.SlideID, (string)node.Nodes[0].Tag);
                    else
                        PPTAudioCustomData.ClearTranstionToSlideData(m_SelSlide.SlideID);
                }
                else if (node.ImageIndex > 1 && node.ImageIndex<4)
                {
                    PowerPoint.Shape thisShape = (PowerPoint.Shape)node.Tag;
                    if (thisShape != prevShape)
                    {
                        if (prevShape!= null)
                            if (Animations.Count > 0)
                                PPTAudioCustomData.SaveAnimationSoundData(m_SelSlide.SlideID, prevShape.Id, Animations);
                            else
                                PPTAudioCustomData.ClearAnimationSoundData(m_SelSlide.SlideID, prevShape.Id);
                        Animations = PPTAudioCustomData.CreateAnimationListForShape(m_SelSlide, thisShape.Id, "Sound effect not set");
                        nStep = 0;
                        prevShape = thisShape;
                    }

                    if (node.Nodes.Count > 0)
                        Animations[nStep].m_strFile = (string)node.Nodes[0].Tag;
                    nStep++;
                }
            }
            if (prevShape != null)
                if (Animations.Count > 0)
                    PPTAudioCustomData.SaveAnimationSoundData(m_SelSlide.SlideID, prevShape.Id, Animations);
                else
                    PPTAudioCustomData.ClearAnimationSoundData(m_SelSlide.SlideID, prevShape.Id);
            DialogResult = DialogResult.OK;
            this.Hide();
        }

        private void tvSound_DragDrop(object sender, DragEventArgs e)
        {
            if (DragEffectNode != null)
                DragEffectNode.Parent.Nodes.Remove(DragEffectNode);
        }


        TreeNode DragSoundNode;
        private void tvSound_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode Node = tvSound.GetNodeAt(e.X, e.Y);
            if (Node != null && (Node.ImageIndex == 5))
            {
                DragSoundNode = Node;
            }
        }

        private void tvSound_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (DragSoundNode != null)
                    tvSound.DoDragDrop(DragSoundNode,DragDropEffects.Move);
                if (DragEffectNode != null)
                    tvSound.DoDragDrop(DragEffectNode, DragDropEffects.Move);
            }
            else
            {
                DragSoundNode = null;
                DragEffectNode = null;
            }
        }


        private void tvSound_DragOver(object sender, DragEventArgs e)
        {
            if (DragSoundNode != null || DragEffectNode != null)
                e.Effect = DragDropEffects.Move;
        }

        TreeNode DragEffectNode;
        private void tvSoundEffects_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode Node = tvSoundEffects.GetNodeAt(e.X, e.Y);
            if (Node != null && (Node.ImageIndex == 5))
            {
                DragEffectNode = Node;
            }
        }
        private void tvSoundEffects_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (DragSoundNode != null)
                    tvSoundEffects.DoDragDrop(DragSoundNode, DragDropEffects.Move);
                if (DragEffectNode != null)
                    tvSoundEffects.DoDragDrop(DragEffectNode, DragDropEffects.Move);
            }
            else
            {
                DragSoundNode = null;
                DragEffectNode = null;
            }
        }

        private void tvSoundEffects_DragOver(object sender, DragEventArgs e)
        {
            TreeNode Node = tvSoundEffects.GetNodeAt(tvSoundEffects.PointToClient(new Point(e.X, e.Y)));
            e.Effect = DragDropEffects.None;

            if (Node != null)
            {
                if (DragSoundNode != null || DragEffectNode != null)
                    if ((Node.ImageIndex > 0) && (Node.ImageIndex < 4) && (Node.Nodes.Count == 0))
                        e.Effect = DragDropEffects.Move;
            }
        }

        private void tvSoundEffects_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode Node = tvSoundEffects.GetNodeAt(tvSoundEffects.PointToClient(new Point(e.X, e.Y)));
            if (Node != null && (DragEffectNode != null))
            {
                DragEffectNode.Parent.Nodes.Remove(DragEffectNode);
                Node.Nodes.Add(DragEffectNode);
                tvSoundEffects.SelectedNode = DragEffectNode;
            }
            else if (Node != null && (DragSoundNode != null))
            {
                TreeNode newNode = Node.Nodes.Add(DragSoundNode.Text);
                newNode.ImageIndex = newNode.SelectedImageIndex = 5;
                PPTAudioInfo info = (PPTAudioInfo)DragSoundNode.Tag;
                newNode.Tag = info.m_strLocation + "\\" + info.m_strInfoFile;
                tvSoundEffects.SelectedNode = newNode;
            }
            Node.Expand();
        }
    }
}
