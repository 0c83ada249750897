/*
 * Window that collects consent, an e-mail account and an output folder, then asks the wrapper to
 * write a license request file named after this machine. The wrapper is loaded before the controls
 * are built, and the identification is filled in before Browse can use it to name the file. Every
 * input change reruns one check that enables Generate only when all three inputs are present.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Management;

namespace telneno.LicenseRequest
{
	public class MainForm : Form
	{
		private LicensePreparationWrapper m_oWrapper;

		public MainForm()
		{
			m_oWrapper = new LicensePreparationWrapper();
			// The result is ignored, so a failed load shows up later as the "Failed to load
			// library" message from GenerateRequest.
			m_oWrapper.Initialize();

			InitializeComponent();
			// Runs after InitializeComponent because it writes into a control that only exists
			// afterwards.
			SetIdentification();
			UpdateGenerateButtonState();
		}

		private void UpdateGenerateButtonState()
		{
			m_oGenerateButton.Enabled = m_oAgreementCheckbox.Checked &
			                            (m_oAccountText.Text.Length > 0) &
			                            (m_oFileText.Text.Length > 0);
		}

		private void SetIdentification()
		{
			ManagementObjectSearcher oBIOS =
				new ManagementObjectSearcher("root\\CIMV2", "SELECT SerialNumber FROM Win32_BIOS");

			ManagementObjectCollection.ManagementObjectEnumerator cBIOSEnumerator =
				oBIOS.Get().GetEnumerator();
			// Takes the first WMI result only, and a missing row leaves the serial empty.
			string sBIOSSerial = cBIOSEnumerator.MoveNext() ? (string) cBIOSEnumerator.Current["SerialNumber"] : "";

			ManagementObjectSearcher oComputer =
				new ManagementObjectSearcher("root\\CIMV2", "SELECT Name FROM Win32_ComputerSystem");
			ManagementObjectCollection.ManagementObjectEnumerator cComputerEnumerator =
				oComputer.Get().GetEnumerator();
			string sComputerName = cComputerEnumerator.MoveNext() ? (string) cComputerEnumerator.Current["Name"] : "";

			
			// A dash appears only when both parts are non-empty: name PC1 and serial 42 give
			// PC1-42, while an empty serial gives just PC1.
			m_oIdentificationText.Text = string.Format(
				"{0}{1}{2}",
				sComputerName,
				(!string.IsNullOrEmpty(sComputerName) && !string.IsNullOrEmpty(sBIOSSerial)) ? "-" : "",
				sBIOSSerial);
		}

		private void m_oAgreementCheckbox_CheckedChanged(object sender, EventArgs e)
		{
            UpdateGenerateButtonState();
		}

		private void m_oAccountText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
            try
            {
            	// test if email address is valid
				if (!String.IsNullOrEmpty(m_oAccountText.Text))
				{
	            	// The MailAddress constructor throws on a malformed address, which is what
	            	// sends control to the catch block; empty text skips the check and so passes.
	            	new MailAddress(m_oAccountText.Text);
				}
            }           
            catch (Exception ) 
			{
            	if (MessageBox.Show("The e-mail address provided is invalid. Please enter a valid address.",
				                "Invalid D-BOX Jukebox Account",
				                MessageBoxButtons.OKCancel,
				                MessageBoxIcon.Warning) == DialogResult.OK)
				{
            		m_oAccountText.Select(0, m_oAccountText.Text.Length);
					// Cancelling keeps focus in the box with the text selected. The other branch
					// clears the box, so validation then succeeds and the empty account disables
					// Generate.
					e.Cancel = true;            		
				}
				else
				{
					m_oAccountText.Text = "";
				}
        	}
		}

		private void m_oBrowseButton_Click(object sender, EventArgs e)
		{			
			FolderBrowserDialog oDialog = new FolderBrowserDialog();
			if (oDialog.ShowDialog() == DialogResult.OK && !String.IsNullOrWhiteSpace(oDialog.SelectedPath))
			{
				// The field is read-only, so this is the only place in the form that gives it a
				// path; folder C:\Out with identification PC1-42 gives C:\Out\PC1-42.dlr. Setting
				// it fires TextChanged, which rechecks the button.
				m_oFileText.Text = Path.Combine(
					oDialog.SelectedPath,
					string.Format("{0}.dlr", m_oIdentificationText.Text));
			}
		}

		private void m_oFileText_TextChanged(object sender, EventArgs e)
		{
            UpdateGenerateButtonState();
		}

		private void m_oAccountText_Validated(object sender, EventArgs e)
		{
            UpdateGenerateButtonState();
		}

		private void m_oGenerateButton_Click(object sender, EventArgs e)
		{
			string sError;
			if (m_oWrapper.GenerateRequest(m_oFileText.Text, m_oAccountText.Text, out sError))
			{
				MessageBox.Show(
					"Generated license request successfully. Please send this file to D-BOX to register your computer",
					"Success",
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
			}
			else
			{
				MessageBox.Show(
					string.Format("Failed to generate license request: {0}",sError),
					"Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.m_oFileLabel = new System.Windows.Forms.Label();
            this.m_oFileText = new System.Windows.Forms.TextBox();
            this.m_oBrowseButton = new System.Windows.Forms.Button();
            this.m_oGenerateButton = new System.Windows.Forms.Button();
            this.m_oDescriptionLabel = new System.Windows.Forms.Label();
            this.m_oAgreementCheckbox = new System.Windows.Forms.CheckBox();
            this.m_oAccountLabel = new System.Windows.Forms.Label();
            this.m_oAccountText = new System.Windows.Forms.TextBox();
            this.m_oIdentificationLabel = new System.Windows.Forms.Label();
            this.m_oIdentificationText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_oFileLabel
            // 
            this.m_oFileLabel.AutoSize = true;
            this.m_oFileLabel.Location = new System.Drawing.Point(12, 205);
            this.m_oFileLabel.Name = "m_oFileLabel";
            this.m_oFileLabel.Size = new System.Drawing.Size(63, 13);
            this.m_oFileLabel.TabIndex = 0;
            this.m_oFileLabel.Text = "File location";
            // 
            // m_oFileText
            // 
            this.m_oFileText.Location = new System.Drawing.Point(81, 202);
            this.m_oFileText.Name = "m_oFileText";
            this.m_oFileText.ReadOnly = true;
            this.m_oFileText.Size = new System.Drawing.Size(441, 20);
            this.m_oFileText.TabIndex = 4;
            this.m_oFileText.TextChanged += new System.EventHandler(this.m_oFileText_TextChanged);
            // 
            // m_oBrowseButton
            // 
            this.m_oBrowseButton.Location = new System.Drawing.Point(528, 200);
            this.m_oBrowseButton.Name = "m_oBrowseButton";
            this.m_oBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.m_oBrowseButton.TabIndex = 5;
            this.m_oBrowseButton.Text = "Browse...";
            this.m_oBrowseButton.UseVisualStyleBackColor = true;
            this.m_oBrowseButton.Click += new System.EventHandler(this.m_oBrowseButton_Click);
            // 
            // m_oGenerateButton
            // 
            this.m_oGenerateButton.Location = new System.Drawing.Point(12, 228);
            this.m_oGenerateButton.Name = "m_oGenerateButton";
            this.m_oGenerateButton.Size = new System.Drawing.Size(591, 23);
            this.m_oGenerateButton.TabIndex = 6;
            this.m_oGenerateButton.Text = "Generate file";
            this.m_oGenerateButton.UseVisualStyleBackColor = true;
            this.m_oGenerateButton.Click += new System.EventHandler(this.m_oGenerateButton_Click);
            // 
            // m_oDescriptionLabel
            // 
            this.m_oDescriptionLabel.Location = new System.Drawing.Point(12, 12);
            this.m_oDescriptionLabel.Margin = new System.Windows.Forms.Padding(3);
            this.m_oDescriptionLabel.Name = "m_oDescriptionLabel";
            this.m_oDescriptionLabel.Size = new System.Drawing.Size(591, 58);
            this.m_oDescriptionLabel.TabIndex = 0;
            this.m_oDescriptionLabel.Text = resources.GetString("m_oDescriptionLabel.Text");
            // 
            // m_oAgreementCheckbox
            // 
            this.m_oAgreementCheckbox.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_oAgreementCheckbox.Location = new System.Drawing.Point(15, 76);
            this.m_oAgreementCheckbox.Name = "m_oAgreementCheckbox";
            this.m_oAgreementCheckbox.Size = new System.Drawing.Size(588, 33);
            this.m_oAgreementCheckbox.TabIndex = 1;
            this.m_oAgreementCheckbox.Text = "I agree to transmit non-personal information about my computer hardware and operat" +
    "ing system to D-BOX for activation purposes.";
            this.m_oAgreementCheckbox.UseVisualStyleBackColor = true;
            this.m_oAgreementCheckbox.CheckedChanged += new System.EventHandler(this.m_oAgreementCheckbox_CheckedChanged);
            // 
            // m_oAccountLabel
            // 
            this.m_oAccountLabel.AutoSize = true;
            this.m_oAccountLabel.Location = new System.Drawing.Point(12, 179);
            this.m_oAccountLabel.Name = "m_oAccountLabel";
            this.m_oAccountLabel.Size = new System.Drawing.Size(155, 13);
            this.m_oAccountLabel.TabIndex = 0;
            this.m_oAccountLabel.Text = "D-BOX Jukebox e-mail account";
            // 
            // m_oAccountText
            // 
            this.m_oAccountText.Location = new System.Drawing.Point(170, 176);
            this.m_oAccountText.Name = "m_oAccountText";
            this.m_oAccountText.Size = new System.Drawing.Size(352, 20);
            this.m_oAccountText.TabIndex = 3;
            this.m_oAccountText.Validating += new System.ComponentModel.CancelEventHandler(this.m_oAccountText_Validating);
            this.m_oAccountText.Validated += new System.EventHandler(this.m_oAccountText_Validated);
            // 
            // m_oIdentificationLabel
            // 
            this.m_oIdentificationLabel.AutoSize = true;
            this.m_oIdentificationLabel.Location = new System.Drawing.Point(12, 153);
            this.m_oIdentificationLabel.Name = "m_oIdentificationLabel";
            this.m_oIdentificationLabel.Size = new System.Drawing.Size(114, 13);
            this.m_oIdentificationLabel.TabIndex = 0;
            this.m_oIdentificationLabel.Text = "Computer identification";
            // 
            // m_oIdentificationText
            // 
            this.m_oIdentificationText.Location = new System.Drawing.Point(132, 150);
            this.m_oIdentificationText.Name = "m_oIdentificationText";
            this.m_oIdentificationText.ReadOnly = true;
            this.m_oIdentificationText.Size = new System.Drawing.Size(390, 20);
            this.m_oIdentificationText.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(615, 266);
            this.Controls.Add(this.m_oIdentificationText);
            this.Controls.Add(this.m_oIdentificationLabel);
            this.Controls.Add(this.m_oAccountText);
            this.Controls.Add(this.m_oAccountLabel);
            this.Controls.Add(this.m_oAgreementCheckbox);
            this.Controls.Add(this.m_oDescriptionLabel);
            this.Controls.Add(this.m_oGenerateButton);
            this.Controls.Add(this.m_oBrowseButton);
            this.Controls.Add(this.m_oFileText);
            this.Controls.Add(this.m_oFileLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "D-BOX Motion Engine License Request";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        private Label m_oFileLabel;
        private TextBox m_oFileText;
        private Button m_oBrowseButton;
        private Button m_oGenerateButton;
        private Label m_oDescriptionLabel;
        private CheckBox m_oAgreementCheckbox;
        private Label m_oAccountLabel;
        private TextBox m_oAccountText;
        private Label m_oIdentificationLabel;
        private TextBox m_oIdentificationText;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
