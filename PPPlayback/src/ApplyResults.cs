/*
 * Asks the user to confirm playing a presentation from a given slide. The constructor stores the
 * player, presentation data, path and start slide and writes the prompt. Play loads the
 * presentation data, passes it to StartPlayback, reports any failure in a message box and then
 * closes the window in every case. Cancel only closes it.
 */
using System;
using System.Windows.Forms;

namespace PPPlayback
{
    /// <summary>
    /// Modeless window shown by PlaybackPresentation: Play reads the presentation data and starts
    /// the player through the Playback123PPTPresentation instance it was given; Cancel closes.
    /// </summary>
    internal class ApplyResults : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbMessage;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnCancel;

        private Playback123PPTPresentation m_Playback;
        private PresentationCustomData m_pcd;
        private string m_strPath;
        private int m_nStartSlide;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbMessage = new System.Windows.Forms.Label();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbMessage
            // 
            this.lbMessage.Location = new System.Drawing.Point(12, 12);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(296, 40);
            this.lbMessage.TabIndex = 0;
            this.lbMessage.Text = "lbMessage";
            // 
            // btnPlay
            // 
            this.btnPlay.Location = new System.Drawing.Point(152, 60);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(75, 23);
            this.btnPlay.TabIndex = 1;
            this.btnPlay.Text = "Play";
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(233, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ApplyResults
            // 
            this.AcceptButton = this.btnPlay;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 95);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.lbMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApplyResults";
            this.ShowInTaskbar = false;
            // The caller sets Location before Show.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = Properties.Resources.strAppName;
            this.ResumeLayout(false);

        }

        public ApplyResults(Playback123PPTPresentation Playback, PresentationCustomData pcd, string strPath, int StartSlide)
        {
            InitializeComponent();
            m_Playback = Playback;
            m_pcd = pcd;
            m_strPath = strPath;
            m_nStartSlide = StartSlide;
            // The slide number is shown as given; for example, StartSlide 3 gives "... from slide
            // 3.".
            lbMessage.Text = "Play presentation \"" + pcd.m_strPresentationName + "\" from slide " + StartSlide.ToString() + ".";
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            btnPlay.Enabled = false;
            try
            {
                // GetPresentationData runs before StartPlayback, so the player receives the data
                // as loaded at click time. An exception from either call is shown below and is not
                // retried.
                m_pcd.GetPresentationData();
                m_Playback.StartPlayback(m_pcd, m_strPath, m_nStartSlide);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Add-in error!\r\n" + ex.Message, Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
