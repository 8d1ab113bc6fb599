using System;
using System.Drawing;
using System.Windows.Forms;

namespace or
{
	/// <summary>
	/// The control the tray menu opens on. notifyIcon1_MouseDown passes a point in screen
	/// coordinates, so this is a borderless 1x1 window shown at the screen's origin, where its
	/// coordinates are the screen's.
	/// </summary>
	public class ctxCtrl : Form
	{
		public ctxCtrl()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Bounds = new Rectangle(0,0,1,1);
			Show();
		}
	}
}
