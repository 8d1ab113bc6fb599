using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace or
{
	/// <summary>
	/// The close animation of a window: a borderless copy of its last picture, on top where the
	/// window stood, fading out over FormMain.formAniDur steps, then closed and freed. The copy is
	/// made at FormMain.formAniQuality of the full size and scaled smoothly when formAniAA is set.
	/// </summary>
	public class fCloseAni : Form
	{
		private Bitmap img;
		private Timer timer = new Timer();
		private int step = 0;
		private InterpolationMode interpolation;

		public fCloseAni(Bitmap bmp, Point location)
		{
			if(FormMain.formAniAA)
				interpolation = InterpolationMode.HighQualityBicubic;
			else
				interpolation = InterpolationMode.NearestNeighbor;

			img = new Bitmap((int)(bmp.Width * FormMain.formAniQuality),(int)(bmp.Height * FormMain.formAniQuality));
			Graphics g = Graphics.FromImage(img);
			g.InterpolationMode = interpolation;
			g.DrawImage(bmp,0,0,img.Width,img.Height);
			g.Dispose();

			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			Bounds = new Rectangle(location,bmp.Size);

			timer.Interval = 30;
			timer.Tick += new EventHandler(timer_Tick);

			Show();
			timer.Enabled = true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.InterpolationMode = interpolation;
			e.Graphics.DrawImage(img,ClientRectangle);
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			step++;
			Opacity = 1.0 - (double)step / FormMain.formAniDur;

			if(step >= FormMain.formAniDur)
			{
				timer.Dispose();
				Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				img.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
