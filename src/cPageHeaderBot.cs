using System;
using System.Drawing;
using System.Windows.Forms;

namespace ioUiCore
{
	/// <summary>
	/// The plain bar along the foot of a window.
	/// </summary>
	public class cPageHeaderBot : UserControl
	{
		public cPageHeaderBot()
		{
			BackColor = Color.SteelBlue;
		}
	}
}
