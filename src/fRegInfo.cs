/*
 * Builds a fixed dialog with one message label and an OK button that closes it; nothing is read or
 * stored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace or
{
	/// <summary>
	/// Shown at start when the trial has expired.
	/// </summary>
	public class fRegInfo : Form
	{
		/// <summary>
		/// Laid out by hand: a 270x60 label for the two-paragraph message, and OK under its right
		/// end in the 290x110 client area.
		/// </summary>
		public fRegInfo()
		{
			Label lInfo = new Label();
			lInfo.Text = "The trial period has ended.\n\nMonth and year statistics stay locked until you buy this product.";
			lInfo.SetBounds(10,10,270,60);

			Button butOk = new Button();
			butOk.Text = "OK";
			butOk.SetBounds(205,75,75,25);
			butOk.Click += new EventHandler(butOk_Click);

			Controls.AddRange(new Control[] {lInfo,butOk});
			ClientSize = new Size(290,110);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Trial expired";
		}

		private void butOk_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
