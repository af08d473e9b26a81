/*
 * Modal one-line prompt: the caller's public fields carry the caption, label and preset text into
 * the form, Load copies them onto the controls, and OK copies the edited text back into strResult.
 */
namespace PPAudio
{
    /// <summary>
    /// One-line text prompt. The caller sets strCaption, strLabel and the preset strResult, and
    /// reads strResult back after OK.
    /// </summary>
    internal class UserInput : System.Windows.Forms.Form
    {
        public string strCaption = "";
        public string strLabel = "";
        public string strResult = "";

        private System.Windows.Forms.Label lblInput;
        private System.Windows.Forms.TextBox tbInput;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public UserInput()
        {
            InitializeComponent();
        }

        private void UserInput_Load(object sender, System.EventArgs e)
        {
            // Load runs before the form is shown, so the caller must set these fields before
            // ShowDialog.
            this.Text = strCaption;
            lblInput.Text = strLabel;
            tbInput.Text = strResult;
            // The preset text is selected so that typing replaces it at once.
            tbInput.SelectAll();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Only OK writes strResult, so after Cancel it still holds the preset value.
            strResult = tbInput.Text;
        }

        private void InitializeComponent()
        {
            this.lblInput = new System.Windows.Forms.Label();
            this.tbInput = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInput
            // 
            this.lblInput.AutoSize = true;
            this.lblInput.Location = new System.Drawing.Point(12, 15);
            this.lblInput.Name = "lblInput";
            this.lblInput.TabIndex = 0;
            // 
            // tbInput
            // 
            this.tbInput.Location = new System.Drawing.Point(12, 34);
            this.tbInput.Name = "tbInput";
            this.tbInput.Size = new System.Drawing.Size(270, 20);
            this.tbInput.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(126, 66);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(207, 66);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // UserInput
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(294, 101);
            this.Controls.Add(this.lblInput);
            this.Controls.Add(this.tbInput);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserInput";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.UserInput_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
