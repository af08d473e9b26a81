using System;
using System.Windows.Forms;

namespace PPPlayback
{
    /// <summary>
    /// Result dialog. PLog, strPath and strPresentationName must be set before the form loads,
    /// because Report_Load reads them without checks.
    /// </summary>
    internal class Report : Form
    {
        public string strPath;
        public string strPresentationName;
        public PackLog PLog;

        private System.ComponentModel.IContainer components;
        private RichTextBox rtErrors;
        private Button button1;

        public Report()
        {
            InitializeComponent();
        }

        private void Report_Load(object sender, EventArgs e)
        {
            rtErrors.SuspendLayout();
            rtErrors.Text = "";
            
            // Folder, zip and self-extracting steps are checked in that order. A later step is
            // reported only when the earlier one succeeded, and each failure names the last format
            // that was written.
            if (!PLog.bFolderSucess)
            {
                // Font and colour are set before SelectedText so the appended text takes them.
                // Every block below repeats this order.
                rtErrors.SelectionFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
                rtErrors.SelectionColor = System.Drawing.Color.FromArgb(192, 0, 0);
                rtErrors.SelectedText = "Error creating enhanced presentation playback.\r\nLocation: Not exist.\r\n";
            }
            else if (PLog.bUseZip)
            {
                if (!PLog.bZipSuccess)
                {
                    rtErrors.SelectionFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
                    rtErrors.SelectionColor = System.Drawing.Color.FromArgb(192, 0, 0);
                    // Folder locations use strPresentationName, while the zip and exe locations
                    // use PLog.PresentationName.
                    rtErrors.SelectedText = "Error archiving enhanced presentation playback. Data stored as folder\r\nLocation: " + strPath + "\\" + strPresentationName + "\r\n";
                }
                else if (!PLog.bSelfSuccess)
                {
                    rtErrors.SelectionFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
                    rtErrors.SelectionColor = System.Drawing.Color.FromArgb(192, 0, 0);
                    rtErrors.SelectedText = "Error creating self-extracting archive. Data stored as zip file.\r\nLocation: " + strPath + "\\" + PLog.PresentationName + ".zip\r\n";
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
                rtErrors.SelectionFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
                rtErrors.SelectionColor = System.Drawing.Color.FromArgb(0, 0, 0);
                rtErrors.SelectedText = "Presentation successfully packed to folder.\r\nLocation: " + strPath + "\\" + strPresentationName + "\r\n";
            }

            // saErrors must not be null. An empty array adds neither the header nor any lines.
            if (PLog.saErrors.Length > 0)
            {
                rtErrors.SelectionFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
                rtErrors.SelectionColor = System.Drawing.Color.FromArgb(192, 0, 0);
                rtErrors.SelectedText = "\r\nErrors:\r\n";
            }

            foreach (string s in PLog.saErrors)
            {
                rtErrors.SelectionFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
                rtErrors.SelectionColor = System.Drawing.Color.FromArgb(192, 0, 0);
                rtErrors.SelectedText = "    " + s + "\r\n";

            }
            // Moves the caret back to the start so the report opens scrolled to the top.
            rtErrors.Select(0, 0);
            rtErrors.ResumeLayout();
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
            this.rtErrors = new System.Windows.Forms.RichTextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rtErrors
            // 
            this.rtErrors.Location = new System.Drawing.Point(12, 12);
            this.rtErrors.Name = "rtErrors";
            this.rtErrors.Size = new System.Drawing.Size(594, 380);
            this.rtErrors.TabIndex = 0;
            this.rtErrors.Text = "";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(273, 398);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "Close";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // Report
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(618, 430);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.rtErrors);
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
      }
}
