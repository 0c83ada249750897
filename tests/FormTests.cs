/*
 * Tests MainForm built directly, on the Win32_ComputerSystem and Win32_BIOS answers of the stub.
 * They check its title, description and icon, the identification text shown, and the rule for
 * enabling the generate button. Controls are found by name in the form's Controls collection.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace telneno.LicenseRequest.Tests
{
	public class FormTests
	{
		[Fact]
		public void FormOpensWithTitleDescriptionAndIcon()
		{
			using (MainForm oForm = new MainForm())
			using (Form oPlainForm = new Form())
			{
				Assert.Equal("D-BOX Motion Engine License Request", oForm.Text);
				Assert.Contains("Generate file", oForm.Controls["m_oDescriptionLabel"].Text);
				// A fresh Form carries the default icon, so a different instance shows that
				// MainForm sets its own.
				Assert.NotSame(oPlainForm.Icon, oForm.Icon);
			}
		}

		[Fact]
		public void IdentificationIsHostNameDashSerial()
		{
			// The expected serial is the DMI product serial when that file exists, else the
			// machine id.
			string sSerial = File.Exists("/sys/class/dmi/id/product_serial") ?
				File.ReadAllText("/sys/class/dmi/id/product_serial").Trim() :
				File.ReadAllText("/etc/machine-id").Trim();
			using (MainForm oForm = new MainForm())
			{
				Assert.Equal(Environment.MachineName + "-" + sSerial, oForm.Controls["m_oIdentificationText"].Text);
			}
		}

		[Fact]
		public void GenerateButtonNeedsAgreementAccountAndFile()
		{
			using (MainForm oForm = new MainForm())
			{
				CheckBox oAgreement = (CheckBox) oForm.Controls["m_oAgreementCheckbox"];
				Control oAccount = oForm.Controls["m_oAccountText"];
				Control oFile = oForm.Controls["m_oFileText"];
				Control oGenerate = oForm.Controls["m_oGenerateButton"];

				oAccount.Text = "name@example.com";
				oFile.Text = "/tmp/request.dlr";
				// Account and file are filled but the agreement is unchecked, so the button stays
				// off.
				Assert.False(oGenerate.Enabled);
				oAgreement.Checked = true;
				Assert.True(oGenerate.Enabled);
				// Each later step clears one field while the other two conditions hold.
				oFile.Text = "";
				Assert.False(oGenerate.Enabled);
				oAccount.Text = "";
				oFile.Text = "/tmp/request.dlr";
				Assert.False(oGenerate.Enabled);
			}
		}
	}
}
