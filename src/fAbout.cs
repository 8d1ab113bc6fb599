/*
 * Builds a fixed About dialog whose label joins FormMain's release, build and date with one
 * licence line, and whose OK button closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace or
{
	/// <summary>
	/// Release, build and date, and the registration state getRegestry found.
	/// </summary>
	public class fAbout : Form
	{
		public fAbout()
		{
			string state = "Trial: " + FormMain.expires;

			// Registered outranks expired, which outranks the trial line with FormMain.expires, so
			// an activated copy shows "Registered" even when expired is also set.
			if(FormMain.activated)
				state = "Registered";
			else if(FormMain.expired)
				state = "Trial expired";

			Label lInfo = new Label();
			lInfo.Name = "lInfo";
			lInfo.Text = "Release " + FormMain.sRelease + "\nBuild " + FormMain.build + "\nDate " + FormMain.sDate + "\n\n" + state;
			lInfo.SetBounds(10,10,220,90);

			Button butOk = new Button();
			butOk.Text = "OK";
			butOk.SetBounds(155,105,75,25);
			butOk.Click += new EventHandler(butOk_Click);

			Controls.AddRange(new Control[] {lInfo,butOk});
			ClientSize = new Size(240,140);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "About";
		}

		private void butOk_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
