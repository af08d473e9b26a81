/*
 * Shows product information and two add-in options. Load fills lvProductInfo with label/value rows
 * from m_clsEditionControl, sets the controls from m_clsAddInSettings and then clears m_bStartUp.
 * The option handlers write each change straight into m_clsAddInSettings and into the registry key
 * strRegKey as the bool's text, "True" or "False". The Upgrade button opens frmActivate and
 * rebuilds the rows afterwards, because activation may change the edition and its counters.
 */
namespace PPAudio
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	internal class frmSettings : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns toolTip1, so Dispose releases it together with the form.
		/// </summary>
		System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox chkErrorLogging;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button btnActivate;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		/// <summary>
		/// rbAdvanced is captioned "Advanced" and rbBeginner "Standard"; the settings flag is
		/// m_bUIAdvancedMode.
		/// </summary>
		private System.Windows.Forms.RadioButton rbAdvanced;
		private System.Windows.Forms.RadioButton rbBeginner;
		/// <summary>
		/// Has two columns with no headers: the row text is the label and the single sub-item is
		/// the value.
		/// </summary>
		private System.Windows.Forms.ListView lvProductInfo;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.ToolTip toolTip1;

		private bool m_bStartUp;

		/// <summary>
		/// Releases the component container, which holds toolTip1; the base call disposes the
		/// controls.
		/// </summary>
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

		/// <summary>
		/// chkErrorLogging is wired to Click rather than CheckedChanged, and rbAdvanced has no
		/// handler of its own.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.chkErrorLogging = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnCopy = new System.Windows.Forms.Button();
			this.lvProductInfo = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnActivate = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rbAdvanced = new System.Windows.Forms.RadioButton();
			this.rbBeginner = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.chkErrorLogging);
			this.groupBox4.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.groupBox4.Location = new System.Drawing.Point(12, 248);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(412, 57);
			this.groupBox4.TabIndex = 8;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Add-in application log";
			// 
			// chkErrorLogging
			// 
			this.chkErrorLogging.AutoSize = true;
			this.chkErrorLogging.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkErrorLogging.Location = new System.Drawing.Point(19, 25);
			this.chkErrorLogging.Name = "chkErrorLogging";
			this.chkErrorLogging.Size = new System.Drawing.Size(96, 17);
			this.chkErrorLogging.TabIndex = 9;
			this.chkErrorLogging.Text = "Enable logging";
			this.chkErrorLogging.UseVisualStyleBackColor = true;
			this.chkErrorLogging.Click += new System.EventHandler(this.chkErrorLogging_CheckedChanged);
			// 
			// groupBox3
			// 
            this.groupBox3.Controls.Add(this.btnCopy);
			this.groupBox3.Controls.Add(this.lvProductInfo);
			this.groupBox3.Controls.Add(this.btnActivate);
			this.groupBox3.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.groupBox3.Location = new System.Drawing.Point(12, 104);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(412, 138);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Product information";
			// 
            // btnCopy
            //
            this.btnCopy.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnCopy.Location = new System.Drawing.Point(87, 105);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(75, 23);
            this.btnCopy.TabIndex = 10;
            this.btnCopy.Text = "Copy ID";
            this.toolTip1.SetToolTip(this.btnCopy, "Copy Installation ID to clipboard");
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            //
			// lvProductInfo
			//
			this.lvProductInfo.BackColor = System.Drawing.SystemColors.Window;
			this.lvProductInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.lvProductInfo.FullRowSelect = true;
			this.lvProductInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvProductInfo.Location = new System.Drawing.Point(6, 19);
			this.lvProductInfo.Name = "lvProductInfo";
			this.lvProductInfo.Size = new System.Drawing.Size(400, 80);
			this.lvProductInfo.TabIndex = 9;
			this.lvProductInfo.UseCompatibleStateImageBehavior = false;
			this.lvProductInfo.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 165;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Width = 199;
			// 
			// btnActivate
			// 
			this.btnActivate.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnActivate.Location = new System.Drawing.Point(6, 105);
			this.btnActivate.Name = "btnActivate";
			this.btnActivate.Size = new System.Drawing.Size(75, 23);
			this.btnActivate.TabIndex = 7;
			this.btnActivate.Text = "Upgrade";
			this.btnActivate.UseVisualStyleBackColor = true;
			this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(412, 86);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Copyright";
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label1.Location = new System.Drawing.Point(19, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(387, 52);
			this.label1.TabIndex = 1;
			this.label1.Text = "123PPT Music && SoundFX Studio\r\nversion 2.0.\r\n© 2010 sample-vendor.example.\r\nAll " +
				"rights reserved.\r\n";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rbAdvanced);
			this.groupBox2.Controls.Add(this.rbBeginner);
			this.groupBox2.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.groupBox2.Location = new System.Drawing.Point(12, 311);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(412, 97);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "123PPT Music && SoundFX Wizard mode";
			// 
			// rbAdvanced
			// 
			this.rbAdvanced.AutoSize = true;
			this.rbAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rbAdvanced.Location = new System.Drawing.Point(22, 51);
			this.rbAdvanced.Name = "rbAdvanced";
			this.rbAdvanced.Size = new System.Drawing.Size(74, 17);
			this.rbAdvanced.TabIndex = 12;
			this.rbAdvanced.TabStop = true;
			this.rbAdvanced.Text = "Advanced";
			this.rbAdvanced.UseVisualStyleBackColor = true;
			// 
			// rbBeginner
			// 
			this.rbBeginner.AutoSize = true;
			this.rbBeginner.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rbBeginner.Location = new System.Drawing.Point(22, 28);
			this.rbBeginner.Name = "rbBeginner";
			this.rbBeginner.Size = new System.Drawing.Size(68, 17);
			this.rbBeginner.TabIndex = 11;
			this.rbBeginner.TabStop = true;
			this.rbBeginner.Text = "Standard";
			this.rbBeginner.UseVisualStyleBackColor = true;
			this.rbBeginner.CheckedChanged += new System.EventHandler(this.rbBeginner_CheckedChanged);
			// 
			// frmSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(436, 420);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "123PPT Music & SoundFX Studio Settings";
			this.Load += new System.EventHandler(this.frmSettings_Load);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}

		public frmSettings()
		{
			InitializeComponent();
			// Stays true until Load has filled the controls, so the logging handler ignores
			// changes made while the form is being set up.
			m_bStartUp = true;
		}

        private void frmSettings_Load(object sender, EventArgs e)
		{
			// Replaces the designer caption with the application name from resources.
			this.Text = PPAudio.Properties.Resources.strAppName;
			
			lvProductInfo.Items.Clear();
			ListViewItem item = lvProductInfo.Items.Add("Installation ID:");
			// Turned off so each value sub-item keeps its own style instead of copying the row's
			// style.
			item.UseItemStyleForSubItems = false;
			item.SubItems.Add(Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID);
            
			item = lvProductInfo.Items.Add("Product edition:");
			item.UseItemStyleForSubItems = false;
			item.SubItems.Add(Globals.ThisAddIn.m_clsEditionControl.m_strEdition);

			// Only the Lite edition shows the three remaining-import counters.
			if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
			{
				item = lvProductInfo.Items.Add("Music imports remaining:");
				item.UseItemStyleForSubItems = false;
				item.SubItems.Add(
					Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter.ToString());
				
                item = lvProductInfo.Items.Add("SoundFX imports remaining:");
				item.UseItemStyleForSubItems = false;
				item.SubItems.Add(
					Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter.ToString());
				
                item = lvProductInfo.Items.Add("Music playlist imports remaining:");
				item.UseItemStyleForSubItems = false;
				item.SubItems.Add(
					Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter.ToString());
			}

			chkErrorLogging.Checked = Globals.ThisAddIn.m_clsAddInSettings.m_bLogErrors;
			// Both buttons are set from the one flag, so exactly one of them shows as checked.
			rbBeginner.Checked = !Globals.ThisAddIn.m_clsAddInSettings.m_bUIAdvancedMode;
			rbAdvanced.Checked = Globals.ThisAddIn.m_clsAddInSettings.m_bUIAdvancedMode;

			// Upgrade stays available for every edition string except exactly "Deluxe", including
			// an empty one.
			btnActivate.Enabled = Globals.ThisAddIn.m_clsEditionControl.m_strEdition != "Deluxe";
			m_bStartUp = false;
		}

		private void btnActivate_Click(object sender, System.EventArgs e)
		{
			frmActivate dlg = new frmActivate();
			// The activation dialog may change the edition, so afterwards the button state and
			// every row are rebuilt from current values, the same way as in Load.
			dlg.ShowDialog();

			btnActivate.Enabled = 
				Globals.ThisAddIn.m_clsEditionControl.m_strEdition != "Deluxe";

			// Cleared first so repeated upgrades do not stack duplicate rows; the rows follow the
			// same order and Lite-only rule as in Load.
			lvProductInfo.Items.Clear();
			ListViewItem item = lvProductInfo.Items.Add("Installation ID:");
			item.UseItemStyleForSubItems = false;
			item.SubItems.Add(Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID);
			
			item = lvProductInfo.Items.Add("Product edition:");
			item.UseItemStyleForSubItems = false;
			item.SubItems.Add(Globals.ThisAddIn.m_clsEditionControl.m_strEdition);

			if (Globals.ThisAddIn.m_clsEditionControl.m_strEdition == "Lite")
			{
				item = lvProductInfo.Items.Add("Music imports remaining:");
				item.UseItemStyleForSubItems = false;
				item.SubItems.Add(
					Globals.ThisAddIn.m_clsEditionControl.m_nLiteMusicCounter.ToString());
				
                item = lvProductInfo.Items.Add("SoundFX imports remaining:");
				item.UseItemStyleForSubItems = false;
				item.SubItems.Add(
					Globals.ThisAddIn.m_clsEditionControl.m_nLiteSoundFXCounter.ToString());
				
                item = lvProductInfo.Items.Add("Music playlist imports remaining:");
				item.UseItemStyleForSubItems = false;
				item.SubItems.Add(
					Globals.ThisAddIn.m_clsEditionControl.m_nLitePlaylistCounter.ToString());
			}
		}

		private void lbVersionInfo_TextChanged(object sender, System.EventArgs e)
		{
			btnActivate.Enabled = 
				Globals.ThisAddIn.m_clsEditionControl.m_strEdition != "Deluxe";
		}

        /// <summary>
        /// Returns early while m_bStartUp is set, so Load's assignment to chkErrorLogging.Checked
        /// does not save or log anything.
        /// </summary>
        private void chkErrorLogging_CheckedChanged(object sender, EventArgs e)
		{
			if (m_bStartUp)
			{
				return;
			}

			// The new state goes both to the in-memory settings and to the registry value
			// LogErrors, stored as "True" or "False".
			bool bErrorLogging = chkErrorLogging.Checked;

			Globals.ThisAddIn.m_clsAddInSettings.m_bLogErrors = bErrorLogging;

			//write changed setting to reg
			Microsoft.Win32.Registry.SetValue(
				PPAudio.Properties.Resources.strRegKey, 
				"LogErrors", 
				bErrorLogging.ToString());

			// When m_ErrorLog is null the setting is still saved; only the switch-on or switch-off
			// message and the Create or Close call are skipped.
			if (bErrorLogging)
			{
				//if it's being enabled and the errorlog is now created, log the start
				if (Globals.ThisAddIn.m_ErrorLog != null)
				{
					// Create runs before LogEvent so the switch-on message has an open log to go
					// to.
					Globals.ThisAddIn.m_ErrorLog.Create();
					Globals.ThisAddIn.m_ErrorLog.LogEvent("Error Logging is switched on");
				}
			}
			else
			{
				//if it's being disabled and the errorlog is currently created, log the end
				if (Globals.ThisAddIn.m_ErrorLog != null)
				{
					// The switch-off message is written before Close, while the log is still open.
					Globals.ThisAddIn.m_ErrorLog.LogEvent("Error Logging is switched off");
					Globals.ThisAddIn.m_ErrorLog.Close();
				}
			}
		}

		/// <summary>
		/// This handler also covers rbAdvanced: both buttons sit in one group, so checking either
		/// one changes rbBeginner. It has no startup guard, so Load's assignment also fires it and
		/// writes the loaded value back.
		/// </summary>
		private void rbBeginner_CheckedChanged(object sender, EventArgs e)
		{
			// The advanced flag is the inverse of rbBeginner, so it reads true whenever rbBeginner
			// is unchecked. It is stored under UIAdvancedMode as "True" or "False".
			Globals.ThisAddIn.m_clsAddInSettings.m_bUIAdvancedMode = 
				!rbBeginner.Checked;

			//write changed setting to reg
			Microsoft.Win32.Registry.SetValue(
				PPAudio.Properties.Resources.strRegKey, 
				"UIAdvancedMode", 
				Globals.ThisAddIn.m_clsAddInSettings.m_bUIAdvancedMode.ToString());
		}

        private void btnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // SetText throws on a null or empty ID or when the clipboard is busy; any failure
                // is ignored without a message.
                Clipboard.SetText(Globals.ThisAddIn.m_clsEditionControl.m_strInstallationID);
            }
            catch (Exception)
            {
                return;
            }
        }
    }
}
