using System;
using System.Drawing;
using System.Windows.Forms;

namespace ioUiCore
{
	/// <summary>
	/// Header bar of a window: shows its Tag as the title and carries a slider that sets the
	/// window's opacity, raised as ioChangeOpacity with a target from 0.2 to 1.
	/// </summary>
	public class cControlHeader : UserControl
	{
		public delegate void ioChEventHandler(ioChEventArgs e);
		public event ioChEventHandler ioChangeOpacity;

		public class ioChEventArgs : EventArgs
		{
			public double opacity;

			public ioChEventArgs(double _opacity)
			{
				opacity = _opacity;
			}
		}

		private TrackBar tbOpacity;
		private Font fontTitle = new Font("Verdana",12,FontStyle.Bold);

		public cControlHeader()
		{
			tbOpacity = new TrackBar();
			tbOpacity.Dock = DockStyle.Right;
			tbOpacity.Width = 120;
			tbOpacity.Minimum = 20;
			tbOpacity.Maximum = 100;
			tbOpacity.Value = 100;
			tbOpacity.TickStyle = TickStyle.None;
			tbOpacity.BackColor = Color.SteelBlue;
			tbOpacity.ValueChanged += new EventHandler(tbOpacity_ValueChanged);

			BackColor = Color.SteelBlue;
			Controls.Add(tbOpacity);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawString(Convert.ToString(Tag),fontTitle,Brushes.White,10,12);
		}

		private void tbOpacity_ValueChanged(object sender, EventArgs e)
		{
			if(ioChangeOpacity != null)
				ioChangeOpacity(new ioChEventArgs(tbOpacity.Value / 100.0));
		}
	}
}
