using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace or
{
	/// <summary>
	/// Enter Serial dialog and the licence check. The maker's serial scheme is not part of these
	/// sources and no key may be made for it, so chkSerial accepts no serial: the program stays a
	/// trial. Closing the dialog hides it, because FormMain builds it once and shows it again from
	/// the menu.
	/// </summary>
	public class serial : Form
	{
		private TextBox tbEmail = new TextBox();
		private TextBox tbSerial = new TextBox();
		private Label lInfo = new Label();
		private Button butOk = new Button();
		private Button butClose = new Button();

		public serial()
		{
			Label lEmail = new Label();
			lEmail.Text = "E-mail:";
			lEmail.SetBounds(10,14,60,20);
			tbEmail.Name = "tbEmail";
			tbEmail.SetBounds(75,12,200,20);

			Label lSerial = new Label();
			lSerial.Text = "Serial:";
			lSerial.SetBounds(10,42,60,20);
			tbSerial.Name = "tbSerial";
			tbSerial.SetBounds(75,40,200,20);

			lInfo.Name = "lInfo";
			lInfo.ForeColor = Color.SteelBlue;
			lInfo.SetBounds(10,70,265,30);

			butOk.Text = "OK";
			butOk.SetBounds(115,105,75,25);
			butOk.Click += new EventHandler(butOk_Click);

			butClose.Text = "Close";
			butClose.SetBounds(200,105,75,25);
			butClose.Click += new EventHandler(butClose_Click);

			Controls.AddRange(new Control[] {lEmail,tbEmail,lSerial,tbSerial,lInfo,butOk,butClose});
			ClientSize = new Size(285,140);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Enter Serial";
		}

		public bool chkSerial(string sn)
		{
			return false;
		}

		private void butOk_Click(object sender, EventArgs e)
		{
			if(tbEmail.Text == "")
			{
				lInfo.Text = "Please enter your e-mail address.";
				return;
			}

			if(tbSerial.Text == "")
			{
				lInfo.Text = "Please enter your serial.";
				return;
			}

			RegistryKey rg = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",true);
			rg.SetValue("email",tbEmail.Text);
			rg.SetValue("sn",tbSerial.Text);

			if(chkSerial(tbSerial.Text))
				lInfo.Text = "Thank you for registering. Please restart the program.";
			else
				lInfo.Text = "This serial is not valid.";
		}

		private void butClose_Click(object sender, EventArgs e)
		{
			Hide();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if(e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}
	}
}
