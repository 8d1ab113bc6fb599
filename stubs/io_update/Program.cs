// Stand-in for the maker's updater io_update.exe, which can't be had. FormMain.traceStartup checks
// its description and starts it with "<product> <build> false" (end quietly); Check For Updates
// starts it with "<product> <build> true" (tell the user).
using System;
using System.Windows.Forms;

namespace io_update
{
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			if(args.Length > 2 && args[2] == "true")
			{
				MessageBox.Show("This is a stand-in for the updater of "+args[0]+" build "+args[1]+".\nNo update service can be reached here.","Check For Updates");
			}
		}
	}
}
