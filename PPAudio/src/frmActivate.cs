/*
 * Activation dialog: Load shows the installation ID held by the add-in's edition control, and
 * Activate compares the typed code with the three edition codes that control computes. On a match
 * it writes the code to two registry values, sets the edition and closes with OK. Any exception on
 * that path is logged when a log exists and is then shown, and the dialog stays open.
 */
namespace PPAudio
{
	using System;
	using System.Windows.Forms;
	using Microsoft.Win32;

	/// <summary>
	/// Takes an activation code for this installation. OK accepts only a code equal to one that
	/// PPTAudioEditionControl computes for this installation ID (Deluxe, Standard or Lite); it
	/// is stored where CheckActivation reads it (strRegKey\Service and strCheckRegKey\ID), the
	/// edition is set and the dialog returns OK. Any other code is refused.
	/// </summary>
	internal class frmActivate : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblID;
		private System.Windows.Forms.TextBox txtID;
		private System.Windows.Forms.Label lblCode;
		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Shown at the top of the dialog, e.g. why activation is asked for.
		/// </summary>
		public string strUserMessage;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblID = new System.Windows.Forms.Label();
			this.txtID = new System.Windows.Forms.TextBox();
			this.lblCode = new System.Windows.Forms.Label();
			this.txtCode = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.lblMessage.Location = new System.Drawing.Point(12, 9);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(360, 32);
			this.lblMessage.TabIndex = 0;
			// 
			// lblID
			// 
			this.lblID.AutoSize = true;
			this.lblID.Location = new System.Drawing.Point(12, 50);
			this.lblID.Name = "lblID";
			this.lblID.Size = new System.Drawing.Size(80, 13);
			this.lblID.TabIndex = 1;
			this.lblID.Text = "Installation ID:";
			// 
			// txtID
			// 
			this.txtID.Location = new System.Drawing.Point(110, 47);
			this.txtID.Name = "txtID";
			this.txtID.ReadOnly = true;
			this.txtID.Size = new System.Drawing.Size(262, 20);
			this.txtID.TabIndex = 2;
			this.txtID.TabStop = false;
			// 
			// lblCode
			// 
			this.lblCode.AutoSize = true;
			this.lblCode.Location = new System.Drawing.Point(12, 80);
			this.lblCode.Name = "lblCode";
			this.lblCode.Size = new System.Drawing.Size(85, 13);
			this.lblCode.TabIndex = 3;
			this.lblCode.Text = "Activation code:";
			// 
			// txtCode
			// 
			this.txtCode.Location = new System.Drawing.Point(110, 77);
			this.txtCode.Name = "txtCode";
			this.txtCode.Size = new System.Drawing.Size(262, 20);
			this.txtCode.TabIndex = 4;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(216, 112);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "Activate";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(297, 112);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// frmActivate
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 147);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblID);
			this.Controls.Add(this.txtID);
			this.Controls.Add(this.lblCode);
			this.Controls.Add(this.txtCode);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmActivate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Activation";
			this.Load += new System.EventHandler(this.frmActivate_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public frmActivate()
		{
			InitializeComponent();
			strUserMessage = "";
		}

		private void frmActivate_Load(object sender, EventArgs e)
		{
			this.Text = PPAudio.Properties.Resources.strAppName + " Activation";
			// Callers set strUserMessage after construction and before showing the form.
			lblMessage.Text = strUserMessage;
			// txtID is read-only and outside the tab order, so only the code box takes input.
			txtID.Text = Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				PPTAudioEditionControl clsEdition = Globals.ThisAddIn.m_clsEditionControl;
				// Trim drops spaces around the pasted code, but the comparison below is exact and
				// case-sensitive.
				string strCode = txtCode.Text.Trim();
				string strEdition = "";

				// An empty code is never compared: the Get...ActivationCode methods return ""
				// when no installation ID can be had.
				if (strCode != "")
				{
					// The first match wins, in the order Deluxe, Standard, Lite; a code equal to
					// both the Standard and the Lite code yields Standard.
					if (strCode == clsEdition.GetDeluxeActivationCode())
						strEdition = "Deluxe";
					else if (strCode == clsEdition.GetStandardActivationCode())
						strEdition = "Standard";
					else if (strCode == clsEdition.GetLiteActivationCode())
						strEdition = "Lite";
				}

				if (strEdition == "")
				{
					MessageBox.Show("The activation code is not valid for this installation.", PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					// The dialog stays open because btnOK has no DialogResult of its own, so the
					// code can be retyped.
					txtCode.SelectAll();
					txtCode.Focus();
					return;
				}

				// Registry.SetValue creates the keys when they are missing. Both writes happen
				// before m_strEdition is set, so a registry exception leaves the edition unchanged
				// and goes to the catch.
				Registry.SetValue(PPAudio.Properties.Resources.strRegKey, "Service", strCode, RegistryValueKind.String);
				Registry.SetValue(PPAudio.Properties.Resources.strCheckRegKey, "ID", strCode, RegistryValueKind.String);

				clsEdition.m_strEdition = strEdition;
				// ReadLiteCounters runs only after the edition has become Lite.
				if (strEdition == "Lite")
					clsEdition.ReadLiteCounters();

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception err)
			{
				// Logging is skipped when no log exists, but the message box is always shown.
				if (Globals.ThisAddIn.m_ErrorLog != null)
					Globals.ThisAddIn.m_ErrorLog.LogError("frmActivate", err);
				MessageBox.Show("Activation error!\r\n" + err.Message, PPAudio.Properties.Resources.strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
