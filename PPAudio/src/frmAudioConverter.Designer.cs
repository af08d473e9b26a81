namespace PPAudio
{
    partial class frmAudioConverter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel pnProgress;
        private System.Windows.Forms.Label lbStatusText;
        private System.Windows.Forms.PictureBox pbProgress;
        private System.Windows.Forms.ListView lstAudio;
        private System.Windows.Forms.Button btnRemoveFile;
        private System.Windows.Forms.Button btnAddFile;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtAudioLocation;
        private System.Windows.Forms.CheckBox btnPlay;
        private System.Windows.Forms.ImageList ilSmall;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbSound;
        private System.Windows.Forms.OpenFileDialog OFDialog;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.RadioButton rbAudio;
        private AxWMPLib.AxWindowsMediaPlayer axWMP;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAudioConverter));
            this.rbAudio = new System.Windows.Forms.RadioButton();
            this.btnConvert = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnPlay = new System.Windows.Forms.CheckBox();
            this.lstAudio = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.ilSmall = new System.Windows.Forms.ImageList(this.components);
            this.btnRemoveFile = new System.Windows.Forms.Button();
            this.btnAddFile = new System.Windows.Forms.Button();
            this.pnProgress = new System.Windows.Forms.Panel();
            this.lbStatusText = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtAudioLocation = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbSound = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.OFDialog = new System.Windows.Forms.OpenFileDialog();
            this.axWMP = new AxWMPLib.AxWindowsMediaPlayer();
            this.groupBox2.SuspendLayout();
            this.pnProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axWMP)).BeginInit();
            this.SuspendLayout();
            // 
            // rbAudio
            // 
            this.rbAudio.AutoSize = true;
            this.rbAudio.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbAudio.Location = new System.Drawing.Point(8, 19);
            this.rbAudio.Name = "rbAudio";
            this.rbAudio.Size = new System.Drawing.Size(53, 17);
            this.rbAudio.TabIndex = 6;
            this.rbAudio.Text = "Music";
            this.toolTip1.SetToolTip(this.rbAudio, "Convert selected files to LORNENOR Music tracks");
            this.rbAudio.UseVisualStyleBackColor = true;
            this.rbAudio.CheckedChanged += new System.EventHandler(this.rbAudio_CheckedChanged);
            // 
            // btnConvert
            // 
            this.btnConvert.Enabled = false;
            this.btnConvert.Location = new System.Drawing.Point(219, 380);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(75, 23);
            this.btnConvert.TabIndex = 11;
            this.btnConvert.Text = "Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(300, 380);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnPlay);
            this.groupBox2.Controls.Add(this.lstAudio);
            this.groupBox2.Controls.Add(this.btnRemoveFile);
            this.groupBox2.Controls.Add(this.btnAddFile);
            this.groupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(375, 307);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Files to convert";
            // 
            // btnPlay
            // 
            this.btnPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPlay.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnPlay.Enabled = false;
            this.btnPlay.Image = global::PPAudio.Properties.Resources.PlayButton;
            this.btnPlay.Location = new System.Drawing.Point(173, 272);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(28, 29);
            this.btnPlay.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnPlay, "Play selected file");
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.CheckedChanged += new System.EventHandler(this.btnPlay_CheckedChanged);
            // 
            // lstAudio
            // 
            this.lstAudio.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lstAudio.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstAudio.HideSelection = false;
            this.lstAudio.Location = new System.Drawing.Point(9, 19);
            this.lstAudio.MultiSelect = false;
            this.lstAudio.Name = "lstAudio";
            this.lstAudio.Size = new System.Drawing.Size(354, 248);
            this.lstAudio.SmallImageList = this.ilSmall;
            this.lstAudio.TabIndex = 1;
            this.lstAudio.UseCompatibleStateImageBehavior = false;
            this.lstAudio.View = System.Windows.Forms.View.Details;
            this.lstAudio.SelectedIndexChanged += new System.EventHandler(this.lstAudio_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 230;
            // 
            // ilSmall
            // 
            this.ilSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmall.ImageStream")));
            this.ilSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSmall.Images.SetKeyName(0, "SoundFile.ico");
            // 
            // btnRemoveFile
            // 
            this.btnRemoveFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemoveFile.Enabled = false;
            this.btnRemoveFile.Image = global::PPAudio.Properties.Resources.RemoveFile;
            this.btnRemoveFile.Location = new System.Drawing.Point(40, 272);
            this.btnRemoveFile.Name = "btnRemoveFile";
            this.btnRemoveFile.Size = new System.Drawing.Size(28, 29);
            this.btnRemoveFile.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btnRemoveFile, "Remove file");
            this.btnRemoveFile.UseVisualStyleBackColor = true;
            this.btnRemoveFile.Click += new System.EventHandler(this.btnRemoveFile_Click);
            // 
            // btnAddFile
            // 
            this.btnAddFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddFile.Image = global::PPAudio.Properties.Resources.AddFile;
            this.btnAddFile.Location = new System.Drawing.Point(6, 272);
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.Size = new System.Drawing.Size(28, 29);
            this.btnAddFile.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnAddFile, "Add file");
            this.btnAddFile.UseVisualStyleBackColor = true;
            this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
            // 
            // pnProgress
            // 
            this.pnProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnProgress.Controls.Add(this.lbStatusText);
            this.pnProgress.Controls.Add(this.pbProgress);
            this.pnProgress.Location = new System.Drawing.Point(105, 163);
            this.pnProgress.Name = "pnProgress";
            this.pnProgress.Size = new System.Drawing.Size(176, 88);
            this.pnProgress.TabIndex = 56;
            this.pnProgress.Visible = false;
            // 
            // lbStatusText
            // 
            this.lbStatusText.AutoSize = true;
            this.lbStatusText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lbStatusText.Location = new System.Drawing.Point(58, 22);
            this.lbStatusText.Name = "lbStatusText";
            this.lbStatusText.Size = new System.Drawing.Size(58, 13);
            this.lbStatusText.TabIndex = 8;
            this.lbStatusText.Text = "Converting";
            // 
            // pbProgress
            // 
            this.pbProgress.ErrorImage = global::PPAudio.Properties.Resources.status_anim;
            this.pbProgress.Image = global::PPAudio.Properties.Resources.status_anim;
            this.pbProgress.InitialImage = null;
            this.pbProgress.Location = new System.Drawing.Point(43, 56);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(91, 11);
            this.pbProgress.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbProgress.TabIndex = 7;
            this.pbProgress.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.txtAudioLocation);
            this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.groupBox1.Location = new System.Drawing.Point(3, 316);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(375, 56);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Save in";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnBrowse.Image = global::PPAudio.Properties.Resources.OpenFolder;
            this.btnBrowse.Location = new System.Drawing.Point(335, 14);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(28, 29);
            this.btnBrowse.TabIndex = 10;
            this.toolTip1.SetToolTip(this.btnBrowse, "Browse for destination folder");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtAudioLocation
            // 
            this.txtAudioLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAudioLocation.Location = new System.Drawing.Point(8, 19);
            this.txtAudioLocation.Name = "txtAudioLocation";
            this.txtAudioLocation.ReadOnly = true;
            this.txtAudioLocation.Size = new System.Drawing.Size(321, 20);
            this.txtAudioLocation.TabIndex = 9;
            this.txtAudioLocation.TabStop = false;
            this.txtAudioLocation.TextChanged += new System.EventHandler(this.txtAudioLocation_TextChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbSound);
            this.groupBox3.Controls.Add(this.rbAudio);
            this.groupBox3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.groupBox3.Location = new System.Drawing.Point(3, 137);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(375, 71);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Convert to";
            this.groupBox3.Visible = false;
            // 
            // rbSound
            // 
            this.rbSound.AutoSize = true;
            this.rbSound.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbSound.Location = new System.Drawing.Point(8, 42);
            this.rbSound.Name = "rbSound";
            this.rbSound.Size = new System.Drawing.Size(91, 17);
            this.rbSound.TabIndex = 7;
            this.rbSound.Text = "SoundFX";
            this.toolTip1.SetToolTip(this.rbSound, "Convert selected files to LORNENOR SoundFX");
            this.rbSound.UseVisualStyleBackColor = true;
            this.rbSound.CheckedChanged += new System.EventHandler(this.rbSound_CheckedChanged);
            // 
            // OFDialog
            // 
            this.OFDialog.FileName = "openFileDialog1";
            this.OFDialog.Multiselect = true;
            // 
            // axWMP
            // 
            this.axWMP.Enabled = true;
            this.axWMP.Location = new System.Drawing.Point(12, 383);
            this.axWMP.Name = "axWMP";
            this.axWMP.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWMP.OcxState")));
            this.axWMP.Size = new System.Drawing.Size(75, 31);
            this.axWMP.TabIndex = 58;
            this.axWMP.Visible = false;
            // 
            // frmAudioConverter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 415);
            this.Controls.Add(this.axWMP);
            this.Controls.Add(this.pnProgress);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAudioConverter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LORNENOR Music & SoundFX Converter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAudioConverter_FormClosing);
            this.groupBox2.ResumeLayout(false);
            this.pnProgress.ResumeLayout(false);
            this.pnProgress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgress)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axWMP)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
