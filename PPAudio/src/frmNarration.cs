/*
 * Records sound through MCI waveaudio command strings and saves it as a WAV plus an audio info
 * file in the chosen SoundFX folder. The first Record click checks the Lite quota, deletes old
 * files of that name and starts recording under the alias recsound. The second click saves, closes
 * the device, writes the info file and uses up one Lite sound effect. Whether gbStatus is visible
 * is the form's only record of its state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using stdole;

namespace PPAudio
{
	public class frmNarration : Form
	{
		private IContainer components = null;

		private GroupBox groupBox1;

		private Button btnBrowse;

		private TextBox txtAudioLocation;

		private Button btnRecord;

		private Button btnCancel;

		private PictureBox pbProgress;

		private SaveFileDialog sfdTarget;

		private Label label1;

		private TextBox txtFileName;

		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.GroupBox gbStatus;

		/// <summary>
		/// MCI commands return 0 on success; every call here passes no return buffer and no
		/// callback window.
		/// </summary>
		[DllImport("winmm.dll", CharSet = CharSet.Ansi, EntryPoint = "mciSendStringA", ExactSpelling = true, SetLastError = true)]
		private static extern int mciSendString(string lpstrCommand, string lpstrReturnString, int uReturnLength, int hwndCallback);

		public frmNarration()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The text box shows the folder under the display prefix strSoundEffectsPath. That prefix
		/// is swapped for m_strMediaLocation\SoundFX going into the dialog and swapped back coming
		/// out.
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			frmLocation dlgLocation = new frmLocation();
			dlgLocation.RootFolder = Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX";
			dlgLocation.RootNickName = "SoundFX";
			dlgLocation.SelectedPath = this.txtAudioLocation.Text.Replace(Properties.Resources.strSoundEffectsPath, dlgLocation.RootFolder);
			// Lines up the dialog's right edge with the button's right edge, then converts the
			// point from the parent's coordinates to screen coordinates.
			dlgLocation.ptLocation = new Point(this.btnBrowse.Location.X - dlgLocation.Width + this.btnBrowse.Width, this.btnBrowse.Location.Y);
			dlgLocation.ptLocation = this.btnBrowse.Parent.PointToScreen(dlgLocation.ptLocation);
			if (dlgLocation.ShowDialog(this) == DialogResult.OK)
			{
				this.txtAudioLocation.Text = dlgLocation.SelectedPath.Replace(Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX", Properties.Resources.strSoundEffectsPath);
			}
			dlgLocation.Dispose();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Only hides the form, so a recording in progress stays open.
			this.Hide();
		}

		private void frmNarration_Load(object sender, EventArgs e)
		{
			this.txtAudioLocation.Text = PPAudio.Properties.Resources.strSoundEffectsPath;
		}

		private void txtFileName_TextChanged(object sender, EventArgs e)
		{
			// A file name is required before recording can start.
			this.btnRecord.Enabled = this.txtFileName.Text.Length > 0;
		}

		private void btnRecord_Click(object sender, EventArgs e)
		{
			string strFolder;
			PPTAudioInfo clsAudioInfo;
			// A hidden status box means idle, so this click starts a recording; a visible one
			// means the click stops it.
			if (!this.gbStatus.Visible)
			{
				if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
				{
					// At 0 or below the user is only offered an upgrade; at 3 the confirmation
					// names no earlier count.
					if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter <= 0)
					{
						DialogResult dialogResult = MessageBox.Show("The LORNENOR Music & SoundFX Studio allows you to import or narrate up to 3 sound effects for use in your presentations. 3 sound effects have previously been imported or narrated. To narrate more sound effects you must upgrade your Edition.\r\n\r\nDo you wish to upgrade?", Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (dialogResult == DialogResult.Yes)
						{
							Process.Start(Properties.Resources.strURLForNarrate);
						}
						return;
					}
					else
					{
						string str2 = "The LORNENOR Music & SoundFX Studio Lite Edition allows you to import or narrate up to 3 sound effects for use in your presentations. ";
						if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 2)
						{
							str2 += "1 sound effect has previously been imported or narrated.";
						}
						else if (Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter == 1)
						{
							str2 += "2 sound effects have previously been imported or narrated.";
						}
						str2 += "\r\n\r\nDo you want to continue?";
						DialogResult dialogResult2 = MessageBox.Show(str2, Properties.Resources.strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (dialogResult2 == DialogResult.No)
						{
							return;
						}
					}
				}
				this.gbStatus.Visible = true;
				this.btnRecord.Text = "Stop";
				try
				{
					// Files left from an earlier recording with the same name are removed first;
					// any failure, such as a missing folder, is ignored.
					strFolder = this.txtAudioLocation.Text.Replace(Properties.Resources.strSoundEffectsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX");
					File.Delete(strFolder + "\\" + this.txtFileName.Text + ".wav");
					File.Delete(strFolder + "\\" + this.txtFileName.Text + "." + Properties.Resources.str123PPTSoundExt);
				}
				catch (Exception)
				{
				}
				// If open fails, record is never sent; close then runs to release the alias.
				if (frmNarration.mciSendString("open new Type waveaudio Alias recsound", "", 0, 0) != 0 || frmNarration.mciSendString("record recsound", "", 0, 0) != 0)
				{
					frmNarration.mciSendString("close recsound", "", 0, 0);
					this.gbStatus.Visible = false;
					this.btnRecord.Text = "Record";
					MessageBox.Show("Can't start recording!", Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return;
			}
			strFolder = this.txtAudioLocation.Text.Replace(Properties.Resources.strSoundEffectsPath, Globals.ThisAddIn.m_clsAddInSettings.m_strMediaLocation + "\\SoundFX");
			// Quotes are stripped because the save command wraps the path in double quotes.
			string strName = this.txtFileName.Text.Replace("\"", "");
			this.gbStatus.Visible = false;
			this.btnRecord.Text = "Record";
			int nSaved = frmNarration.mciSendString("save recsound \"" + strFolder + "\\" + strName + ".wav\"", "", 0, 0);
			// The device is closed even when saving failed, so a new recording can open it.
			frmNarration.mciSendString("close recsound ", "", 0, 0);
			// No info file and no Lite count for a recording that wasn't saved.
			if (nSaved != 0)
			{
				MessageBox.Show("Can't save the recorded sound!", Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// The info file takes the WAV's name with the sound extension and refers to the WAV by
			// file name.
			clsAudioInfo = new PPTAudioInfo(strFolder, strName + "." + Properties.Resources.str123PPTSoundExt, false);
			clsAudioInfo.m_strAudioFile = strName + ".wav";
			clsAudioInfo.m_strName = strName;
			clsAudioInfo.CreateAudioXML();
			if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
			{
				// The counter drops only after a successful save, and then all three counters are
				// written back.
				Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter--;
				Globals.ThisAddIn.m_clsEditionControl.UpdateLiteCounters();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			// A recording still running when the form goes (Close while recording) is closed with it,
			// so the next form can open the device again; with none open, the command just fails.
			if (disposing)
			{
				frmNarration.mciSendString("close recsound", "", 0, 0);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: btnRecord starts disabled and gbStatus hidden, and the click handler
		/// relies on that as the idle state.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.txtAudioLocation = new System.Windows.Forms.TextBox();
			this.btnRecord = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pbProgress = new System.Windows.Forms.PictureBox();
			this.sfdTarget = new System.Windows.Forms.SaveFileDialog();
			this.gbStatus = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbProgress)).BeginInit();
			this.gbStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtFileName);
			this.groupBox1.Controls.Add(this.btnBrowse);
			this.groupBox1.Controls.Add(this.txtAudioLocation);
			this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(453, 76);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Target file";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(14, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(55, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "File name:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label1.Location = new System.Drawing.Point(14, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(46, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Save in:";
			// 
			// txtFileName
			// 
			this.txtFileName.Anchor = ((AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.txtFileName.Location = new System.Drawing.Point(78, 45);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(166, 20);
			this.txtFileName.TabIndex = 7;
			this.txtFileName.TabStop = false;
			this.txtFileName.TextChanged += new EventHandler(this.txtFileName_TextChanged);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = ((AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnBrowse.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnBrowse.Image = Properties.Resources.OpenFolder;
			this.btnBrowse.Location = new System.Drawing.Point(417, 14);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(28, 29);
			this.btnBrowse.TabIndex = 5;
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
			// 
			// txtAudioLocation
			// 
			this.txtAudioLocation.Anchor = ((AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.txtAudioLocation.Location = new System.Drawing.Point(78, 19);
			this.txtAudioLocation.Name = "txtAudioLocation";
			this.txtAudioLocation.ReadOnly = true;
			this.txtAudioLocation.Size = new System.Drawing.Size(333, 20);
			this.txtAudioLocation.TabIndex = 4;
			this.txtAudioLocation.TabStop = false;
			// 
			// btnRecord
			// 
			this.btnRecord.Anchor = ((AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnRecord.Enabled = false;
			this.btnRecord.Location = new System.Drawing.Point(309, 104);
			this.btnRecord.Name = "btnRecord";
			this.btnRecord.Size = new System.Drawing.Size(75, 23);
			this.btnRecord.TabIndex = 0;
			this.btnRecord.Text = "Record";
			this.btnRecord.UseVisualStyleBackColor = true;
			this.btnRecord.Click += new EventHandler(this.btnRecord_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnCancel.Location = new System.Drawing.Point(390, 104);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// pbProgress
			// 
			this.pbProgress.Image = Properties.Resources.status_anim;
			this.pbProgress.Location = new System.Drawing.Point(35, 19);
			this.pbProgress.Name = "pbProgress";
			this.pbProgress.Size = new System.Drawing.Size(132, 16);
			this.pbProgress.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbProgress.TabIndex = 8;
			this.pbProgress.TabStop = false;
			// 
			// gbStatus
			// 
			this.gbStatus.Anchor = ((AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.gbStatus.Controls.Add(this.pbProgress);
			this.gbStatus.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.gbStatus.Location = new System.Drawing.Point(12, 92);
			this.gbStatus.Name = "gbStatus";
			this.gbStatus.Size = new System.Drawing.Size(215, 42);
			this.gbStatus.TabIndex = 8;
			this.gbStatus.TabStop = false;
			this.gbStatus.Text = "Recording...";
			this.gbStatus.Visible = false;
			// 
			// frmNarration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(472, 141);
			this.Controls.Add(this.gbStatus);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnRecord);
			this.Controls.Add(this.groupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNarration";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LORNENOR Music & SoundFX Narrator";
			this.Load += new EventHandler(this.frmNarration_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbProgress)).EndInit();
			this.gbStatus.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
