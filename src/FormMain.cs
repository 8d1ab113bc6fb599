/*
 * Runs a borderless, always-on-top desktop widget that shows download and upload rates from the
 * selected network adapter and the CPU load, plus a tray icon whose 16×16 bars mirror the same
 * values. Four timers drive it: timerPrc samples CPU load, TimerCounter eases the displayed rates
 * toward the live ones, timer2 accumulates totals and averages and repaints the tray icon, and
 * timerAni redraws while something is animating. Each frame is composed off-screen into a 32-bit
 * ARGB bitmap and pushed to the layered window with UpdateLayeredWindow, so the window's pixels
 * come from that bitmap. Settings, window position and the trial stamp live under a per-user
 * registry key that getRegestry opens during Load and that later handlers read and write.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using io_systemCore;
using Microsoft;
using Microsoft.Win32;


namespace or
{
	public class FormMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Frees the HICON that Bitmap.GetHicon creates for the tray icon in timer2_Tick;
		/// Icon.FromHandle does not take ownership of that handle, so without this call each tick
		/// would leave one GDI icon handle behind.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern bool DestroyIcon(IntPtr hIcon);


        /// <summary>
        /// Built in the constructor from the ui/menu folder; its tray icons are handed to
        /// ioMenuItems together with contextMenu1.
        /// </summary>
        public static ioMenuIconProvider iconProvider = null;
        public static float formAniQuality = 1f;
        public static int formAniDur = 20;
        public static bool formAniAA = false;
        public static bool formAniOn = true;
        public static double fadeSpeed = 0.05;
  

        /// <summary>
        /// Control the tray context menu is shown against in notifyIcon1_MouseDown, so the menu can
        /// open while the form itself is hidden.
        /// </summary>
        public ctxCtrl ctxProvider = new ctxCtrl();

		public string ver = "2006";

        /// <summary>
        /// Must stay four characters long: getRegestry reads the build back from the first four
        /// characters of the stored trial stamp and the timestamp from index 5 onward. The updater
        /// also receives it as an argument.
        /// </summary>
        public static string build = "2100";
		public static string sRelease = "2.10";
        public static string sDate = "05/21/2006";
		public static bool activated = false;
		/// <summary>
		/// Remaining-trial text; getRegestry sets it only while the trial has not run out.
		/// </summary>
		public static string expires = "0";
		public static bool expired = false;
		/// <summary>
		/// Set when the startup check fails; TimerCounter_Tick sees it on its next tick, stops both
		/// counter timers and closes the form.
		/// </summary>
		public static bool bClose = false;
		/// <summary>
		/// Request flag: the next TimerCounter tick clears it and pushes the current frame again
		/// through refresh.
		/// </summary>
		public static bool bRedraw = false;

		private double o = 1;//MAIN FORM OPACITY VAL //1 = 100%  0 = 0%

		public static string imgPath = Application.StartupPath + "/ui/default/";

		/// <summary>
		/// Opened writable by getRegestry; Load, MouseMove and the title menu handlers read and
		/// write settings through it, so it is null until Load has run.
		/// </summary>
		public static RegistryKey rgTsfs = null;
		/// <summary>
		/// Opened if present; MouseDown reads a saved position from it into ffLoc, ignoring any
		/// failure.
		/// </summary>
		public static RegistryKey rgTsfsFF = null;

		private System.Windows.Forms.Timer TimerCounter;
        private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem miClose;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.MenuItem miChangeWindowState;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.MenuItem miMore;
		private System.Windows.Forms.MenuItem miOptions;
		private System.Windows.Forms.MenuItem miStatistic;
		private System.Windows.Forms.MenuItem miBuy;
		private System.Windows.Forms.MenuItem miAuth;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem miTitleBars;
		private System.Windows.Forms.MenuItem miTitleArea;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem miForum;
		private System.Windows.Forms.MenuItem miWeb;
		private System.Windows.Forms.MenuItem miTitleArea1;
		private System.Windows.Forms.MenuItem miTitleArea2;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerPrc;
		private System.Windows.Forms.MenuItem miAbout;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem miColors;
		private System.Windows.Forms.MenuItem menuItem1;

		private System.Windows.Forms.Timer timerAni;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem miReg;

		private ioCoreLink ioSysCore;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem miUpdate;



		//---------------------------- Net ----------------------

		public static NetworkMonitor monitor = null;
		/// <summary>
		/// The adapter whose rates are shown; the rate, total, average and rate-text updates are
		/// all skipped while it is null.
		/// </summary>
		public static NetworkAdapter adapter = null;
        public static NetworkAdapter[] adapters = null;

		public static bool bReflections = false;
		/// <summary>
		/// True scales the bars against the highest rate seen so far (autoLineSpeed/autoUpSpeed);
		/// false scales them against the fixed lineSpeed and upSpeed.
		/// </summary>
		public static bool bAutoSpeed = true;
		/// <summary>
		/// With auto scaling, true makes download and upload share one peak in autoLineSpeed so
		/// both bars use the same scale; false tracks the upload peak separately in autoUpSpeed.
		/// </summary>
		public static bool bLockSpeed = true;
		/// <summary>
		/// Chooses whether the second text line in the title strip shows CPU load or the upload
		/// rate.
		/// </summary>
		public static bool bCpuUpload = true;
		public static double lineSpeed = 1000;
		public static double upSpeed = 1000;

		/// <summary>
		/// Expected values 0, 1 or 2: timer2_Tick maps them to intervals of 500, 250 or 125 ms and
		/// the matching divisor b; any other value leaves the intervals as they are and b at 1.
		/// </summary>
		public static int refreshSpeed = 2;
		
		/// <summary>
		/// Peak rates seen so far; starting at 1 rather than 0 keeps the first divisions in
		/// TimerCounter_Tick finite.
		/// </summary>
		public static double autoLineSpeed = 1;
		public static double autoUpSpeed = 1;

		public static bool initNet = false;


		public static serial seri = null;


		/// <summary>
		/// Running totals built by timer2_Tick from rate times tick length; timer2_Tick keeps them
		/// from decreasing through valDnSumOld/valUpSumOld.
		/// </summary>
		public static double valUpSum = 0;
		public static double valDnSum = 0;
		/// <summary>
		/// Baselines subtracted from the totals: resetSum moves them to the current totals so the
		/// panel's resettable figures restart at zero while the totals keep growing.
		/// </summary>
		private static double valUpSumOffset = 0;
		private static double valDnSumOffset = 0;

		/// <summary>
		/// Milliseconds accumulated since the last average reset; timer2_Tick adds its own interval
		/// on each tick that has an adapter.
		/// </summary>
		private static long avrMesureTime = 0;

		/// <summary>
		/// Totals at the last average reset; the averages divide the growth since then by
		/// avrMesureTime.
		/// </summary>
		private static double valUpAvgOffset = 0;
		private static double valDnAvgOffset = 0;


		/// <summary>
		/// Eased copies of the live rates; each TimerCounter tick moves them one fifteenth of the
		/// way toward the current reading.
		/// </summary>
		double upVal = 0;
		double dnVal = 0;

		// ----------------------------------------------------------



		System.Drawing.TextureBrush brushIconDnUp = new TextureBrush(System.Drawing.Image.FromFile(imgPath + "nIcon_filled.PNG"),System.Drawing.Drawing2D.WrapMode.Clamp);
		/// <summary>
		/// Like brushIconDnUp, clamped rather than tiled; timer2_Tick fills parts of the 16×16 tray
		/// bitmap with these textures.
		/// </summary>
		System.Drawing.TextureBrush brushIconCpu = new TextureBrush(System.Drawing.Image.FromFile(imgPath + "nIcon_filledCpu.PNG"),System.Drawing.Drawing2D.WrapMode.Clamp);
		Image icoImg;


		/// <summary>
		/// Latest CPU reading from ioSysCore, set every 500 ms by timerPrc_Tick.
		/// </summary>
		double curCpu = 0;
		double curCpuOld = 0;
		

		/// <summary>
		/// Tray icon bitmap of the current timer2 tick; it is kept until the next tick disposes it.
		/// </summary>
		Bitmap bmp;

		public string sValUp = "";
		public string sValDn = "";

		/// <summary>
		/// Bar levels: eased rate divided by the scale speed, times 150, so a rate equal to the
		/// scale gives 150.
		/// </summary>
		public double valUp = 0;
		public double valDn = 0;

		/// <summary>
		/// Totals minus the resettable baselines, shown in the More panel.
		/// </summary>
		private double valUpSumResetable = 0;
		private double valDnSumResetable = 0;
		/// <summary>
		/// Average rates: growth of the totals since the last average reset divided by elapsed
		/// seconds.
		/// </summary>
		private double valUpAvg = 0;
		private double valDnAvg = 0;
		private double valUpAvgCaclBase = 0;
		private double valDnAvgCaclBase = 0;


		/// <summary>
		/// Eased toward curCpu by smoothMove on each TimerCounter tick; drawText, drawArea and the
		/// tray icon all read this value rather than curCpu.
		/// </summary>
		double iCurCpu = 0;


		

		uint iPrcTick = 0;

		ArrayList ar = new ArrayList();
		ArrayList ar1 = new ArrayList();
		

		SolidBrush brushTextDn = new SolidBrush(Color.FromArgb(255,185,254,0));
		SolidBrush brushTextUp = new SolidBrush(Color.FromArgb(255,255,180,0));
		SolidBrush brushTextCpu = new SolidBrush(Color.FromArgb(255,200,238,255));
		SolidBrush brushUp = new SolidBrush(Color.FromArgb(130,162,255,0));
		SolidBrush brushDn = new SolidBrush(Color.FromArgb(130,253,169,50));
		SolidBrush brushR = new SolidBrush(Color.FromArgb(200,255,50,50));
		SolidBrush brushAr = new SolidBrush(Color.FromArgb(200,86,194,255));

		SolidBrush brushAUp = new SolidBrush(Color.FromArgb(120,162,255,0));
		SolidBrush brushADn = new SolidBrush(Color.FromArgb(120,253,169,50));
		SolidBrush brushACp = new SolidBrush(Color.FromArgb(120,24,161,255));

		SolidBrush brushAUpCap = new SolidBrush(Color.FromArgb(255,162,255,0));
		SolidBrush brushADnCap = new SolidBrush(Color.FromArgb(255,253,169,50));
		SolidBrush brushACpCap = new SolidBrush(Color.FromArgb(255,24,161,255));

		SolidBrush brushAUp1 = new SolidBrush(Color.FromArgb(255,112,205,0));
		SolidBrush brushADn1 = new SolidBrush(Color.FromArgb(255,203,119,0));

		SolidBrush brushAW1 = new SolidBrush(Color.FromArgb(180,255,255,255));
		SolidBrush brushAB1 = new SolidBrush(Color.FromArgb(200,0,0,0));

		Pen penr = new Pen(new SolidBrush(Color.FromArgb(100,86,194,255)));

		Font font = new Font("Arial",8,FontStyle.Bold);

		/// <summary>
		/// True while the More panel is shown or sliding open; double-click and the More menu item
		/// toggle it, and calcPanelYPos drives panelPosY toward 100 or 0 from it.
		/// </summary>
		public bool bMore = false;

		Image imgFormBkg = Image.FromFile(Application.StartupPath+"/ui/default/bkg.png");
		public static Image imgFormBkgSmall = null;
		public static Image imgPanelBkg = null;

		Image imgResetBut = Image.FromFile(Application.StartupPath+"/ui/default/reset_over.png");
		/// <summary>
		/// Hit rectangles in form coordinates, tested against the cursor position minus Location
		/// both in drawPanel (hover image) and in MouseDown (click).
		/// </summary>
		Rectangle rResetButSum = new Rectangle(179,24,34,34);
		Rectangle rResetButAvg = new Rectangle(179,50,34,34);

		Image imgStatBut = Image.FromFile(Application.StartupPath+"/ui/default/stat_over.png");
		Rectangle rStatBut = new Rectangle(17,96,70,26);

		Image imgOptionsBut = Image.FromFile(Application.StartupPath+"/ui/default/options_over.png");
		Rectangle rOptionsBut = new Rectangle(125,96,70,26);

		Image imgCpuOver = Image.FromFile(Application.StartupPath+"/ui/default/cpu_over.png");

		Image imgCpuBkg = Image.FromFile(Application.StartupPath+"/ui/default/cpu_bkg.png");



		/// <summary>
		/// timeScale is the drag handle position in the 135 px strip, kept between 2 and 135;
		/// drawArea derives timeScaleCols from it.
		/// </summary>
		int timeScaleCols = 1;
		int timeScale = 100;

		Font fontA = new Font("Arial",8,FontStyle.Bold);

		ArrayList upDat = new ArrayList(400);
		ArrayList dnDat = new ArrayList(400);

		/// <summary>
		/// When true timerAni redraws every 30 ms; when false TimerCounter_Tick redraws instead, so
		/// only one of the two timers draws. calcPanelYPos sets it while the panel slides or the
		/// minimize animation runs.
		/// </summary>
		bool bAni = true;

		/// <summary>
		/// Becomes false once panelPosY reaches 0, so draw skips the panel image.
		/// </summary>
		bool bPanelVisible = true;

		string sValCpu = "0";



		Image imgBarUpCap = new Bitmap(imgPath + "barUpCap.png");
		Image imgBarDnCap = new Bitmap(imgPath + "barDnCap.png");	


		TextureBrush brushBars = new TextureBrush(System.Drawing.Image.FromFile(imgPath+"barsActive.png"),System.Drawing.Drawing2D.WrapMode.Clamp);


		SolidBrush brushB = new SolidBrush(Color.FromArgb(220,0,0,0));
		SolidBrush brushW = new SolidBrush(Color.FromArgb(220,150,150,150));

		public static Image bkg = null;

		/// <summary>
		/// Position read from rgTsfsFF in MouseDown; keeps its initial value when the read fails.
		/// </summary>
		Point ffLoc = new Point(-20,-20);

		int ffSizeX = 218;
		int ffSizeY = 25;

		int SizeX = 218;
		int SizeY = 25;

		/// <summary>
		/// Size of the last composed frame, set in draw; setWindowState uses it as the full size to
		/// shrink from or grow back to.
		/// </summary>
		Size size = new Size(0,0);

		/// <summary>
		/// Float window position used during the minimize animation so small eased steps are not
		/// lost to integer rounding; SetBitmap places the frame here while bMinAni is set.
		/// </summary>
		PointF location = new PointF(0,0);


		/// <summary>
		/// minAniPos is the animation target position and minAniPosOrig the position to return to
		/// on restore; minAniSize eases toward minAniSizeDest.
		/// </summary>
		PointF minAniPos = new PointF(0,0);
		PointF minAniPosOrig = new PointF(0,0);
		SizeF minAniSize = new Size(0,0);
		SizeF minAniSizeDest = new Size(0,0);



		//----------------------------------- area draw
		Graphics gArea;

		/// <summary>
		/// imgAreaRaw holds the persistent 400×20 history; each drawArea call draws it shifted into
		/// imgAreaBuffer, adds a new right-hand column and copies the buffer back. imgArea is the
		/// 135×20 view of the newest part.
		/// </summary>
		Graphics gAreaRaw;
		Bitmap imgAreaRaw;
		Bitmap imgAreaBuffer;
		Bitmap imgArea;
		//-----------


		Image imgForm;
		/// <summary>
		/// More panel image rebuilt by drawPanel; draw scales its height by panelPosY.
		/// </summary>
		Image imgPanel;
		Graphics gForm;
		Graphics gPanel;


		/// <summary>
		/// 0 shifts the history by one pixel, 1 stretches columns 4–400 across 399 px, 2 squeezes
		/// all 400 columns into 399 px; set by the title area menu items.
		/// </summary>
		int areaMode = 0;

		bool bFirstDraw = false;
		/// <summary>
		/// Percent the More panel is opened, 0–100, eased by calcPanelYPos.
		/// </summary>
		float panelPosY = 0;

		Bitmap imgUpDnTxt;
		Bitmap imgUpDnSum;


		//-------------------------------- mouse --------------------------
		Point mouse_offset;
		System.Diagnostics.Process[] prcFF;
		bool mDown = false;

		int iDock = 0;
		int iDockOld = 0;

		/// <summary>
		/// Set while the cursor is over the time-scale hotspot; MouseMove does not drag the window
		/// while it or bDragTime is set.
		/// </summary>
		bool bTimeScale = false;
		/// <summary>
		/// Stays true from a mouse-down on the hotspot until mouse-up, so scaling continues even
		/// when the cursor leaves the hotspot.
		/// </summary>
		bool bDragTime = false;

		/// <summary>
		/// True while the window is being dragged; drawArea skips the time-scale hotspot check
		/// then.
		/// </summary>
		bool bDragApp = false;

		//-------------------------------- title display --------------

		bool bTitleDspBars = false;
		//-------------------------------- minimize -------------

		bool bMinimize = false;
		/// <summary>
		/// alphaSet is the target and alpha the current window alpha, stepped by 5 per
		/// calcPanelYPos call; MouseMove sets 150 while dragging and setWindowState sets 0 or 255.
		/// </summary>
		byte alphaSet = 255;
		byte alpha = 255;
		/// <summary>
		/// bMinAni is set while the minimize or restore animation runs; bMinAniDir true means
		/// toward the tray, and the form is hidden when it arrives.
		/// </summary>
		bool bMinAni = false;
		bool bMinAniDir = false;


		/// <summary>
		/// Created in Load; showOptions and miColors_Click replace it when using the stored
		/// instance throws.
		/// </summary>
		fOptions options;

		public statistic stat;

		/// <summary>
		/// Makes sure the registry values sn and email exist before anything reads them: a missing
		/// value makes ToString throw and the catch writes a default. Both paths open the key with
		/// OpenSubKey, so the Software\io\or06 key must already exist.
		/// </summary>
		public FormMain()
		{
			try
			{
				RegistryKey rgeV = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",false);
				string val = rgeV.GetValue("sn").ToString();
			}
			catch
			{
				RegistryKey rgeV = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",true);
				rgeV.SetValue("sn","0");
			}

			try
			{
				RegistryKey rgeV = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",false);
				string val = rgeV.GetValue("email").ToString();
			}
			catch
			{
				RegistryKey rgeV = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",true);
				rgeV.SetValue("email","");
			}

			try
			{
				RegistryKey rgeV = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",false);
				string val = rgeV.GetValue("email").ToString();
			}
			catch
			{
				RegistryKey rgeV = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",true);
				rgeV.SetValue("email","");
			}

			System.Diagnostics.Process.GetCurrentProcess().PriorityClass = System.Diagnostics.ProcessPriorityClass.AboveNormal;

			icoImg = Image.FromFile(imgPath+"nIcon_bkg.PNG");

			// Must come before the next two steps: ioCoreLink reads timerPrc.Interval (500 ms) and
			// ioMenuItems needs contextMenu1, both created here.
			InitializeComponent();

            ioSysCore = new ioCoreLink(timerPrc.Interval);


            iconProvider = new ioMenuIconProvider(Application.StartupPath + "/ui/menu/");

            new ioMenuItems(contextMenu1, iconProvider.trayIcons);

		}

		/// <summary>
		/// Opens the settings key, records the start folder and decides the license state. A serial
		/// accepted by seri.chkSerial removes the Buy, Enter Serial and Register menu items.
		/// Otherwise the stamp on_ts_fs, stored as build, a colon, then DateTime ticks, is read
		/// back, and the trial counts as expired once more than 7 days of ticks have passed since
		/// it.
		/// </summary>
		public void getRegestry()
		{
			rgTsfs = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",true);

			try
			{
				rgTsfsFF = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("ot05",true);
				Console.WriteLine("ot found");
			}
			catch
			{
			}

			seri = new serial();
			rgTsfs.SetValue("lunch_path",Application.StartupPath);

			if(seri.chkSerial(rgTsfs.GetValue("sn").ToString()))
			{
				miAuth.Dispose();
				miBuy.Dispose();
				miReg.Dispose();
				activated = true;
				Console.WriteLine("REGISTRED");
			}
			else
			{
				Console.WriteLine("NOT REGISTRED");

				// bIsExp false means the stamp is written anew: when the value is missing or
				// unparsable, or its build prefix is lower than the current build, for example
				// 2000 against 2100, a fresh stamp with the current time replaces it.
				bool bIsExp = true;
				string val;

				try
				{
					val = rgTsfs.GetValue("on_ts_fs").ToString();

					if(System.Convert.ToInt16(val.Substring(0,4)) < System.Convert.ToInt16(build))
					{
						bIsExp = false;
					}
				}
				catch
				{
					bIsExp = false;
				}

				if(!bIsExp)
				{
					System.DateTime d = DateTime.Now;
					rgTsfs.SetValue("on_ts_fs",build+":"+d.Ticks);

					Console.WriteLine("write: "+rgTsfs.GetValue("on_ts_fs"));

					rgTsfs.Flush();
				}

				// Characters 0–3 are the build and the ticks start at index 5, skipping the colon;
				// "2100:123" gives instBuild 2100 and instStamp 123.
				string instVal = rgTsfs.GetValue("on_ts_fs").ToString();	//installed on (date)
				int instBuild = System.Convert.ToInt32(instVal.Substring(0,4));
				long instStamp = System.Convert.ToInt64(instVal.Substring(5,instVal.Length-5));

				long longTmp = DateTime.Now.Ticks - instStamp;

				// Elapsed ticks become a DateTime counted from year 1, so its Day is one more than
				// the whole elapsed days: 2 days elapsed gives January 3, Day 3.
				DateTime dtInstTimeSpan = new DateTime(longTmp);
				Console.WriteLine("day: "+dtInstTimeSpan.Day);

				System.DateTime dt1 = new DateTime(longTmp);
				System.DateTime dt2 = new DateTime(0);
				dt2 = dt2.AddDays(7);

				Console.WriteLine(dt1.Ticks+" - "+dt2.Ticks);
				Console.WriteLine(dt1+" - "+dt2);

				double test1 = Convert.ToDouble(dt1.Ticks);
				double test2 = Convert.ToDouble(dt2.Ticks);

				// dt2 is DateTime(0) plus 7 days, so test2 is 6,048,000,000,000 ticks and any
				// longer elapsed time marks the trial expired.
				if(test1 > test2)
				{
					Console.WriteLine("EXPIRED");
					expired = true;
				}
				else
				{
					Console.WriteLine("NOT !!!!! EXPIRED");

					// With 2 days elapsed dt1.Day is 3, so the text reads 12 days.
					expires = Convert.ToString(15-dt1.Day)+" days\nremaining";
				}
			}
		}
		
		/// <summary>
		/// Checks the file description of io_update.exe in the start folder; a mismatch or any
		/// failure reading it shows an error and sets bClose, which TimerCounter_Tick acts on. It
		/// then starts the updater with the arguments or06, the build and false, ignoring launch
		/// failures.
		/// </summary>
		private void traceStartup()
		{
			try
			{
				System.Diagnostics.FileVersionInfo i = System.Diagnostics.FileVersionInfo.GetVersionInfo(Application.StartupPath + @"\io_update.exe");

				if(i.FileDescription != "welroNex live update")
				{
					MessageBox.Show("Filesystem has been modified. You have to reinstall orangeRamtrace. You can download the latest version at http://www.vendor.example/","Critical error");
					bClose = true;
				}
			}
			catch
			{
				MessageBox.Show("Filesystem has been modified. You have to reinstall orangeRamtrace. You can download the latest version at http://www.vendor.example/","Critical error");
				bClose = true;
			}

			try
			{
				System.Diagnostics.Process prc = new System.Diagnostics.Process();
				prc.StartInfo.FileName = Application.StartupPath+@"\io_update.exe";
				prc.StartInfo.Arguments = "or06 "+build+" false";
				prc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
				prc.StartInfo.UseShellExecute = true;
				prc.Start();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Disposing notifyIcon1 here removes the tray icon together with the form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				notifyIcon1.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code


		/// <summary>
		/// Only timerAni starts enabled here, at 30 ms; TimerCounter (50 ms), timer2 (250 ms) and
		/// timerPrc (500 ms) are enabled in FormMain_Load after the registry and network setup.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.TimerCounter = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.miTitleBars = new System.Windows.Forms.MenuItem();
			this.miTitleArea = new System.Windows.Forms.MenuItem();
			this.miTitleArea1 = new System.Windows.Forms.MenuItem();
			this.miTitleArea2 = new System.Windows.Forms.MenuItem();
			this.miStatistic = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.miColors = new System.Windows.Forms.MenuItem();
			this.miOptions = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.miMore = new System.Windows.Forms.MenuItem();
			this.miChangeWindowState = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.miReg = new System.Windows.Forms.MenuItem();
			this.miBuy = new System.Windows.Forms.MenuItem();
			this.miAuth = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.miUpdate = new System.Windows.Forms.MenuItem();
			this.miForum = new System.Windows.Forms.MenuItem();
			this.miWeb = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.miAbout = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.miClose = new System.Windows.Forms.MenuItem();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.timerPrc = new System.Windows.Forms.Timer(this.components);
			this.timerAni = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// TimerCounter
			// 
			this.TimerCounter.Interval = 50;
			this.TimerCounter.Tick += new System.EventHandler(this.TimerCounter_Tick);
			// 
			// timer2
			// 
			this.timer2.Interval = 250;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem1,
																						 this.menuItem4,
																						 this.miStatistic,
																						 this.menuItem7,
																						 this.menuItem10,
																						 this.miColors,
																						 this.miOptions,
																						 this.menuItem5,
																						 this.menuItem2,
																						 this.menuItem12,
																						 this.miMore,
																						 this.miChangeWindowState,
																						 this.menuItem6,
																						 this.menuItem16,
																						 this.miReg,
																						 this.miBuy,
																						 this.miAuth,
																						 this.menuItem8,
																						 this.menuItem17,
																						 this.menuItem14,
																						 this.miUpdate,
																						 this.miForum,
																						 this.miWeb,
																						 this.menuItem9,
																						 this.menuItem15,
																						 this.miAbout,
																						 this.menuItem11,
																						 this.miClose});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "x";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miTitleBars,
																					  this.miTitleArea,
																					  this.miTitleArea1,
																					  this.miTitleArea2});
			this.menuItem4.Text = "title display / (area effect)";
			this.menuItem4.Visible = false;
			// 
			// miTitleBars
			// 
			this.miTitleBars.Index = 0;
			this.miTitleBars.Text = "bars";
			this.miTitleBars.Click += new System.EventHandler(this.miTitleBars_Click);
			// 
			// miTitleArea
			// 
			this.miTitleArea.Index = 1;
			this.miTitleArea.Text = "area (normal)";
			this.miTitleArea.Click += new System.EventHandler(this.miTitleArea_Click);
			// 
			// miTitleArea1
			// 
			this.miTitleArea1.Index = 2;
			this.miTitleArea1.Text = "area (time stretch)";
			this.miTitleArea1.Click += new System.EventHandler(this.miTitleArea1_Click);
			// 
			// miTitleArea2
			// 
			this.miTitleArea2.Index = 3;
			this.miTitleArea2.Text = "area (blur out)";
			this.miTitleArea2.Click += new System.EventHandler(this.miTitleArea2_Click);
			// 
			// miStatistic
			// 
			this.miStatistic.DefaultItem = true;
			this.miStatistic.Index = 2;
			this.miStatistic.Text = "$13Statistic";
			this.miStatistic.Click += new System.EventHandler(this.miStatistic_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 3;
			this.menuItem7.Text = "-";
			// 
			// menuItem10
			// 
			this.menuItem10.Enabled = false;
			this.menuItem10.Index = 4;
			this.menuItem10.Text = "<Settings";
			// 
			// miColors
			// 
			this.miColors.Index = 5;
			this.miColors.Text = "$06>Customize Colors";
			this.miColors.Click += new System.EventHandler(this.miColors_Click);
			// 
			// miOptions
			// 
			this.miOptions.Index = 6;
			this.miOptions.Text = "$01>Options (Connections,..)";
			this.miOptions.Click += new System.EventHandler(this.miOptions_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 7;
			this.menuItem5.Text = "-";
			// 
			// menuItem2
			// 
			this.menuItem2.Enabled = false;
			this.menuItem2.Index = 8;
			this.menuItem2.Text = " ";
			// 
			// menuItem12
			// 
			this.menuItem12.Enabled = false;
			this.menuItem12.Index = 9;
			this.menuItem12.Text = "<View";
			// 
			// miMore
			// 
			this.miMore.Index = 10;
			this.miMore.Text = ">More";
			this.miMore.Click += new System.EventHandler(this.miMore_Click);
			// 
			// miChangeWindowState
			// 
			this.miChangeWindowState.Index = 11;
			this.miChangeWindowState.Text = ">Minimize (Send To Tray)";
			this.miChangeWindowState.Click += new System.EventHandler(this.miChangeWindowState_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 12;
			this.menuItem6.Text = "-";
			// 
			// menuItem16
			// 
			this.menuItem16.Enabled = false;
			this.menuItem16.Index = 13;
			this.menuItem16.Text = " ";
			// 
			// miReg
			// 
			this.miReg.Enabled = false;
			this.miReg.Index = 14;
			this.miReg.Text = "<Register";
			// 
			// miBuy
			// 
			this.miBuy.Index = 15;
			this.miBuy.Text = "$11>Buy";
			this.miBuy.Click += new System.EventHandler(this.miBuy_Click);
			// 
			// miAuth
			// 
			this.miAuth.Index = 16;
			this.miAuth.Text = "$12>Enter Serial";
			this.miAuth.Click += new System.EventHandler(this.miAuth_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 17;
			this.menuItem8.Text = "-";
			// 
			// menuItem17
			// 
			this.menuItem17.Enabled = false;
			this.menuItem17.Index = 18;
			this.menuItem17.Text = " ";
			// 
			// menuItem14
			// 
			this.menuItem14.Enabled = false;
			this.menuItem14.Index = 19;
			this.menuItem14.Text = "<Web";
			// 
			// miUpdate
			// 
			this.miUpdate.Index = 20;
			this.miUpdate.Text = "$05>Check For Updates";
			this.miUpdate.Click += new System.EventHandler(this.miUpdate_Click);
			// 
			// miForum
			// 
			this.miForum.Index = 21;
			this.miForum.Text = "$09>Forum (Post Bugs,Ideas,..)";
			this.miForum.Click += new System.EventHandler(this.miForum_Click);
			// 
			// miWeb
			// 
			this.miWeb.Index = 22;
			this.miWeb.Text = "$10>Website";
			this.miWeb.Click += new System.EventHandler(this.miWeb_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 23;
			this.menuItem9.Text = "-";
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 24;
			this.menuItem15.Text = "$07Help (How It Works, Tips)";
			this.menuItem15.Visible = false;
			// 
			// miAbout
			// 
			this.miAbout.Index = 25;
			this.miAbout.Text = "$08About";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 26;
			this.menuItem11.Text = "-";
			// 
			// miClose
			// 
			this.miClose.Index = 27;
			this.miClose.Text = "$04Close";
			this.miClose.Click += new System.EventHandler(this.miClose_Click);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "orangeRamtrace 2006 loading...";
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			this.notifyIcon1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDown);
			// 
			// timerPrc
			// 
			this.timerPrc.Interval = 500;
			this.timerPrc.Tick += new System.EventHandler(this.timerPrc_Tick);
			// 
			// timerAni
			// 
			this.timerAni.Enabled = true;
			this.timerAni.Interval = 30;
			this.timerAni.Tick += new System.EventHandler(this.timerAni_Tick);
			// 
			// FormMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(217, 108);
			this.ControlBox = false;
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMain";
			this.ShowInTaskbar = false;
			this.Text = "orangeRamtrace 2005";
			this.TopMost = true;
			this.Deactivate += new System.EventHandler(this.FormMain_Deactivate);
			this.Enter += new System.EventHandler(this.FormMain_Enter);
			this.DoubleClick += new System.EventHandler(this.FormMain_DoubleClick);
			this.Activated += new System.EventHandler(this.FormMain_Activated);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseMove);
			this.Leave += new System.EventHandler(this.FormMain_Leave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.ResumeLayout(false);
		}
		#endregion


		/// <summary>
		/// Static so both mutexes stay referenced, and are not collected, for as long as the
		/// process runs.
		/// </summary>
		private static System.Threading.Mutex s_MutexOld;
		private static System.Threading.Mutex s_Mutex;



		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main() 
		{




			Application.EnableVisualStyles();
			Application.DoEvents();

			// Initial ownership only applies when the mutex is new; if another process already
			// holds io_or05, WaitOne(0) fails at once and every process named io_or05 is killed.
			s_MutexOld = new System.Threading.Mutex(true, "io_or05");

			if(!s_MutexOld.WaitOne(0,false))
			{

				System.Diagnostics.Process[] prcOr05;

				prcOr05 = System.Diagnostics.Process.GetProcessesByName("io_or05");
			


				if(prcOr05.Length > 0)
				{

					for(int i=0;i<prcOr05.Length;i++)
					{
						prcOr05[i].Kill();
					}

					s_MutexOld.Close();

					MessageBox.Show("An older running version of this application was detected.\norangeRamtrace 2005 was closed successful.\nYou can now use orangeRamtrace 2006 without problems but its recommend to uninstall your old version.","Information");

				}

			}

			// Single-instance guard: if another process holds this mutex, WaitOne(0) returns false
			// and only a message is shown; otherwise the form runs.
			s_Mutex = new System.Threading.Mutex(true, "belmera");

			if(!s_Mutex.WaitOne(0,false))
			{
				MessageBox.Show("orangeRamtrace 2006 is already running. \nRight click or tray icon if application is not visible.","orangeRamtrace already running");
			}
			else
			{

				Application.Run(new FormMain());

			}
		}

		/// <summary>
		/// Order matters: getRegestry opens rgTsfs, which the position restore and MouseMove rely
		/// on; drawPanel builds imgPanel, whose height draw needs; the timers start after that. If
		/// NetworkMonitor fails to construct, monitor stays null and the Adapters read throws into
		/// its own catch, leaving adapters null.
		/// </summary>
		private void FormMain_Load(object sender, System.EventArgs e)
		{

			

			getRegestry();

			Console.WriteLine("init network");
            
            try
            {
                monitor = new NetworkMonitor();
            }
            catch(Exception x)
            {
            }



			Console.WriteLine("init adapters");

            try
            {
                adapters = monitor.Adapters;
            }
            catch(Exception x)
            {
            }

			Console.WriteLine("done");



			options = new fOptions();

			drawPanel();

			stat = new statistic();


			

			this.ContextMenu = contextMenu1;



			this.timerPrc.Enabled = true;
			this.TimerCounter.Enabled = true;
			timer2.Enabled = true;


			// Runs after TimerCounter is enabled, so a failed check closes the form on its next
			// tick.
			traceStartup();

			try
			{
				// Restores the position saved by MouseMove; a missing or unparsable value leaves
				// the default position.
				Point p = new Point(0,0);
				p.X = System.Convert.ToInt32(rgTsfs.GetValue("locX").ToString());
				p.Y = System.Convert.ToInt32(rgTsfs.GetValue("locY").ToString());

				Location = p;

			}
			catch
			{
			}


			notifyIcon1.Visible = true;

			// The options form is built and closed here; showOptions and miColors_Click create a
			// new one if using this instance later throws.
			options.Close();


			// An expired trial opens the registration info window after startup.
			if(expired)
			{
				fRegInfo f = new fRegInfo();
				f.Show();
			}



			options = new fOptions();
			options.Close();

        }



		/// <summary>
		/// Both branches reduce to curVal + (setVal − curVal)/12, with a snap to setVal once within
		/// 0.5; from 0 toward 100 it gives 8.33, then 15.97.
		/// </summary>
		public double smoothMove(double curVal,double setVal)
		{
			if(curVal < setVal+0.5 && curVal > setVal-0.5)
			{
				return setVal;
			}

			if(curVal > setVal)
			{
				return curVal + ((setVal-curVal)/12);
			}	
			else if(curVal < setVal)
			{
				return curVal - ((curVal-setVal)/12);
			}
			else
			{
				return setVal;
			}
		}

		/// <summary>
		/// Same easing with one eighth per step: panelPosY from 0 toward 100 gives 12.5, then
		/// 23.44. The snap within 0.5 lets calcPanelYPos see exactly 0 or 100 and stop animating.
		/// </summary>
		public float smoothMoveF(float curVal,float setVal)
		{
			if(curVal < setVal+0.5 && curVal > setVal-0.5)
			{
				return setVal;
			}

			if(curVal > setVal)
			{
				return curVal + ((setVal-curVal)/8);
			}	
			else if(curVal < setVal)
			{
				return curVal - ((curVal-setVal)/8);
			}
			else
			{
				return setVal;
			}
		}


		/// <summary>
		/// One sixth per step with a wider snap of 1, so the minimize animation lands exactly on
		/// its targets and calcPanelYPos can detect arrival by equality.
		/// </summary>
		public float smoothMoveMin(float curVal,float setVal)
		{
			if(curVal < setVal+1 && curVal > setVal-1)
			{
				return setVal;
			}

			if(curVal > setVal)
			{
				return curVal + ((setVal-curVal)/6);
			}	
			else if(curVal < setVal)
			{
				return curVal - ((curVal-setVal)/6);
			}
			else
			{
				return setVal;
			}
		}

		/// <summary>
		/// Pushes imgForm to the layered window at the current alpha, then disposes the frame and
		/// its Graphics; draw creates a new pair for each frame.
		/// </summary>
		void refresh()
		{
			SetBitmap((Bitmap)imgForm,alpha);


			if(imgForm != null)
				imgForm.Dispose();

			if(gForm != null)
				gForm.Dispose();
		}



		/// <summary>
		/// Handles bRedraw and bClose first, then eases the rates and converts them to bar levels,
		/// eases the CPU value, and draws itself when no animation is running.
		/// </summary>
		private void TimerCounter_Tick(object sender, System.EventArgs e)
		{
          
            if(bRedraw)
            {
                bRedraw = false;
                refresh();
            }

			if(bClose)
			{
				timer2.Enabled = false;
				TimerCounter.Enabled = false;
				Close();
			}

			



			if(adapter != null)
			{
		
				double down_now = adapter.DownloadSpeedKbps;
				double up_now = adapter.UploadSpeedKbps;

				
				
				// Negative readings are treated as zero before easing.
				if(down_now < 0)
				{
					down_now = 0;
				}

				if(up_now < 0)
				{
					up_now = 0;
				}



				// Easing divisor: each tick closes one fifteenth of the gap, so dnVal 0 with 300
				// now becomes 20.
				double a = 15;



				if(dnVal < down_now)
				{
					dnVal += (down_now-dnVal)/a;
				}

				if(dnVal > down_now)
				{
					dnVal -= (dnVal-down_now)/a;
				}

				if(upVal < up_now)
				{
					upVal += (up_now-upVal)/a;
				}

				if(upVal > up_now)
				{
					upVal -= (upVal-up_now)/a;
				}




				// The shown code only ever raises the peaks, so one burst sets the scale from then
				// on; with bLockSpeed both directions raise autoLineSpeed.
				if(bAutoSpeed)
				{
					if(bLockSpeed)
					{
						if(autoLineSpeed < down_now)
							autoLineSpeed = down_now;

						if(autoLineSpeed < up_now)
							autoLineSpeed = up_now;
					}
					else
					{
						if(autoLineSpeed < down_now)
							autoLineSpeed = down_now;

						if(autoUpSpeed < up_now)
							autoUpSpeed = up_now;
					}

					// dnVal 100 with autoLineSpeed 200 gives 75, which draw turns into a 101 px
					// bar.
					valDn = (dnVal/autoLineSpeed)*100*1.5;

					if(bLockSpeed)
					{
						valUp = (upVal/autoLineSpeed)*100*1.5;
					}
					else
					{
						valUp = (upVal/autoUpSpeed)*100*1.5;
					}

				}
				else
				{
					valDn = (dnVal/lineSpeed)*100*1.5;
					valUp = (upVal/upSpeed)*100*1.5;
				}

		

			}


			iCurCpu = smoothMove(iCurCpu,curCpu);


			// With bAni false timerAni does not draw, so this tick takes over redrawing.
			if(!bAni)
			{
				draw();
			}

		}

		/// <summary>
		/// Samples CPU load every 500 ms into curCpu; the eased iCurCpu follows it in
		/// TimerCounter_Tick.
		/// </summary>
		private void timerPrc_Tick(object sender, System.EventArgs e)
		{

            if(ioSysCore != null)
            {
                curCpu = ioSysCore.getCpuLoad();
            }
            else
            {
                Console.WriteLine("core null");
            }
		}






		//********************************* clilck-events -- not in use
		private void LabelUploadValue_Click(object sender, System.EventArgs e)
		{
		}
		

		private void FormMain_Leave(object sender, System.EventArgs e)
		{
			o = 0.6f;
		}

		private void FormMain_Enter(object sender, System.EventArgs e)
		{
			o = 1;
		}

		private void FormMain_Activated(object sender, System.EventArgs e)
		{

			o = 1;
		}

		private void FormMain_Deactivate(object sender, System.EventArgs e)
		{

			if(Opacity>0.6)
			{
				o = 0.6f;
			}
		}

		/// <summary>
		/// Highest totals seen so far; timer2_Tick restores a total that dropped below these, and
		/// resetAll zeroes them so a reset is not undone.
		/// </summary>
		public static double valUpSumOld = 0;
		public static double valDnSumOld = 0;

		
		/// <summary>
		/// Adjusts timer intervals to refreshSpeed, updates the window and tray tooltip texts,
		/// accumulates totals and averages, then repaints the 16×16 tray icon from valDn, valUp and
		/// iCurCpu.
		/// </summary>
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			// b makes rate/2/b equal rate times the interval in seconds: 500 ms uses 1, 250 ms
			// uses 2, 125 ms uses 4. At 400 and 250 ms each tick adds 100, which is 400 per
			// second.
			double b = 1;

			if(refreshSpeed == 0)
			{
				if(timer2.Interval != 500)
					timer2.Interval = 500;

				if(TimerCounter.Interval != 80)
					TimerCounter.Interval = 60;
			}

			if(refreshSpeed == 1)
			{
				if(timer2.Interval != 250)
					timer2.Interval = 250;

				if(TimerCounter.Interval != 50)
					TimerCounter.Interval = 50;

				b = 2;
			}

			if(refreshSpeed == 2)
			{
				if(timer2.Interval != 125)
				timer2.Interval = 125;

				if(TimerCounter.Interval != 30)
				TimerCounter.Interval = 40;

				b = 4;
			}



			if(adapter != null)
			{
				

				this.Text = "d:"+string.Format("{0:n}",adapter.DownloadSpeedKbps)+" | u:"+string.Format("{0:n}", adapter.UploadSpeedKbps);
				notifyIcon1.Text = "d:"+string.Format("{0:n}",adapter.DownloadSpeedKbps)+" | u:"+string.Format("{0:n}", adapter.UploadSpeedKbps);
				
				valDnSum += adapter.DownloadSpeedKbps/2/b;
				valUpSum += adapter.UploadSpeedKbps/2/b;



				// Keeps the totals from decreasing when a reading is negative.
				if(valDnSum < valDnSumOld)
				{
					valDnSum = valDnSumOld;
				}
				else
				{
					valDnSumOld = valDnSum;
				}

				if(valUpSum < valUpSumOld)
				{
					valUpSum = valUpSumOld;
				}
				else
				{
					valUpSumOld = valUpSum;
				}

				// Resettable totals and average bases are the totals minus the baselines stored at
				// the last reset.
				valDnSumResetable = valDnSum - valDnSumOffset;
				valUpSumResetable = valUpSum - valUpSumOffset;


				valDnAvgCaclBase = valDnSum - valDnAvgOffset;
				valUpAvgCaclBase = valUpSum - valUpAvgOffset;


				// Averages are growth per second: 1000 accumulated over 2500 ms gives 400.
				avrMesureTime += timer2.Interval;
				valDnAvg = valDnAvgCaclBase/avrMesureTime*1000;
				valUpAvg = valUpAvgCaclBase/avrMesureTime*1000;

			}



			if(bmp != null)
				bmp.Dispose();


			bmp = new Bitmap(16,16);

			Graphics g = Graphics.FromImage(bmp);

			g.DrawImageUnscaled(icoImg,0,0);

			// Download and upload fill the left and right 8 px columns at valDn × 0.1 px from the
			// bottom; valDn 100 gives 10 px.
			g.FillRectangle(brushIconDnUp,0,16-Convert.ToInt32(valDn*0.1),8,Convert.ToInt32(valDn*0.1));
			g.FillRectangle(brushIconDnUp,8,16-Convert.ToInt32(valUp*0.1),8,Convert.ToInt32(valUp*0.1));

			// iCurCpu * 0.2 is the CPU percent shown in the text, so iCurCpu 500 (100 %) fills
			// all 16 px.
			g.FillRectangle(brushIconCpu,0,16-(float)(iCurCpu*0.2*0.16),16,(float)(iCurCpu*0.2*0.16));

			System.IntPtr h = bmp.GetHicon();
			
			notifyIcon1.Icon = System.Drawing.Icon.FromHandle(h);

			DestroyIcon(h);

			g.Dispose();

		}


		//----------------------------- draw --------------------


		public static void resetAll()
		{
			// Zeroes the totals and their guards first, so the baselines and average base set next
			// are also zero and every figure restarts from nothing.
			valDnSum = 0;
			valDnSumOld = 0;

			valUpSum = 0;
			valUpSumOld = 0;

			valDnSumOffset = valDnSum;
			valUpSumOffset = valUpSum;


			valDnAvgOffset = valDnSum;
			valUpAvgOffset = valUpSum;

			avrMesureTime = 0;
		}


		/// <summary>
		/// Clears only the panel's resettable totals by moving their baselines to the current
		/// totals.
		/// </summary>
		void resetSum()
		{
			valDnSumOffset = valDnSum;
			valUpSumOffset = valUpSum;
		}

		/// <summary>
		/// Restarts the average window: the growth base moves to the current totals and elapsed
		/// time goes back to zero.
		/// </summary>
		void resetAvg()
		{
			valDnAvgOffset = valDnSum;
			valUpAvgOffset = valUpSum;
			avrMesureTime = 0;
		}

		private void timerAni_Tick(object sender, System.EventArgs e)
		{

			if(bAni)
			{
				draw();
			}
		}




		/// <summary>
		/// Builds one frame while the form is visible: text block, More panel when open, history
		/// area, animation step, then composes them into imgForm for refresh. The frame height is
		/// the small background plus panelPosY percent of the panel height, so a 100 px panel at 50
		/// adds 50 px. Any drawing exception drops that frame.
		/// </summary>
		void draw()
		{
			

			if(this.Visible)
			{


				drawText();
				if(bMore)
					drawPanel();

				
				// When the title shows bars and the panel is closed, the history is not updated.
				if(bMore || !bTitleDspBars)
					drawArea();
			

			

				if(!bFirstDraw)
				{
					bFirstDraw = true;
				}


				// Runs before the size is computed so the frame matches this step of the slide.
				calcPanelYPos();

				size = new Size(imgFormBkgSmall.Width,imgFormBkgSmall.Height+(int)((float)imgPanel.Height/100*panelPosY));
			


				try
				{
					
					imgForm = new Bitmap(size.Width,size.Height,PixelFormat.Format32bppArgb);
					gForm = Graphics.FromImage(imgForm);

					if(bAni)
					{
						gForm.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					}


				
					if(bPanelVisible)
					{
						// The panel is squeezed vertically into the open part below the 24 px
						// title strip rather than cropped.
						gForm.DrawImage(imgPanel,new Rectangle(0,24,imgPanel.Width,(int)((float)imgPanel.Height/100*panelPosY)),new Rectangle(0,0,imgPanel.Width,imgPanel.Height),GraphicsUnit.Pixel);
					}


					gForm.DrawImage(imgFormBkgSmall,0,0);


					gForm.DrawImage(imgArea,new Rectangle(19,3,135,20),new Rectangle(0,0,135,20),GraphicsUnit.Pixel);
					// Bars are level × 1.35 px wide from x 19, with a cap image at their end;
					// level 100 spans the strip's full 135 px.
					gForm.FillRectangle(brushBars,19,0,(float)valDn*1.35f,6);
					gForm.FillRectangle(brushBars,19,20,(float)valUp*1.35f,6);
					gForm.DrawImage(imgBarUpCap,((float)valDn*1.35f+19),0);
					gForm.DrawImage(imgBarDnCap,((float)valUp*1.35f+19),20);

			
						
					gForm.DrawImage(imgUpDnTxt,158,3);
				

					// During the minimize animation the whole frame is resampled to the eased
					// width and the target height.
					if(bMinAni)
					{
						Image imgFull = imgForm;
						imgForm = new Bitmap(imgFull,new Size((int)minAniSize.Width,(int)minAniSizeDest.Height));
						imgFull.Dispose();
					}

				

					refresh();
				}
				catch
				{

				}

			}
		}


		/// <summary>
		/// Redraws the More panel from a copy of imgPanelBkg: totals and averages divided by 1000,
		/// the CPU text, a CPU gauge, and a hover image for the button under the cursor.
		/// </summary>
		void drawPanel()
		{
			if(imgPanel != null)
				imgPanel.Dispose();

			if(gPanel != null)
				gPanel.Dispose();

			imgPanel = new Bitmap(imgPanelBkg);
			gPanel = Graphics.FromImage(imgPanel);

			if(imgUpDnSum != null)
				imgUpDnSum.Dispose();

			gPanel.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;


			int y = 5;
			int x = 20;
			
			drawTextOut(gPanel,String.Format("Released: {0:n} Mb",valDnSumResetable/1000),font,brushTextDn,new Point(x,y));
			drawTextOut(gPanel,String.Format("Writes:       {0:n} Mb",valUpSumResetable/1000),font,brushTextUp,new Point(x,y+=12));

			drawTextOut(gPanel,String.Format("Ø Released: {0:n} Mb/sec",valDnAvg/1000),font,brushTextDn,new Point(x,y+=17));
			drawTextOut(gPanel,String.Format("Ø Writes:       {0:n} Mb/sec",valUpAvg/1000),font,brushTextUp,new Point(x,y+=12));

			drawTextOut(gPanel,String.Format("CPU Usage:   {0:n}",sValCpu),font,brushTextCpu,new Point(x,y+=17));

			double cpuVal = 0;

			try
			{
				// Drops the last character of sValCpu and parses the rest: "50.00 %" leaves "50.00
				// " and gives 50, so the gauge shows imgCpuOver cut to half its width. A failed
				// parse leaves 0.
				cpuVal = Convert.ToDouble(sValCpu.Substring(0,sValCpu.Length-1));
			}
			catch
			{
			}

			int x1 = (int)(imgCpuOver.Width * (cpuVal / 100));

			gPanel.DrawImage(imgCpuBkg,140,65);
			gPanel.DrawImage(imgCpuOver,new Rectangle(140,65,x1,imgCpuOver.Height),new Rectangle(0,0,x1,imgCpuOver.Height),GraphicsUnit.Pixel);
		

			// The hover image is drawn 20 px above the hit rectangle's Y, in panel coordinates;
			// only the first matching button gets one.
			if(rResetButSum.IntersectsWith(new Rectangle(Control.MousePosition.X-Location.X,Control.MousePosition.Y-Location.Y,1,1)))
			{
				gPanel.DrawImage(imgResetBut,rResetButSum.X,rResetButSum.Y-20);
			}
			else if(rResetButAvg.IntersectsWith(new Rectangle(Control.MousePosition.X-Location.X,Control.MousePosition.Y-Location.Y,1,1)))
			{
				gPanel.DrawImage(imgResetBut,rResetButAvg.X,rResetButAvg.Y-20);
			}
			else if(rStatBut.IntersectsWith(new Rectangle(Control.MousePosition.X-Location.X,Control.MousePosition.Y-Location.Y,1,1)))
			{
				gPanel.DrawImage(imgStatBut,rStatBut.X,rStatBut.Y-20);
			}
			else if(rOptionsBut.IntersectsWith(new Rectangle(Control.MousePosition.X-Location.X,Control.MousePosition.Y-Location.Y,1,1)))
			{
				gPanel.DrawImage(imgOptionsBut,rOptionsBut.X,rOptionsBut.Y-20);
			}


		}

		/// <summary>
		/// Advances one animation step: slides panelPosY, sets bPanelVisible and bAni, moves and
		/// resizes the window during minimize or restore, and steps alpha toward alphaSet.
		/// </summary>
		void calcPanelYPos()
		{
			if(bMore)
			{
				panelPosY = smoothMoveF(panelPosY,100);
			}
			else
			{
				panelPosY = smoothMoveF(panelPosY,0);
			}

			if(panelPosY == 0)
			{
				bPanelVisible = false;
			}
			else
			{
				bPanelVisible = true;
			}


			// bAni stays on only while the panel is between states; the minimize block below can
			// turn it back on.
			if(panelPosY != 100 && panelPosY != 0)
			{
				bAni = true;
			}
			else
			{
				bAni = false;
			}

			if(bMinAni)
			{

				bAni = true;
				location = new PointF(smoothMoveMin(location.X,minAniPos.X),smoothMoveMin(location.Y,minAniPos.Y));
				Location = new Point((int)location.X,(int)location.Y);

				minAniSize = new SizeF(smoothMoveMin(minAniSize.Width,minAniSizeDest.Width),smoothMoveMin(minAniSize.Height,minAniSizeDest.Height));

				// Finishes when size and position equal their targets exactly, which
				// smoothMoveMin's snapping allows; a minimize ends by hiding the form.
				if(minAniSize.Height == minAniSizeDest.Height && minAniSize.Width == minAniSizeDest.Width && location.X == minAniPos.X && location.Y == minAniPos.Y)
				{
					bMinAni = false;
					bAni = false;

					if(bMinAniDir)
					{
						this.Visible = false;
					}
				}

			}




			// Steps of 5 reach the targets 255, 150 and 0 exactly, for example 255 to 150 in 21
			// calls.
			if(alpha != alphaSet)
			{
				if(alpha > alphaSet)
				{
					alpha -= 5;
				}

				if(alpha < alphaSet)
				{
					alpha += 5;
				}

				if(alpha > 255)
					alpha = 255;

				if(alpha < 0)
					alpha = 0;
			}




		}


		/// <summary>
		/// Renders the 60×26 text block at the right of the title strip: the download rate on top
		/// and CPU or upload below, by bCpuUpload. Rates are divided by 1000; CPU is iCurCpu × 0.2
		/// rounded to two places, so 250 gives "50.00 %".
		/// </summary>
		void drawText()
		{

			if(adapter != null)
			{
				sValDn = String.Format("{0:n} Mb/s",adapter.DownloadSpeedKbps/1000);
				sValUp = String.Format("{0:n} Mb/s",adapter.UploadSpeedKbps/1000);
			}

			sValCpu = String.Format("{0:n} %",Math.Round((iCurCpu)*0.2,2));



			if(imgUpDnTxt != null)
				imgUpDnTxt.Dispose();


			imgUpDnTxt = new Bitmap(60,26,PixelFormat.Format32bppArgb);

			Graphics g = Graphics.FromImage(imgUpDnTxt);


			g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;





			drawTextOut(g,sValDn,font,brushTextDn,new Point(0,-2));

			if(bCpuUpload)
			{
				drawTextOut(g,sValCpu,font,brushTextCpu,new Point(0,8));
			}
			else
			{
				drawTextOut(g,sValUp,font,brushTextUp,new Point(0,8));
			}





			g.Dispose();
			
		

		}


		/// <summary>
		/// Scrolls the 400×20 history one step per call and adds a column at x 399 for CPU,
		/// download and upload, then builds the 135 px view and handles the time-scale hotspot.
		/// </summary>
		void drawArea()
		{

			

			if(bMore || !bTitleDspBars)
			{

				if(gAreaRaw != null)
					gAreaRaw.Dispose();

				if(imgAreaBuffer != null)
					imgAreaBuffer.Dispose();



				// The history bitmap is created once and survives between calls; only the buffer
				// is new each time.
				if(imgAreaRaw == null)
					imgAreaRaw = new Bitmap(400,20,PixelFormat.Format32bppArgb);



		
				imgAreaBuffer = new Bitmap(400,20,PixelFormat.Format32bppArgb);

				gAreaRaw = Graphics.FromImage(imgAreaBuffer);

				gAreaRaw.CompositingMode = CompositingMode.SourceOver;
				gAreaRaw.PixelOffsetMode = PixelOffsetMode.HighQuality;
				gAreaRaw.SmoothingMode = SmoothingMode.HighQuality;
				gAreaRaw.CompositingQuality = CompositingQuality.AssumeLinear;


			
				// Mode 0 moves exactly one column per call; modes 1 and 2 resample, so older
				// columns blur as they scroll.
				if(areaMode == 1)
				{
					gAreaRaw.InterpolationMode = InterpolationMode.HighQualityBicubic;
					gAreaRaw.DrawImage(imgAreaRaw,new Rectangle(0,0,399,20),new Rectangle(4,0,396,20),GraphicsUnit.Pixel);
				}
				else if(areaMode == 2)
				{
					gAreaRaw.InterpolationMode = InterpolationMode.Bilinear;
					gAreaRaw.DrawImage(imgAreaRaw,0,0,399,20);
				}
				else
				{
					gAreaRaw.InterpolationMode = InterpolationMode.NearestNeighbor;
					gAreaRaw.DrawImage(imgAreaRaw,-1,0,400,20);
				}




				// New column heights: CPU percent × 0.2, so 100 % fills 20 px; rate bars use level
				// / 8, so level 150 fills 18.75 px. Each gets a 1 px wide fill plus an opaque 1 px
				// cap at its top.
				gAreaRaw.FillRectangle(brushACp,399,(float)(20-((iCurCpu*0.2)*0.2)),1,(float)((iCurCpu*0.2)*0.2));
				gAreaRaw.FillRectangle(brushACpCap,399,(float)(20-((iCurCpu*0.2)*0.2)),1,1);

				//area bars
				gAreaRaw.FillRectangle(brushAUp,399,(float)(20-(valDn/8)),1,(float)valDn/8);
				gAreaRaw.FillRectangle(brushAUpCap,399,(float)(20-(valDn/8)),1,1);

				gAreaRaw.FillRectangle(brushADn,399,(float)(20-(valUp/8)),1,(float)valUp/8);
				gAreaRaw.FillRectangle(brushADnCap,399,(float)(20-(valUp/8)),1,1);

				// The buffer is copied into a fresh history bitmap; the buffer itself stays alive
				// until the next call disposes it.
				imgAreaRaw.Dispose();
				imgAreaRaw = new Bitmap(imgAreaBuffer);


			
				if(gArea != null)
					gArea.Dispose();

				if(imgArea != null)
					imgArea.Dispose();



				imgArea = new Bitmap(135,20,PixelFormat.Format32bppArgb);
				gArea = Graphics.FromImage(imgArea);

				gArea.CompositingMode = CompositingMode.SourceOver;
				gArea.PixelOffsetMode = PixelOffsetMode.HighQuality;
				gArea.SmoothingMode = SmoothingMode.HighQuality;
				gArea.CompositingQuality = CompositingQuality.HighQuality;
				gArea.InterpolationMode = InterpolationMode.HighQualityBicubic;

				// Only the newest timeScaleCols * 2 px of history are stretched into the 135 px
				// strip. timeScale 100 gives timeScaleCols 148, which shows 296 px; 135 gives
				// 200, which shows all 400.
				gArea.DrawImage(imgAreaBuffer,new Rectangle(0,0,135,20),400-timeScaleCols*2,0,timeScaleCols*2,20,GraphicsUnit.Pixel);



				if(!bDragApp)
				{

					// The hotspot is the thin row at y 3–8 in normal mode or y 85–90 in bars mode,
					// with x 19–154 or 10–145, in form coordinates; once a drag has started
					// bDragTime keeps it active anywhere.
					if(((Control.MousePosition.Y > Location.Y+3) && (Control.MousePosition.Y < (Location.Y+3+5))) && !bTitleDspBars || ((Control.MousePosition.Y > Location.Y+85) && (Control.MousePosition.Y < (Location.Y+85+5))) && bTitleDspBars || bDragTime)
					{
						if(((Control.MousePosition.X > Location.X+19) && (Control.MousePosition.X < (Location.X+19+135))) && !bTitleDspBars || ((Control.MousePosition.X > Location.X+10) && (Control.MousePosition.X < (Location.X+10+135))) && bTitleDspBars || bDragTime)
						{

						
							bTimeScale = true;
							Cursor.Current = Cursors.NoMoveHoriz;


							if(mDown)
							{
								bDragTime = true;


								if(bTitleDspBars)
								{
									// Handle position is the cursor x inside the strip, clamped to
									// 2–135 and snapped to 100 for any value from 96 to 104.
									timeScale = Control.MousePosition.X-Location.X-10;
								}
								else
								{
									timeScale = Control.MousePosition.X-Location.X-19;
								}


								if(timeScale < 2)
									timeScale = 2;

								if(timeScale > 135)
									timeScale = 135;


								if(timeScale>95 && timeScale<105)
									timeScale = 100;

								string strDmd = "Time-Scale: "+timeScale + "%";
								Point pDmd = new Point(3,3);


							
								SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(150,0,0,0));
					
								float o = 0.5f;
                    
								gArea.DrawString(strDmd,fontA,shadowBrush,new PointF(pDmd.X-o,pDmd.Y-o));
								gArea.DrawString(strDmd,fontA,shadowBrush,new PointF(pDmd.X+o,pDmd.Y+o));
								gArea.DrawString(strDmd,fontA,shadowBrush,new PointF(pDmd.X-o,pDmd.Y+o));
								gArea.DrawString(strDmd,fontA,shadowBrush,new PointF(pDmd.X+o,pDmd.Y-o));
								gArea.DrawString(strDmd,fontA,brushAW1,pDmd);


								shadowBrush.Dispose();
					
							
							
							}
							else
							{
								string strDmd = "Drag to scale time";
								Point pDmd = new Point(3,3);
					
					
								SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(150,0,0,0));
					
								float o = 0.5f;
                    
								gArea.DrawString(strDmd,fontA,shadowBrush,new PointF(pDmd.X-o,pDmd.Y-o));
								gArea.DrawString(strDmd,fontA,shadowBrush,new PointF(pDmd.X+o,pDmd.Y+o));
								gArea.DrawString(strDmd,fontA,shadowBrush,new PointF(pDmd.X-o,pDmd.Y+o));
								gArea.DrawString(strDmd,fontA,shadowBrush,new PointF(pDmd.X+o,pDmd.Y-o));
								gArea.DrawString(strDmd,fontA,brushAW1,pDmd);


								shadowBrush.Dispose();
							}
						}
					}
					else
					{
						if(Cursor.Current != Cursors.Default)
							Cursor.Current = Cursors.Default;
						bTimeScale = false;
					}
				}


				// Converts handle position to columns: 135 maps to 200, the full 400 px history,
				// and 2 maps to 2.
				timeScaleCols = (int)(((float)timeScale/135)*200);

				if(timeScaleCols > 200)
				{
					timeScaleCols = 200;
				}

				if(timeScaleCols < 2)
				{
					timeScaleCols = 2;
				}



				// Marks the part of the strip right of the handle with a 3 px band.
				gArea.FillRectangle(brushAr,timeScale,0,135-timeScale,3);

				gArea.DrawRectangle(penr,0,0,200,3);



			}
		}



		/// <summary>
		/// Draws the text four times offset by 1 px, grey toward the top and black toward the
		/// bottom, then the coloured text on top, giving a raised outline. It switches the Graphics
		/// to AntiAliasGridFit, overriding the hint set by drawText and drawPanel.
		/// </summary>
		void drawTextOut(Graphics e,string val,Font font,Brush brush,Point point)
		{
			e.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;


			float o = 1f;					//sample offset


            e.DrawString(val,font,brushW,new PointF(point.X-o,point.Y-o));
			e.DrawString(val,font,brushW,new PointF(point.X+o,point.Y-o));
			e.DrawString(val,font,brushB,new PointF(point.X+o,point.Y+o));
			e.DrawString(val,font,brushB,new PointF(point.X-o,point.Y+o));
			e.DrawString(val,font,brush,point);
			
		}



		
		//********************************************** mouse **************************

		private void FormMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) 
			{
				mDown = true;
			}



			prcFF = System.Diagnostics.Process.GetProcessesByName("io_ot05");


			

			try
			{
				ffLoc.X = System.Convert.ToInt32(rgTsfsFF.GetValue("locX").ToString());
				ffLoc.Y = System.Convert.ToInt32(rgTsfsFF.GetValue("locY").ToString());
			}
			catch
			{
			}


			// mouse_offset is the negated cursor position inside the form, so MouseMove adds it to
			// the screen cursor to get the new Location; for a child control its own location is
			// included.
			Control Ctrl = (Control)sender;

			if (Ctrl.Name!=this.Name)
			{
				mouse_offset = new Point(-e.X-Ctrl.Location.X,-e.Y-Ctrl.Location.Y);
			}
			else
			{ 
				mouse_offset = new Point(-e.X,-e.Y);
			}

			//mouse Down


			if(e.Button == MouseButtons.Left)
			{
				// Button clicks are only handled while the More panel is open, using the same
				// rectangles as the hover images in drawPanel.
				if(bMore && this.Visible)
				{
					if(rResetButSum.IntersectsWith(new Rectangle(Control.MousePosition.X-Location.X,Control.MousePosition.Y-Location.Y,1,1)))
					{
						resetSum();
					}
					else if(rResetButAvg.IntersectsWith(new Rectangle(Control.MousePosition.X-Location.X,Control.MousePosition.Y-Location.Y,1,1)))
					{
						resetAvg();
					}
					else if(rOptionsBut.IntersectsWith(new Rectangle(Control.MousePosition.X-Location.X,Control.MousePosition.Y-Location.Y,1,1)))
					{
						showOptions();
					}
					else if(rStatBut.IntersectsWith(new Rectangle(Control.MousePosition.X-Location.X,Control.MousePosition.Y-Location.Y,1,1)))
					{
						showStatistic();
					}
				}
			}

		}

		private void FormMain_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) 
			{
				// Dragging is refused while the time scale is active or the minimize animation
				// runs; during a drag the window fades to alpha 150.
				if(bTimeScale == false && bDragTime == false && bMinAni==false)
				{
					alphaSet = 150;

					bDragApp = true;

					Point mousePos = Control.MousePosition;
					mousePos.Offset(mouse_offset.X,mouse_offset.Y);

					// Snaps to the left or top edge within 8 px, so a target Y of 5 becomes 0; any
					// Y beyond screen height − 34 becomes screen height − 26.
					if(mousePos.X < 8)
					{
						mousePos = new Point(0,mousePos.Y);
					}

					if(mousePos.Y < 8)
					{
						mousePos = new Point(mousePos.X,0);
					}

					if(mousePos.Y > Screen.PrimaryScreen.Bounds.Height-26-8)
					{
						mousePos = new Point(mousePos.X,Screen.PrimaryScreen.Bounds.Height-26);
					}

					
					Location = mousePos;

					// Written on every move; FormMain_Load reads it back on the next start.
					rgTsfs.SetValue("locX",Location.X);
					rgTsfs.SetValue("locY",Location.Y);
				}
				else
				{
					bDragApp = false;
				}
			}
			else
			{
				bDragApp = false;
			}
		}

		/// <summary>
		/// Restores full alpha unless a minimize animation owns alpha, and ends any time-scale
		/// drag.
		/// </summary>
		private void FormMain_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!bMinAni)
			{
				alphaSet = 255;
			}


			mDown = false;
			bDragTime = false;
		}


		private void FormMain_DoubleClick(object sender, System.EventArgs e)
		{
			bMore = !bMore;
		}

		/// <summary>
		/// Opens tab 1; if the stored form can no longer be used, the exception path creates a new
		/// one.
		/// </summary>
		public void showOptions()
		{
			try
			{
				options.changeTab(1);
				options.Show();
			}
			catch
			{
				options = new fOptions();
				options.changeTab(1);
				options.Show();
			}
		}

		public void showStatistic()
		{
			if(stat != null)
				stat.Show();

		}

		public void chkTitleDsp(bool val)
		{
			if(val)
			{
				bTitleDspBars = true;
			}
			else
			{
				bTitleDspBars = false;
			}
		}

		private void notifyIcon1_DoubleClick(object sender, System.EventArgs e)
		{
			setWindowState();
		}

		/// <summary>
		/// Right-click opens the tray menu against ctxProvider, 190 px left of and 345 px above the
		/// cursor.
		/// </summary>
		private void notifyIcon1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && contextMenu1 != null) 
			{
				contextMenu1.Show(ctxProvider,new Point(Control.MousePosition.X-195+5,Control.MousePosition.Y-350+5));
			}
		}






		/// <summary>
		/// Adds WS_EX_LAYERED, which UpdateLayeredWindow in SetBitmap requires; the window's look
		/// then comes from the bitmaps pushed there.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x80000; // WS_EX_LAYERED
				return cp;
			}
		}


		/// <summary>
		/// Selects a GDI copy of the bitmap into a memory DC and calls UpdateLayeredWindow with
		/// per-pixel alpha plus opacity as constant alpha, so 0 hides the window and 255 shows the
		/// bitmap as is. The finally block restores the DC's old bitmap and frees the GDI objects
		/// even if the update throws.
		/// </summary>
		public void SetBitmap(Bitmap bitmap, byte opacity)
		{
			if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
				throw new ApplicationException("The bitmap must be 32ppp with alpha-channel.");

			IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
			IntPtr memDc = Win32.CreateCompatibleDC(screenDc);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr hOldBitmap = IntPtr.Zero;
        
			// While the minimize animation runs, the float location field rather than Location
			// gives the position.
			Point toploc = this.Location;

			if(bMinAni)
				toploc = new Point((int)location.X,(int)location.Y);

			try
			{
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				hOldBitmap = Win32.SelectObject(memDc, hBitmap);

				// Size comes from imgForm; refresh passes imgForm, so it matches the bitmap.
				Win32.Size size = new Win32.Size(imgForm.Width, imgForm.Height);
				Win32.Point pointSource = new Win32.Point(0, 0);
				Win32.Point topPos = new Win32.Point(toploc.X, toploc.Y);
				Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
				blend.BlendOp = Win32.AC_SRC_OVER;
				blend.BlendFlags = 0;
				blend.SourceConstantAlpha = opacity;
				blend.AlphaFormat = Win32.AC_SRC_ALPHA;        

				Win32.UpdateLayeredWindow(Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, Win32.ULW_ALPHA);        
			}
			finally
			{
				Win32.ReleaseDC(IntPtr.Zero, screenDc);
				if (hBitmap != IntPtr.Zero)
				{
					Win32.SelectObject(memDc, hOldBitmap);
					Win32.DeleteObject(hBitmap);
				}
				Win32.DeleteDC(memDc);
			}
		}



		private void miOptions_Click(object sender, System.EventArgs e)
		{
			showOptions();
		}

		private void miStatistic_Click(object sender, System.EventArgs e)
		{
			showStatistic();
		}

		private void miClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void miChangeWindowState_Click(object sender, System.EventArgs e)
		{
			setWindowState();
		}


		/// <summary>
		/// Toggles between sending the widget to the tray corner and restoring it, by setting the
		/// animation fields that calcPanelYPos steps through.
		/// </summary>
		private void setWindowState()
		{
			bMinimize = !bMinimize;

			if(bMinimize)
			{

				// The restore position is captured only when no animation is running, so toggling
				// mid-animation keeps the earlier position.
				if(!bMinAni)
				{
					minAniPosOrig = new PointF(Location.X,Location.Y);
				}

				bMinAni = true;
				bMinAniDir = true;

				location = Location;
				// Target is 50 px from the right and 16 px from the bottom of the primary screen,
				// at 16×16, fading to alpha 0.
				minAniPos = new PointF(Screen.PrimaryScreen.Bounds.Width-50,Screen.PrimaryScreen.Bounds.Height-16);

				minAniSize = new Size(size.Width,size.Height);
				minAniSizeDest = new Size(16,16);


				draw();
				miChangeWindowState.Text = "Maximize";

				alphaSet = 0;
			}
			else
			{
				// Restore makes the form visible first and runs the same animation backwards from
				// the corner to the saved position.
				this.Visible = true;

				bMinAni = true;
				bMinAniDir = false;
				

				location = new PointF(Screen.PrimaryScreen.Bounds.Width-50,
					Screen.PrimaryScreen.Bounds.Height-16);

				minAniPos = new PointF(minAniPosOrig.X,minAniPosOrig.Y);
				minAniSize = new Size(16,16);
				minAniSizeDest = new Size(size.Width,size.Height);
					

				draw();

				miChangeWindowState.Text = "Minimize";


				alphaSet = 255;
			}
		}

		private void miMore_Click(object sender, System.EventArgs e)
		{
			bMore = !bMore;
		}

		/// <summary>
		/// Stores the mode as titleDsp; the sibling handlers store 1 and 2, and bars mode stores
		/// −1.
		/// </summary>
		private void miTitleArea_Click(object sender, System.EventArgs e)
		{
			areaMode = 0;

			chkTitleDsp(false);

			RegistryKey rgTsfs = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",true);
			rgTsfs.SetValue("titleDsp",0);
		}

		private void miTitleArea1_Click(object sender, System.EventArgs e)
		{
			areaMode = 1;

			chkTitleDsp(false);

			RegistryKey rgTsfs = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",true);
			rgTsfs.SetValue("titleDsp",1);
		}

		private void miTitleArea2_Click(object sender, System.EventArgs e)
		{
			areaMode = 2;

			chkTitleDsp(false);

			RegistryKey rgTsfs = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",true);
			rgTsfs.SetValue("titleDsp",2);
		}

		private void miTitleBars_Click(object sender, System.EventArgs e)
		{
			chkTitleDsp(true);

			RegistryKey rgTsfs = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("or06",true);
			rgTsfs.SetValue("titleDsp",-1);
		}

		private void miColors_Click(object sender, System.EventArgs e)
		{
			try
			{
				options.changeTab(0);
				options.Show();
			}
			catch
			{
				options = new fOptions();
				options.Show();
			}
		}

		private void miForum_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process prc = new System.Diagnostics.Process();
			prc.StartInfo.FileName = @"http://www.vendor.example/index.php?link=forum";
			prc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
			prc.StartInfo.UseShellExecute = true;
			prc.Start();

		}

		private void miWeb_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process prc = new System.Diagnostics.Process();
			prc.StartInfo.FileName = @"http://www.vendor.example/index.php?link=products";
			prc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
			prc.StartInfo.UseShellExecute = true;
			prc.Start();
		}

		/// <summary>
		/// Starts the updater with true as third argument; traceStartup starts it with false.
		/// </summary>
		private void miUpdate_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process prc = new System.Diagnostics.Process();
			prc.StartInfo.FileName = Application.StartupPath+@"\io_update.exe";
			prc.StartInfo.Arguments = "or06 "+build+" true";
			prc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
			prc.StartInfo.UseShellExecute = false;
			prc.Start();
		}

		private void miBuy_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process prc = new System.Diagnostics.Process();
			prc.StartInfo.FileName = @"http://www.vendor.example/index.php?link=shop";
			prc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
			prc.StartInfo.UseShellExecute = true;
			prc.Start();
		}

		private void miAuth_Click(object sender, System.EventArgs e)
		{
			// seri is created in getRegestry, so this relies on Load having run.
			seri.Show();
		}

		private void miAbout_Click(object sender, System.EventArgs e)
		{
			new fAbout().Show();
		}






	}
}
