/*
 * Modal summary of a pack run. The caller sets PLog, strPath and strPresentationName, then calls
 * ShowDialog. On Load the form picks one status message from the PackLog outcome flags and appends
 * each logged error beneath it, styling every piece through the rich text box's selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PPPlayback
{
    class Report : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RichTextBox rtErrors;
        /// <summary>
        /// Its DialogResult of OK makes a click end ShowDialog, so the button needs no Click
        /// handler.
        /// </summary>
        private Button button1;
        /// <summary>
        /// These three fields are read during Load, so they must be set before ShowDialog; a null
        /// PLog makes Report_Load throw.
        /// </summary>
        public string strPath;
        public string strPresentationName;
        public PackLog PLog;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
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
        
        public Report()
            : base()
        {
            InitializeComponent();
        }

        private void Report_Load(object sender, EventArgs e)
        {
            rtErrors.SuspendLayout();
            rtErrors.Text = "";
            // Outcomes are checked in this order: folder failure comes first. In zip mode, a zip
            // failure means the files stay as a folder, a self-extractor failure means they stay
            // as a zip, and otherwise the .exe succeeded. Without zip, the folder succeeded. For
            // example, folder true, zip mode true, zip true and self false gives the zip-file
            // message.
            if (!PLog.bFolderSucess)
            {
                // SelectionFont and SelectionColor set the style at the caret, and assigning
                // SelectedText inserts text there, so successive assignments append runs of
                // different styles. Red (192,0,0) marks failures and black marks success.
                rtErrors.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
                rtErrors.SelectionColor = Color.FromArgb(192, 0, 0);
                rtErrors.SelectedText = "Error creating enhanced presentation playback.\r\nLocation: Not exist.\r\n";
            }
            else
                if (PLog.bUseZip)
                {
                    if (!PLog.bZipSuccess)
                    {
                        rtErrors.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
                        rtErrors.SelectionColor = Color.FromArgb(192, 0, 0);
                        rtErrors.SelectedText = "Error archiving enhanced presentation playback. Data stored as folder\r\nLocation: " + strPath + "\\" + strPresentationName + "\r\n";
                    }
                    else
                        if (!PLog.bSelfSuccess)
                    {
                        rtErrors.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
                        rtErrors.SelectionColor = Color.FromArgb(192, 0, 0);
                        // The zip and exe messages use PLog.PresentationName while the folder
                        // messages use strPresentationName; ThisAddIn fills both from the same
                        // presentation data.
                        rtErrors.SelectedText = "Error creating self-extracting archive. Data stored as zip file.\r\nLocation: " + strPath + "\\" + PLog.PresentationName + ".zip\r\n";
                    }
                    else
                    {
                        rtErrors.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
                        rtErrors.SelectionColor = Color.FromArgb(0, 0, 0);
                        rtErrors.SelectedText = "Presentation successfully packed to self extracting archive.\r\nLocation: " + strPath + "\\" + PLog.PresentationName + ".exe\r\n";
                    }
                }
                else
                {
                    rtErrors.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
                    rtErrors.SelectionColor = Color.FromArgb(0, 0, 0);
                    rtErrors.SelectedText = "Presentation successfully packed to folder.\r\nLocation: " + strPath + "\\" + strPresentationName + "\r\n";
                }
            // The header appears only when at least one error string exists; the loop below then
            // adds one indented line per error.
            if (PLog.saErrors.Length > 0)
            {
                rtErrors.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
                rtErrors.SelectionColor = Color.FromArgb(192, 0, 0);
                rtErrors.SelectedText = "\r\nErrors:\r\n";
            }
            foreach (string str in PLog.saErrors)
            {
                rtErrors.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
                rtErrors.SelectionColor = Color.FromArgb(192, 0, 0);
                rtErrors.SelectedText = "    " + str + "\r\n";
            }
            // Puts the caret back at the start so the dialog opens showing the top of the text.
            rtErrors.Select(0, 0);
            rtErrors.ResumeLayout();
        }
    }
}
