using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace PPPlayback
{
    /// <summary>
    /// Progress box with no control box, so the user cannot close it. The caller sets title,
    /// message and image before showing it and must close it itself.
    /// </summary>
    public class UserMessage : Form
    {
        public string m_strUserMessage;
        public string m_strTitle;
        public Image m_imgAnimation;

        private System.ComponentModel.IContainer components;
        private Label lbMessage;
        private PictureBox pbAnimation;

        public UserMessage()
        {
            InitializeComponent();
            // Default image. Assign m_imgAnimation before Load runs to show a different one.
            m_imgAnimation = Properties.Resources.FILECOPY_16;
        }

        private void UserMessage_Load(object sender, EventArgs e)
        {
            this.Text = m_strTitle;
            lbMessage.Text = m_strUserMessage;
            pbAnimation.Image = m_imgAnimation;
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
            this.lbMessage = new System.Windows.Forms.Label();
            this.pbAnimation = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbAnimation)).BeginInit();
            this.SuspendLayout();
            // 
            // lbMessage
            // 
            this.lbMessage.Location = new System.Drawing.Point(11, 72);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(268, 25);
            this.lbMessage.TabIndex = 0;
            this.lbMessage.Text = "lbMessage";
            this.lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbAnimation
            // 
            this.pbAnimation.Image = Properties.Resources.FILECOPY_16;
            this.pbAnimation.Location = new System.Drawing.Point(16, 16);
            this.pbAnimation.Name = "pbAnimation";
            this.pbAnimation.Size = new System.Drawing.Size(260, 50);
            this.pbAnimation.TabIndex = 1;
            this.pbAnimation.TabStop = false;
            // 
            // UserMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 107);
            this.ControlBox = false;
            this.Controls.Add(this.pbAnimation);
            this.Controls.Add(this.lbMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "UserMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UserMessage";
            this.Load += new System.EventHandler(this.UserMessage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbAnimation)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
