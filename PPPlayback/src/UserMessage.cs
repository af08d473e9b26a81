/*
 * Shows a small fixed dialog with a title, a message and an image. Callers set m_strTitle,
 * m_strUserMessage and m_imgAnimation after construction; the Load handler copies them into the
 * form once, so changes made after it is shown are not displayed. It has no title-bar buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PPPlayback
{
	/// <summary>
	/// Summary description for UserMessage.
	/// </summary>
	public class UserMessage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbMessage;
		private System.Windows.Forms.PictureBox pbAnimation;
		public string m_strUserMessage;
		public string m_strTitle;
		public System.Drawing.Image m_imgAnimation;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
            this.pbAnimation.Image = global::PPPlayback.Properties.Resources.FILECOPY_16;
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
		#endregion


        public UserMessage()
        {
            InitializeComponent();

            // The image defaults to the same resource the designer assigns, so callers that set
            // nothing still see it.
            m_imgAnimation = Properties.Resources.FILECOPY_16;
        }

        private void UserMessage_Load(object sender, System.EventArgs e)
        {
            Text = m_strTitle;
            lbMessage.Text = m_strUserMessage;
            pbAnimation.Image = m_imgAnimation;
        }
    }
}
