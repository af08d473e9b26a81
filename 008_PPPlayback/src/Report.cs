using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PPPlayback
{
    class Report : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RichTextBox rtErrors;
        private System.Windows.Forms.Button button1;
        public string strPath;
        public string strPresentationName;
        public PackLog PLog;
protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() 
        {
            rtErrors = new System.Windows.Forms.RichTextBox();
            button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
			     // 
			     // rtErrors
			     // 
			rtErrors.Location = new System.Drawing.Point(12, 12);
			rtErrors.Name = "rtErrors";
			rtErrors.Size = new System.Drawing.Size(594, 380);
			rtErrors.TabIndex = 0;
			rtErrors.Text = "";
			     // 
			     // button1
			     // 
			button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			button1.Location = new System.Drawing.Point(273, 398);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(75, 23);
			button1.TabIndex = 3;
			button1.Text = "Close";
			button1.UseVisualStyleBackColor = true;
			     // 
			     // Report
			     // 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(618, 430);
			this.Controls.Add(button1);
			this.Controls.Add(rtErrors);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Report";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "LORNENOR Play & Share ";
			this.Load += new System.EventHandler(this.Report_Load);
			this.ResumeLayout(false);
        }
		

        public Report()
        {
            InitializeComponent();
        }

        private void Report_Load(object sender, System.EventArgs e)
        {
            rtErrors.SuspendLayout();

            rtErrors.Text = "";

            if( !PLog.bFolderSucess )
            {
                rtErrors.SelectionFont = new System.Drawing.Font( "Arial", 10, System.Drawing.FontStyle.Bold );
                rtErrors.SelectionColor = System.Drawing.Color.FromArgb( 192, 0, 0 );
                rtErrors.SelectedText = "Error creating enhanced presentation playback.\r\nLocation: Not exist.\r\n";
            }
            else if( PLog.bUseZip )
            {
                if( !PLog.bZipSuccess )
                {
                    rtErrors.SelectionFont = new System.Drawing.Font( "Arial", 10, System.Drawing.FontStyle.Bold );
                    rtErrors.SelectionColor = System.Drawing.Color.FromArgb( 192, 0, 0 );
                    rtErrors.SelectedText = "Error archiving enhanced presentation playback. Data stored as folder\r\nLocation: " + strPath + "\\" + strPresentationName + "\r\n";
                }
                else if (!PLog.bSelfSuccess)
                {
                    rtErrors.SelectionFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
                    rtErrors.SelectionColor = System.Drawing.Color.FromArgb(192, 0, 0);
                    rtErrors.SelectedText = "Error creating self-extracting archive. Data stored as zip file.\r\nLocation: " + strPath + "\\"+PLog.PresentationName+".zip\r\n";
                }
                else
                {
                    rtErrors.SelectionFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
                    rtErrors.SelectionColor = System.Drawing.Color.FromArgb(0, 0, 0);
                    rtErrors.SelectedText = "Presentation successfully packed to self extracting archive.\r\nLocation: " + strPath + "\\" + PLog.PresentationName + ".exe\r\n";
                }
            }
            else
            {
                rtErrors.SelectionFont = new System.Drawing.Font( "Arial", 10, System.Drawing.FontStyle.Bold );
                rtErrors.SelectionColor = System.Drawing.Color.FromArgb( 0, 0, 0 );
                rtErrors.SelectedText = "Presentation successfully packed to folder.\r\nLocation: " + strPath + "\\" + strPresentationName + "\r\n";
            }

            if( PLog.saErrors.Length != 0 )
            {
                rtErrors.SelectionFont = new System.Drawing.Font( "Arial", 10, System.Drawing.FontStyle.Bold );
                rtErrors.SelectionColor = System.Drawing.Color.FromArgb( 192, 0, 0 );
                rtErrors.SelectedText = "\r\nErrors:\r\n";
            }

        foreach( string error in PLog.saErrors )
            {
                rtErrors.SelectionFont = new System.Drawing.Font( "Arial", 10, System.Drawing.FontStyle.Bold );
                rtErrors.SelectionColor = System.Drawing.Color.FromArgb( 192, 0, 0 );
                rtErrors.SelectedText = "    " + error + "\r\n";
            }

            rtErrors.Select( 0, 0 );

            rtErrors.ResumeLayout();
        }

    }    
}
