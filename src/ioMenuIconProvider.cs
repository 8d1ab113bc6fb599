/*
 * Loads the context-menu and tray images from disk once, in the constructor, into public fields
 * that other code reads directly. Image.FromFile throws if a file is missing or not a valid image,
 * so one absent file aborts construction.
 */
using System;
using System.Drawing;

namespace or {
    public class ioMenuIconProvider {
		/// <summary>
		/// File names are appended with plain concatenation, so the ctx images resolve only when
		/// this path ends with a separator.
		/// </summary>
		private string iconPath = "";
		public Image imgSel;
		public Image imgHead;
		public Image imgTitle;
		public Image imgClose;
		public Image imgCloseOver;
		/// <summary>
		/// Fourteen slots match indices 0 through 13, each filled below; callers pick an icon by
		/// index.
		/// </summary>
		public Image[] trayIcons = new Image[14];
        public ioMenuIconProvider( string _iconPath ) {
            iconPath = _iconPath;
            Console.WriteLine("init io menu icons");
			
			// Image.FromFile keeps each file locked until its Image is disposed.
			imgSel = Image.FromFile( iconPath + "ctxSel.PNG", true);
			imgHead = Image.FromFile ( iconPath + "ctxHead.PNG", true );
			imgTitle = Image.FromFile ( iconPath + "ctxTitle.PNG", true );
			imgClose = Image.FromFile ( iconPath + "ctxClose.PNG", true );
			imgCloseOver= Image.FromFile ( iconPath + "ctxCloseOver.PNG", true ); 

			// Tray paths add a leading slash, so a trailing separator on iconPath gives a
			// doubled one here.
			trayIcons[0] = Image.FromFile( iconPath + "/tray/ctxIco_last.PNG", true);
			trayIcons[1] = Image.FromFile( iconPath + "/tray/ctxIco_options.PNG", true);
			trayIcons[2] = Image.FromFile( iconPath + "/tray/ctxIco_gv.PNG", true);
			trayIcons[3] = Image.FromFile( iconPath + "/tray/ctxIco_gh.PNG", true);
			trayIcons[4] = Image.FromFile( iconPath + "/tray/ctxIco_exit.PNG", true);
			trayIcons[5] = Image.FromFile( iconPath + "/tray/update.PNG", true);
			trayIcons[6] = Image.FromFile( iconPath + "/tray/palette.PNG", true);
			trayIcons[7] = Image.FromFile( iconPath + "/tray/help.PNG", true);
			trayIcons[8] = Image.FromFile( iconPath + "/tray/about.PNG", true);
			trayIcons[9] = Image.FromFile( iconPath + "/tray/forum.PNG", true);
			trayIcons[10] = Image.FromFile( iconPath + "/tray/web.PNG", true);
			trayIcons[11] = Image.FromFile( iconPath + "/tray/serial.PNG", true);
			trayIcons[12] = Image.FromFile( iconPath + "/tray/buy.PNG", true);
			trayIcons[13] = Image.FromFile( iconPath + "/tray/statistic.PNG", true);


        }
    }
}
