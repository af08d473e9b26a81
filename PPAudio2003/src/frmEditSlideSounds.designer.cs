namespace PPAudio {
    partial class frmEditSlideSound {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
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
    }
}
