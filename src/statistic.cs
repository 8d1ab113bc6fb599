/*
 * Records per-minute transfer deltas for the current adapter into a log file under the logs folder
 * and charts them as day, month or year bar graphs in a borderless, fading window. openAdapter
 * picks the log file and loads it into three parallel static lists. update, run by the
 * constructor, the 60-second timerStat, activation and Refresh, appends one delta to both the file
 * and the lists. getStatData then sums the lists into buckets for the mode in sID and the date in
 * cd, and pbStat_Paint draws those buckets. All data fields are static, so they are shared by
 * every instance and persist after the window is hidden.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Permissions;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Collections;
using System.Security.Cryptography;
using Microsoft.Win32;
using ioUiCore;

namespace or
{
    /// <summary>
    /// Borderless statistics window; dragging, rounded corners, drop shadow and fading are all
    /// handled here, not by the frame.
    /// </summary>
    public class statistic : System.Windows.Forms.Form
    {
        /// <summary>
        /// Window class style flag that CreateParams ORs in to request a drop shadow.
        /// </summary>
        private const int CS_DROPSHADOW = 0x00020000;

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timerStat;
        private System.Windows.Forms.RadioButton rbMonth;
        private System.Windows.Forms.RadioButton rbDay;
        private System.Windows.Forms.RadioButton rbYear;
        private MonthCalendar cal;
        private Button but_hideCal;
        private Button but_cancelCal;
        private cControlHeader cControlHeader1;
        private cPageHeaderBot cPageHeaderBot1;
        private Button butClose;
        private Button butRefresh;
        private Button butDatePick;
        private PictureBox pbStat;

        /// <summary>
        /// Path of the active log file, set by openAdapter; update falls back to error.nmLog when
        /// appending to it fails, including while it is still empty.
        /// </summary>
        public static string file = "";
        /// <summary>
        /// Name of the adapter whose log is loaded, so openAdapter reloads only when the adapter
        /// changes.
        /// </summary>
        private static string adapterOld = "";
        /// <summary>
        /// Totals seen at the previous update, kept so each update logs only the growth since then.
        /// </summary>
        public static int curDlOld = 0;
        public static int curDl = 0;
        public static int curUpOld = 0;
        public static int curUp = 0;
        public static double dl = 0;
        public static double up = 0;
        public static long ts = 0;

        /// <summary>
        /// Raw samples, kept parallel: index c in all three lists is one logged line (download,
        /// upload, timestamp ticks).
        /// </summary>
        private static ArrayList dlData = new ArrayList();
        private static ArrayList upData = new ArrayList();
        private static ArrayList tsData = new ArrayList();

        /// <summary>
        /// Per-bucket results of getStatData, also parallel: 24 hours, the days of the month, or 12
        /// months.
        /// </summary>
        private static ArrayList statDlData = new ArrayList();
        private static ArrayList statUpData = new ArrayList();
        private static ArrayList statTsData = new ArrayList();

        /// <summary>
        /// Date whose day, month or year is charted; static, so a calendar choice carries over to
        /// later instances.
        /// </summary>
        public static DateTime cd = DateTime.Now;

        private const uint csDAY = 1;
        private const uint csMONTH = 2;
        private const uint csYEAR = 3;
        /// <summary>
        /// Chart mode, one of csDAY, csMONTH, csYEAR; starts as day to match rbDay being checked in
        /// InitializeComponent.
        /// </summary>
        private uint sID = csDAY;
        /// <summary>
        /// Baseline y in pbStat for the bars; the tallest bar rises 240 px above it, leaving room
        /// below for the labels.
        /// </summary>
        private int yOff = 245;
        private int xOff = 20;
        /// <summary>
        /// Horizontal step per bucket in pixels, reset by getStatData for each mode (16 day, 12
        /// month, 34 year).
        /// </summary>
        private int xWidth = 16;
        private float pWidth = 15.0f;

        private string[] sMonths = { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
        private string[] sMonthsFull = { "January", "February", "March", "April", "May", "June",		"July", "August", "September", "October", "November", "December" };
        private string[] sDays = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
        private string[] sDaysShort = { "Su", "Mo", "Tu", "We", "Th", "Fr", "Sa" };

        /// <summary>
        /// 12-hour clock labels indexed by hour of day: index 0 gives 12, index 13 gives 1.
        /// </summary>
        public static int[] legTime = { 12, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

        private Point Off = new Point(10, 327);
        private SolidBrush brushDl = new SolidBrush(Color.FromArgb(150, 162, 255, 0));
        private SolidBrush brushUp = new SolidBrush(Color.FromArgb(150, 253, 169, 50));
        private SolidBrush brushWh = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        private SolidBrush brushWhA = new SolidBrush(Color.FromArgb(200, 255, 255, 255));
        private SolidBrush brushAUp = new SolidBrush(Color.FromArgb(120, 162, 255, 0));
        private SolidBrush brushADn = new SolidBrush(Color.FromArgb(120, 253, 169, 50));
        private SolidBrush brushAUpCap = new SolidBrush(Color.FromArgb(255, 162, 255, 0));
        private SolidBrush brushADnCap = new SolidBrush(Color.FromArgb(255, 253, 169, 50));
        private SolidBrush brushB = new SolidBrush(Color.Black);

        private System.Drawing.Pen penWhLine = new Pen(new SolidBrush(Color.FromArgb(200, 255, 255, 255)), 1);
        private System.Drawing.Pen penDlLine = new Pen(new SolidBrush(Color.FromArgb(200, 162, 255, 0)), 1);
        private System.Drawing.Pen penUpLine = new Pen(new SolidBrush(Color.FromArgb(200, 253, 169, 50)), 1);
        private System.Drawing.Pen penWhGrid = new Pen(new SolidBrush(Color.FromArgb(50, 255, 255, 255)), 0.1f);

        private Font verdana8 = new Font("Verdana", 8.0f, FontStyle.Bold);
        private Font verdana8b = new Font("Verdana", 8.0f, FontStyle.Bold);
        private Font fontLegend = new Font("Arial", 7.0f, FontStyle.Bold);
        private Font fontAmPm = new Font("Arial", 4.8f, FontStyle.Regular);

        private Label label1;
        private Label label2;
        private Label label3;
        private Label lTAvg;
        private Label lUpAvg;
        private Label lDlAvg;
        private Label lTSum;
        private Label lUpSum;
        private Label lDlSum;
        private Label label4;
        private Label label5;
        private Label label6;
        private Panel panel1;
        private Label l25;
        private Label l75;
        private Label l50;
        private Label lMin;
        private Label lMax;
        private Label lInfo;

        private PictureBox pictureBox1;

        /// <summary>
        /// Holds the Graphics of the current pbStat paint only; it is valid just during that Paint
        /// call.
        /// </summary>
        private Graphics g;
        private System.ComponentModel.IContainer components;
        private System.Drawing.Point mouse_offset;

        public double o = 0;
        public double opacitySet = 0.99990;

        /// <summary>
        /// Any old logs are imported before the first update appends to the log folder, and the
        /// controls must exist before the trial check and drawing touch them.
        /// </summary>
        public statistic()
        {
            updateDataFromOld(); //holt alte daten falls neue leer
            InitializeComponent();

            // When the trial has expired without activation, only the day view stays selectable.
            if (!FormMain.activated && FormMain.expired == true)
            {
                rbYear.Enabled = false;
                rbMonth.Enabled = false;
                lInfo.Visible = true;
            }

            // update draws only while Visible, which is false during construction, so drawStat is
            // called directly; its exceptions are swallowed so the form still opens.
            update();
            try
            {
                drawStat();
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Komponenten-Designer generierter Code

        protected override void SetVisibleCore(bool value)
        {
            // Every show starts fully transparent, and timer1 then fades toward opacitySet.
            this.Opacity = 0;
            base.SetVisibleCore(value);
        }

        /// <summary>
        /// When the close animation is on, a snapshot of the window is rendered to a bitmap and
        /// handed with the current location to fCloseAni before the bitmap is disposed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (FormMain.formAniOn)
            {
                Bitmap bmpScreen = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
                this.DrawToBitmap(bmpScreen, new System.Drawing.Rectangle(0, 0, this.Width, this.Height));

                new fCloseAni(bmpScreen, this.Location);

                bmpScreen.Dispose();
            }

            this.Visible = false;
            base.OnClosed(e);
        }

        /// <summary>
        /// Draws a one-pixel SteelBlue line down the left edge and a white one down the right edge
        /// over the normal paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Brush b = new SolidBrush(Color.SteelBlue);
            Brush w = new SolidBrush(Color.White);
            Pen p = new Pen(b);
            Pen pw = new Pen(w);
            base.OnPaint(e);
            e.Graphics.DrawLine(p, 0, 0, 0, this.Height - 1);
            e.Graphics.DrawLine(pw, this.Width - 1, 0, this.Width - 1, this.Height - 1);
            p.Dispose();
            pw.Dispose();
            w.Dispose();
            b.Dispose();
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            double hSpeed = FormMain.fadeSpeed;

            // Moves Opacity one fadeSpeed step toward opacitySet each 30 ms tick. When it is within
            // one step, it snaps to opacitySet instead of overshooting.
            if (opacitySet < Opacity)
            {
                if (opacitySet > (Opacity - hSpeed))
                {
                    Opacity = opacitySet;
                }
                else
                {
                    Opacity = Opacity - hSpeed;
                }
            }

            if (opacitySet > Opacity)
            {
                if (opacitySet < (Opacity + hSpeed))
                {
                    Opacity = opacitySet;
                }
                else
                {
                    Opacity = Opacity + hSpeed;
                }
            }
        }

        /// <summary>
        /// Sets only the target; timer1 then fades Opacity toward it step by step.
        /// </summary>
        private void cControlHeader1_ioChangeOpacity(cControlHeader.ioChEventArgs e)
        {
            opacitySet = e.opacity;
        }

        protected override void OnResize(EventArgs e) // for rounded corners
        {
            int width = this.Width;
            int height = this.Height;
            // Diameter of each corner arc; the four arcs use width minus 23 and height minus 23 so
            // they stay inside the last pixel row and column. Any failure building the region is
            // swallowed and the old region stays.
            int ellipseSize = 22;

            try
            {
                System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                gp.AddArc(0, 0, ellipseSize, ellipseSize, 180, 90);
                gp.AddArc(width - ellipseSize - 1, 0, ellipseSize, ellipseSize, 270, 90);
                gp.AddArc(width - ellipseSize - 1, height - ellipseSize - 1, ellipseSize, ellipseSize, 0, 90);
                gp.AddArc(0, height - ellipseSize - 1, ellipseSize, ellipseSize, 90, 90);
                gp.CloseFigure();

                this.Region = new System.Drawing.Region(gp);
            }
            catch { }
            base.OnResize(e);
        }

        /// <summary>
        /// Adds the drop-shadow class style only where DropShadowSupported allows it; the window
        /// class is read when the handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
            get
            {
                CreateParams parameters = base.CreateParams;

                if (DropShadowSupported)
                {
                    parameters.ClassStyle = (parameters.ClassStyle | CS_DROPSHADOW);
                }

                return parameters;
            }
        }

        public static bool DropShadowSupported
        {
            get { return IsWindowsXPOrAbove; }
        }

        /// <summary>
        /// True for NT-family systems at version 5.1 (Windows XP) or later; other platforms always
        /// return false.
        /// </summary>
        public static bool IsWindowsXPOrAbove
        {
            get
            {
                OperatingSystem system = Environment.OSVersion;
                bool runningNT = system.Platform == PlatformID.Win32NT;

                return runningNT && system.Version.CompareTo(new Version(5, 1, 0, 0)) >= 0;
            }
        }

        /// <summary>
        /// rbDay.Checked is set before its CheckedChanged handler is attached, so no redraw runs
        /// during setup; the 30 ms timer1 drives the fade and the 60 s timerStat drives logging.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(statistic));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timerStat = new System.Windows.Forms.Timer(this.components);
            this.rbYear = new System.Windows.Forms.RadioButton();
            this.rbMonth = new System.Windows.Forms.RadioButton();
            this.rbDay = new System.Windows.Forms.RadioButton();
            this.cal = new System.Windows.Forms.MonthCalendar();
            this.cControlHeader1 = new ioUiCore.cControlHeader();
            this.cPageHeaderBot1 = new ioUiCore.cPageHeaderBot();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lTAvg = new System.Windows.Forms.Label();
            this.lUpAvg = new System.Windows.Forms.Label();
            this.lDlAvg = new System.Windows.Forms.Label();
            this.lTSum = new System.Windows.Forms.Label();
            this.lUpSum = new System.Windows.Forms.Label();
            this.lDlSum = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.l25 = new System.Windows.Forms.Label();
            this.l75 = new System.Windows.Forms.Label();
            this.l50 = new System.Windows.Forms.Label();
            this.lMin = new System.Windows.Forms.Label();
            this.lMax = new System.Windows.Forms.Label();
            this.lInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.butDatePick = new System.Windows.Forms.Button();
            this.butRefresh = new System.Windows.Forms.Button();
            this.butClose = new System.Windows.Forms.Button();
            this.but_cancelCal = new System.Windows.Forms.Button();
            this.but_hideCal = new System.Windows.Forms.Button();
            this.pbStat = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStat)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 30;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timerStat
            // 
            this.timerStat.Enabled = true;
            this.timerStat.Interval = 60000;
            this.timerStat.Tick += new System.EventHandler(this.timerStat_Tick);
            // 
            // rbYear
            // 
            this.rbYear.Location = new System.Drawing.Point(8, 76);
            this.rbYear.Name = "rbYear";
            this.rbYear.Size = new System.Drawing.Size(169, 15);
            this.rbYear.TabIndex = 12;
            this.rbYear.Text = "Year of";
            this.rbYear.UseVisualStyleBackColor = false;
            this.rbYear.CheckedChanged += new System.EventHandler(this.rbYear_CheckedChanged);
            // 
            // rbMonth
            // 
            this.rbMonth.Location = new System.Drawing.Point(8, 101);
            this.rbMonth.Name = "rbMonth";
            this.rbMonth.Size = new System.Drawing.Size(169, 18);
            this.rbMonth.TabIndex = 13;
            this.rbMonth.Text = "Month of";
            this.rbMonth.UseVisualStyleBackColor = false;
            this.rbMonth.CheckedChanged += new System.EventHandler(this.rbMonth_CheckedChanged);
            // 
            // rbDay
            // 
            this.rbDay.Checked = true;
            this.rbDay.Location = new System.Drawing.Point(8, 125);
            this.rbDay.Name = "rbDay";
            this.rbDay.Size = new System.Drawing.Size(169, 25);
            this.rbDay.TabIndex = 14;
            this.rbDay.TabStop = true;
            this.rbDay.Text = "Day of";
            this.rbDay.UseVisualStyleBackColor = false;
            this.rbDay.CheckedChanged += new System.EventHandler(this.rbDay_CheckedChanged);
            // 
            // cal
            // 
            this.cal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.cal.Font = new System.Drawing.Font("Verdana", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cal.Location = new System.Drawing.Point(93, 74);
            this.cal.Name = "cal";
            this.cal.TabIndex = 19;
            this.cal.TitleBackColor = System.Drawing.Color.SteelBlue;
            this.cal.TitleForeColor = System.Drawing.Color.White;
            this.cal.TrailingForeColor = System.Drawing.Color.Silver;
            this.cal.Visible = false;
            // 
            // cControlHeader1
            // 
            this.cControlHeader1.Dock = System.Windows.Forms.DockStyle.Top;
            this.cControlHeader1.Location = new System.Drawing.Point(0, 0);
            this.cControlHeader1.Name = "cControlHeader1";
            this.cControlHeader1.Size = new System.Drawing.Size(501, 45);
            this.cControlHeader1.TabIndex = 24;
            this.cControlHeader1.Tag = "Statistic";
            this.cControlHeader1.ioChangeOpacity += new ioUiCore.cControlHeader.ioChEventHandler(this.cControlHeader1_ioChangeOpacity);
            // 
            // cPageHeaderBot1
            // 
            this.cPageHeaderBot1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cPageHeaderBot1.Location = new System.Drawing.Point(0, 437);
            this.cPageHeaderBot1.Name = "cPageHeaderBot1";
            this.cPageHeaderBot1.Size = new System.Drawing.Size(501, 20);
            this.cPageHeaderBot1.TabIndex = 25;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(268, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 31;
            this.label1.Text = "Total Released:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(268, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 32;
            this.label2.Text = "Total Written:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(268, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 13);
            this.label3.TabIndex = 33;
            this.label3.Text = "Total Committed:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(268, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(97, 13);
            this.label4.TabIndex = 34;
            this.label4.Text = "Average Releases:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(268, 120);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 13);
            this.label5.TabIndex = 35;
            this.label5.Text = "Average Writes:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(268, 137);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(105, 13);
            this.label6.TabIndex = 36;
            this.label6.Text = "Average Committed :";
            // 
            // lTAvg
            // 
            this.lTAvg.Location = new System.Drawing.Point(373, 137);
            this.lTAvg.Name = "lTAvg";
            this.lTAvg.Size = new System.Drawing.Size(113, 13);
            this.lTAvg.TabIndex = 42;
            this.lTAvg.Text = "Average Traffic:";
            this.lTAvg.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lUpAvg
            // 
            this.lUpAvg.Location = new System.Drawing.Point(373, 120);
            this.lUpAvg.Name = "lUpAvg";
            this.lUpAvg.Size = new System.Drawing.Size(113, 13);
            this.lUpAvg.TabIndex = 41;
            this.lUpAvg.Text = "Average Uploads:";
            this.lUpAvg.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lDlAvg
            // 
            this.lDlAvg.Location = new System.Drawing.Point(373, 101);
            this.lDlAvg.Name = "lDlAvg";
            this.lDlAvg.Size = new System.Drawing.Size(113, 13);
            this.lDlAvg.TabIndex = 40;
            this.lDlAvg.Text = "Average Downloads:";
            this.lDlAvg.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lTSum
            // 
            this.lTSum.Location = new System.Drawing.Point(373, 83);
            this.lTSum.Name = "lTSum";
            this.lTSum.Size = new System.Drawing.Size(113, 13);
            this.lTSum.TabIndex = 39;
            this.lTSum.Text = "Total Traffic:";
            this.lTSum.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lUpSum
            // 
            this.lUpSum.Location = new System.Drawing.Point(373, 64);
            this.lUpSum.Name = "lUpSum";
            this.lUpSum.Size = new System.Drawing.Size(113, 13);
            this.lUpSum.TabIndex = 38;
            this.lUpSum.Text = "Total Uploads:";
            this.lUpSum.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lDlSum
            // 
            this.lDlSum.Location = new System.Drawing.Point(373, 47);
            this.lDlSum.Name = "lDlSum";
            this.lDlSum.Size = new System.Drawing.Size(113, 13);
            this.lDlSum.TabIndex = 37;
            this.lDlSum.Text = "Total Downloads:";
            this.lDlSum.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add(this.l25);
            this.panel1.Controls.Add(this.l75);
            this.panel1.Controls.Add(this.l50);
            this.panel1.Controls.Add(this.lMin);
            this.panel1.Controls.Add(this.lMax);
            this.panel1.ForeColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(6, 156);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(57, 275);
            this.panel1.TabIndex = 43;
            // 
            // l25
            // 
            this.l25.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l25.Location = new System.Drawing.Point(0, 179);
            this.l25.Name = "l25";
            this.l25.Size = new System.Drawing.Size(57, 16);
            this.l25.TabIndex = 4;
            this.l25.Text = "250 MB";
            this.l25.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // l75
            // 
            this.l75.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l75.Location = new System.Drawing.Point(0, 59);
            this.l75.Name = "l75";
            this.l75.Size = new System.Drawing.Size(57, 16);
            this.l75.TabIndex = 3;
            this.l75.Text = "750 MB";
            this.l75.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // l50
            // 
            this.l50.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l50.Location = new System.Drawing.Point(0, 119);
            this.l50.Name = "l50";
            this.l50.Size = new System.Drawing.Size(57, 16);
            this.l50.TabIndex = 2;
            this.l50.Text = "500 MB";
            this.l50.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lMin
            // 
            this.lMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lMin.Location = new System.Drawing.Point(0, 236);
            this.lMin.Name = "lMin";
            this.lMin.Size = new System.Drawing.Size(57, 16);
            this.lMin.TabIndex = 1;
            this.lMin.Text = "0 MB";
            this.lMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lMax
            // 
            this.lMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lMax.Location = new System.Drawing.Point(0, 1);
            this.lMax.Name = "lMax";
            this.lMax.Size = new System.Drawing.Size(57, 16);
            this.lMax.TabIndex = 0;
            this.lMax.Text = "999 MB";
            this.lMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lInfo
            // 
            this.lInfo.ForeColor = System.Drawing.Color.Green;
            this.lInfo.Location = new System.Drawing.Point(142, 76);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new System.Drawing.Size(110, 87);
            this.lInfo.TabIndex = 44;
            this.lInfo.Text = "14 day trail expired.\r\n\r\nYou have to buy this product to enable year and month sta" +
                "tistics.";
            this.lInfo.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::or.Properties.Resources.stat_legend;
            this.pictureBox1.Location = new System.Drawing.Point(250, 47);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(11, 103);
            this.pictureBox1.TabIndex = 30;
            this.pictureBox1.TabStop = false;
            // 
            // butDatePick
            // 
            this.butDatePick.Image = global::or.Properties.Resources.calendar;
            this.butDatePick.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butDatePick.Location = new System.Drawing.Point(93, 47);
            this.butDatePick.Name = "butDatePick";
            this.butDatePick.Size = new System.Drawing.Size(93, 26);
            this.butDatePick.TabIndex = 28;
            this.butDatePick.Text = "Select Date";
            this.butDatePick.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butDatePick.UseVisualStyleBackColor = true;
            this.butDatePick.Click += new System.EventHandler(this.butDatePick_Click);
            // 
            // butRefresh
            // 
            this.butRefresh.Image = global::or.Properties.Resources.refresh;
            this.butRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butRefresh.Location = new System.Drawing.Point(7, 47);
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.Size = new System.Drawing.Size(78, 26);
            this.butRefresh.TabIndex = 27;
            this.butRefresh.Text = "Refresh";
            this.butRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butRefresh.UseVisualStyleBackColor = true;
            this.butRefresh.Click += new System.EventHandler(this.but_refresh_Click);
            // 
            // butClose
            // 
            this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butClose.FlatAppearance.BorderSize = 0;
            this.butClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butClose.ForeColor = System.Drawing.Color.SteelBlue;
            this.butClose.Image = global::or.Properties.Resources.delete2;
            this.butClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butClose.Location = new System.Drawing.Point(417, 431);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(69, 26);
            this.butClose.TabIndex = 26;
            this.butClose.Text = "Close";
            this.butClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butClose.UseVisualStyleBackColor = true;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // but_cancelCal
            // 
            this.but_cancelCal.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.but_cancelCal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_cancelCal.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.but_cancelCal.Image = global::or.Properties.Resources.delete2;
            this.but_cancelCal.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_cancelCal.Location = new System.Drawing.Point(93, 217);
            this.but_cancelCal.Name = "but_cancelCal";
            this.but_cancelCal.Size = new System.Drawing.Size(84, 26);
            this.but_cancelCal.TabIndex = 22;
            this.but_cancelCal.Text = "Cancel";
            this.but_cancelCal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.but_cancelCal.UseVisualStyleBackColor = true;
            this.but_cancelCal.Visible = false;
            this.but_cancelCal.Click += new System.EventHandler(this.but_cancelCal_Click);
            // 
            // but_hideCal
            // 
            this.but_hideCal.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.but_hideCal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_hideCal.ForeColor = System.Drawing.Color.Green;
            this.but_hideCal.Image = global::or.Properties.Resources.check2;
            this.but_hideCal.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_hideCal.Location = new System.Drawing.Point(183, 217);
            this.but_hideCal.Name = "but_hideCal";
            this.but_hideCal.Size = new System.Drawing.Size(88, 26);
            this.but_hideCal.TabIndex = 21;
            this.but_hideCal.Text = "Select";
            this.but_hideCal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.but_hideCal.UseVisualStyleBackColor = true;
            this.but_hideCal.Visible = false;
            this.but_hideCal.Click += new System.EventHandler(this.but_hideCal_Click);
            // 
            // pbStat
            // 
            this.pbStat.BackColor = System.Drawing.Color.White;
            this.pbStat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbStat.Location = new System.Drawing.Point(63, 156);
            this.pbStat.Name = "pbStat";
            this.pbStat.Size = new System.Drawing.Size(422, 275);
            this.pbStat.TabIndex = 29;
            this.pbStat.TabStop = false;
            this.pbStat.Paint += new System.Windows.Forms.PaintEventHandler(this.pbStat_Paint);
            // 
            // statistic
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(501, 457);
            this.ControlBox = false;
            this.Controls.Add(this.cal);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lTAvg);
            this.Controls.Add(this.lUpAvg);
            this.Controls.Add(this.lDlAvg);
            this.Controls.Add(this.lTSum);
            this.Controls.Add(this.lUpSum);
            this.Controls.Add(this.lDlSum);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.butDatePick);
            this.Controls.Add(this.butRefresh);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.cPageHeaderBot1);
            this.Controls.Add(this.cControlHeader1);
            this.Controls.Add(this.but_cancelCal);
            this.Controls.Add(this.but_hideCal);
            this.Controls.Add(this.pbStat);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.rbYear);
            this.Controls.Add(this.rbMonth);
            this.Controls.Add(this.rbDay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "statistic";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "statistic";
            this.Deactivate += new System.EventHandler(this.statistic_Deactivate);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.statistic_Paint);
            this.Enter += new System.EventHandler(this.statistic_Activated);
            this.Activated += new System.EventHandler(this.statistic_Activated);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.statistic_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.statistic_MouseMove);
            this.Leave += new System.EventHandler(this.statistic_Deactivate);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.statistic_MouseDown);
            this.Load += new System.EventHandler(this.statistic_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStat)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Runs only when the logs folder has fewer than two files; if that folder does not exist,
        /// GetFiles throws and nothing here catches it.
        /// </summary>
        private void updateDataFromOld() //oldNOT updates statisctis  from previous version of orangeRamtrace
        {
            string[] files;
            files = System.IO.Directory.GetFiles(Application.StartupPath + "\\logs\\");

            if (files.Length < 2)
            {
                System.Console.WriteLine("check for old data");
                string lunch = "";

                try
                {
                    // Reads lunch_path from HKCU\Software\io\on05; any missing key or value throws
                    // and leaves lunch empty, which skips the import.
                    RegistryKey software = Registry.CurrentUser.OpenSubKey("Software");
                    RegistryKey pluginsoft = software.OpenSubKey("io").OpenSubKey("on05", true);
                    lunch = pluginsoft.GetValue("lunch_path").ToString();
                }
                catch
                {
                    System.Console.WriteLine("no old version aviable");
                }

                if (lunch != "")
                {
                    try
                    {
                        string[] filesOld;
                        //falls keine eigene.. ,,hole alter,,
                        filesOld = System.IO.Directory.GetFiles(lunch + "\\logs\\");

                        for (int i = 0; i < filesOld.Length; i++)
                        {

                            // Every file except seperator.txt is copied without overwrite, so the
                            // first name that already exists throws, stops the loop, skips the
                            // success message and prints "dataimport failed".
                            if (System.IO.Path.GetFileName(filesOld[i]) != "seperator.txt")
                                System.IO.File.Copy(filesOld[i], Application.StartupPath + "\\logs\\" + System.IO.Path.GetFileName(filesOld[i]));
                        }

                        MessageBox.Show("Statistic-Data from old orangeRamtrace 2005 was successfully imported to new version.", "Data Imported");
                    }
                    catch { System.Console.WriteLine("dataimport failed"); }
                }
            }
        }

        /// <summary>
        /// Does nothing while the adapter name is unchanged; on a change it calls
        /// FormMain.resetAll, zeros the counters and switches file to "&lt;adapter name&gt;.nmLog"
        /// before loading it.
        /// </summary>
        public static void openAdapter()
        {
            if (FormMain.adapter.name != adapterOld)
            {

                FormMain.resetAll();
                adapterOld = FormMain.adapter.name;
                curDlOld = 0;
                curDl = 0;
                curUpOld = 0;
                curUp = 0;
                dl = 0;
                up = 0;
                file = Application.StartupPath + "\\logs\\" + FormMain.adapter.name + ".nmLog";
                // loadStat opens the file with File.OpenText, so a missing file throws here back
                // to the caller.
                loadStat(file);
            }
        }

        /// <summary>
        /// Writes the ticks immediately followed by the message, e.g. ticks then "d800u120", and
        /// flushes so the line reaches the file before the writer closes.
        /// </summary>
        public static void Log(string logMessage, long ts, TextWriter w)
        {
            w.WriteLine("{0}{1}", ts, logMessage);
            w.Flush();
        }

        /// <summary>
        /// Prints every line of the reader to the console and closes the reader.
        /// </summary>
        public static void DumpLog(StreamReader r)
        {
            string line;
            while ((line = r.ReadLine()) != null)
            {
                System.Console.WriteLine(line);
            }
            r.Close();
        }

        /// <summary>
        /// Replaces the in-memory samples with the file's contents; the lists are cleared first, so
        /// an unreadable file leaves them empty.
        /// </summary>
        public static void loadStat(string f)
        {
            dlData.Clear();
            upData.Clear();
            tsData.Clear();

            string line;

            StreamReader r = System.IO.File.OpenText(f);
            while ((line = r.ReadLine()) != null)
            {
                try
                {
                    // A line "<ticks>d800u120" splits on 'd' into "<ticks>" and "800u120", then on
                    // 'u' into "800" and "120"; any line that fails to parse is skipped whole.
                    string[] hArr = line.Split('d');
                    string[] uArr = hArr[1].Split('u');

                    long vhTs = Convert.ToInt64(hArr[0]);
                    int vhDl = Convert.ToInt32(uArr[0]);
                    // Negative counts are stored as 0. The three Adds come after all parsing
                    // succeeds, so the lists stay the same length.
                    if (vhDl < 0) vhDl = 0;
                    int vhUp = Convert.ToInt32(uArr[1]);
                    if (vhUp < 0) vhUp = 0;
                    tsData.Add(vhTs);
                    dlData.Add(vhDl);
                    upData.Add(vhUp);
                }
                catch { }
            }
            r.Close();
            System.Console.WriteLine("TS_COUNT: " + tsData.Count);
        }
        /// <summary>
        /// Logs one sample: the growth of FormMain's download and upload totals since the previous
        /// call, stamped with the current ticks.
        /// </summary>
        public void update()
        {

            // Example: previous download total 4200, now 5000 gives curDl 800 and curDlOld 5000;
            // if the total falls, say to 100, the delta is negative and is stored as 0.
            curDl = Convert.ToInt32(FormMain.valDnSum) - curDlOld;
            curDlOld = Convert.ToInt32(FormMain.valDnSum);

            curUp = Convert.ToInt32(FormMain.valUpSum) - curUpOld;
            curUpOld = Convert.ToInt32(FormMain.valUpSum);

            if (curDl < 0) curDl = 0;
            if (curUp < 0) curUp = 0;

            if (curDlOld < 0) curDlOld = 0;
            if (curUpOld < 0) curUpOld = 0;


            TextWriter w;
            // When the log file cannot be opened (for instance file still empty), error.nmLog is
            // used from then on; if that also fails, the exception leaves update.
            try
            {
                w = System.IO.File.AppendText(file);
            }
            catch
            {
                file = Application.StartupPath + "\\logs\\" + "error" + ".nmLog";
                w = System.IO.File.AppendText(file);
            }

            DateTime tsdt = DateTime.Now;
            ts = tsdt.Ticks;
            Log("d" + curDl + "u" + curUp, ts, w);


            // The new sample is added to memory in step with the file, so charts include it
            // without reloading.
            dlData.Add(curDl);
            upData.Add(curUp);
            tsData.Add(ts);
            w.Close();

            if (this.Visible)
                drawStat();
        }

		/// <summary>
		/// Rebuckets the samples, then Refresh repaints pbStat at once through pbStat_Paint.
		/// </summary>
		private void drawStat()
		{

            getStatData();
            pbStat.Refresh();


		}
        public void getStatData()
        {
            // Each mode splits the selected date cd into buckets and sums every sample whose ticks
            // lie from a bucket's start up to the next one's. The cost is buckets × samples.
            if (sID == csDAY)
            {


                statDlData.Clear();
                statUpData.Clear();
                statTsData.Clear();

                // The day view always gets 24 buckets, each covering h:00 inclusive up to the next
                // hour exclusive, so a sample at exactly 14:00 counts in the 14 bucket.
                xWidth = 16;
                pWidth = 15.0f;

                DateTime tt = DateTime.Now;

                for (int h = 0; h < 24; h++)
                {
                    DateTime h1 = new DateTime(cd.Year, cd.Month, cd.Day, h, 0, 0);
                    DateTime h2 = h1.AddHours(1);
                    int curSumDl = 0;
                    int curSumUp = 0;
                    for (int c = 0; c < tsData.Count; c++)
                    {
                        try
                        {
                            DateTime cur = new DateTime(Convert.ToInt64(tsData[c]));
                            if (cur.Ticks >= h1.Ticks && cur.Ticks < h2.Ticks)
                            {
                                curSumDl = curSumDl + (int)dlData[c];
                                curSumUp = curSumUp + (int)upData[c];
                            }
                        }
                        catch (Exception e) { Console.WriteLine("Exception GET STAT DATA: {0}", e); }
                    }
                    statDlData.Add(curSumDl);
                    statUpData.Add(curSumUp);
                    // The label comes from legTime, so buckets 0 and 12 both read "12", and
                    // pbStat_Paint adds AM or PM to the one-digit ones.
                    statTsData.Add(legTime[h]);
                }

                DateTime tt2 = DateTime.Now;
                System.Console.WriteLine("time needed: " + (tt - tt2));

            }

            if (sID == csMONTH)
            {
                statDlData.Clear();
                statUpData.Clear();
                statTsData.Clear();

                xWidth = 12;
                pWidth = 11.0f;

                // One bucket per calendar day of cd's month, so February of a leap year gives 29
                // bars, labelled with day numbers.
                for (int d = 1; d <= DateTime.DaysInMonth(cd.Year, cd.Month); d++)
                {
                    DateTime h1 = new DateTime(cd.Year, cd.Month, d);
                    DateTime h2 = h1.AddDays(1);
                    int curSumDl = 0;
                    int curSumUp = 0;
                    for (int c = 0; c < tsData.Count; c++)
                    {
                        try
                        {
                            DateTime cur = new DateTime(Convert.ToInt64(tsData[c]));
                            if (cur.Ticks >= h1.Ticks && cur.Ticks < h2.Ticks)
                            {
                                curSumDl = curSumDl + (int)dlData[c];
                                curSumUp = curSumUp + (int)upData[c];
                            }
                        }
                        catch (Exception e) { Console.WriteLine("Exception GET STAT DATA: {0}", e); }
                    }
                    statDlData.Add(curSumDl);
                    statUpData.Add(curSumUp);
                    statTsData.Add(d);
                }
            }

            if (sID == csYEAR)
            {
                statDlData.Clear();
                statUpData.Clear();
                statTsData.Clear();

                xWidth = 34;
                pWidth = 30.0f;

                // Twelve month buckets from the first of each month to the first of the next,
                // labelled with full month names.
                for (int d = 0; d < 12; d++)
                {
                    Console.WriteLine(d);
                    DateTime h1 = new DateTime(cd.Year, d + 1, 1);
                    DateTime h2 = h1.AddMonths(1);
                    int curSumDl = 0;
                    int curSumUp = 0;
                    for (int c = 0; c < tsData.Count; c++)
                    {
                        try
                        {
                            DateTime cur = new DateTime(Convert.ToInt64(tsData[c]));
                            if (cur.Ticks >= h1.Ticks && cur.Ticks < h2.Ticks)
                            {
                                curSumDl = curSumDl + (int)dlData[c];
                                curSumUp = curSumUp + (int)upData[c];
                            }
                        }
                        catch (Exception e) { Console.WriteLine("Exception GET STAT DATA: {0}", e); }
                    }
                    statDlData.Add(curSumDl);
                    statUpData.Add(curSumUp);
                    Console.WriteLine(d);
                    statTsData.Add(sMonthsFull[d]);
                }
            }
        }

        private void statistic_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        /// <summary>
        /// Draws the chart from the stat lists alone: a gradient background, paired bars per
        /// bucket, average lines, quarter grid lines, and refreshed axis and summary labels.
        /// </summary>
        private void pbStat_Paint(object sender, PaintEventArgs e)
        {

            g = e.Graphics;

            g.CompositingMode = CompositingMode.SourceOver;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            Brush lgb = new LinearGradientBrush(new Point(0, 0), new Point(0, pbStat.Height), Color.SteelBlue,Color.Black);
            g.FillRectangle(lgb, pbStat.ClientRectangle);

            lgb.Dispose();

            // Starts at 1, so an empty period still gives a finite scale instead of dividing by
            // zero.
            int maxNum = 1;
            for (int i = 0; i < statTsData.Count; i++)
            {
                if ((int)statDlData[i] > maxNum) maxNum = (int)statDlData[i];
                if ((int)statUpData[i] > maxNum) maxNum = (int)statUpData[i];
            }

            // Pixels per unit so the tallest bucket is 240 px high: maxNum 4800 gives 0.05, and a
            // 1200 bucket becomes a 60 px bar.
            float ylimit = 240.0f / maxNum;

            if (statTsData.Count > 0)
            {
                
                int sumDl = 0;
                int sumUp = 0;
                // Flips from 8 to 0 on the first bucket and then alternates 9, 0, so odd buckets'
                // labels sit 9 px lower and neighbours do not overlap.
                int mod = 8;

                for (int j = 0; j < statTsData.Count; j++)
                {
                    sumDl = sumDl + (int)statDlData[j];
                    sumUp = sumUp + (int)statUpData[j];

                    Pen p = new Pen(brushADnCap, 0.1f);
                    // The orange upload bar is drawn first, 4 px right of the slot; the green
                    // download bar is then drawn over it at the slot start, so both stay partly
                    // visible.
                    g.DrawRectangle(p, xOff + j * xWidth - xWidth / 2 + 4, yOff - (int)statUpData[j] * ylimit, xWidth - 4, (int)statUpData[j] * ylimit);
                    g.FillRectangle(brushADn, xOff + j * xWidth - xWidth / 2 + 4, yOff - (int)statUpData[j] * ylimit, xWidth - 4, (int)statUpData[j] * ylimit);

                    p.Dispose();
                    p = new Pen(brushAUpCap, 0.1f);
                    g.DrawRectangle(p, xOff + j * xWidth - xWidth / 2, yOff - (int)statDlData[j] * ylimit, xWidth - 4, (int)statDlData[j] * ylimit);
                    g.FillRectangle(brushAUp, xOff + j * xWidth - xWidth / 2, yOff - (int)statDlData[j] * ylimit, xWidth - 4, (int)statDlData[j] * ylimit);

                    p.Dispose();

                    // Toggles before the label is drawn, giving 0 for bucket 0, 9 for bucket 1,
                    // and so on.
                    if (mod > 0) { mod = 0; } else { mod = 9; }

                    drawTextOut(g, statTsData[j].ToString(), fontLegend, brushWh, new Point(xOff + j * xWidth - xWidth / 2, yOff + 2 + mod));

                    if (sID == csDAY)
                    {
                        string ampm = "AM";

                        if (j > 11)
                            ampm = "PM";

                        // Only the one-character labels 1 to 9 get the small AM/PM mark; the two
                        // "12" labels and 10 and 11 get none. Buckets from index 12 on are PM.
                        if (statTsData[j].ToString().Length < 2)
                        {
                            drawTextOut(g, ampm, fontAmPm, brushWh, new Point(xOff + j * xWidth - 1, yOff + 3 + mod));
                        }
                    }
                }

                // Integer averages over every bucket, empty ones included: a day with 2400
                // downloaded in a single hour averages 100.
                int avgDl = sumDl / statTsData.Count;
                int avgUp = sumUp / statTsData.Count;
                int avg = (sumDl + sumUp) / statTsData.Count;


                g.DrawLine(penDlLine, 0, yOff - avgDl * ylimit, pbStat.Width, yOff - avgDl * ylimit);
                g.DrawLine(penUpLine, 0, yOff - avgUp * ylimit, pbStat.Width, yOff - avgUp * ylimit);

                g.DrawLine(penWhLine, 0, yOff - avg * ylimit, pbStat.Width, yOff - avg * ylimit);
                
                // Grid lines at 100, 0, 75, 50 and 25 percent of maxNum, matching the five axis
                // labels.
                g.DrawLine(penWhGrid, 0, yOff - ylimit * maxNum, pbStat.Width, yOff - ylimit * maxNum);
                g.DrawLine(penWhGrid, 0, yOff, pbStat.Width, yOff);
                g.DrawLine(penWhGrid, 0, yOff - ylimit * 0.75f * maxNum, pbStat.Width, yOff - ylimit * 0.75f * maxNum);
                g.DrawLine(penWhGrid, 0, yOff - ylimit * 0.5f * maxNum, pbStat.Width, yOff - ylimit * 0.5f * maxNum);
                g.DrawLine(penWhGrid, 0, yOff - ylimit * 0.25f * maxNum, pbStat.Width, yOff - ylimit * 0.25f * maxNum);

                int sum = sumDl + sumUp;

                // Axis labels show maxNum divided by 1000, rounded with ties going to the even
                // number: maxNum 2500 shows "2 MB", and 4800 gives 5, 4, 2 and 1 for the top and
                // quarter marks.
                lMax.Text = String.Format("{0:0} MB", Math.Round(maxNum / 1000.0f, 0));
                lMin.Text = String.Format("{0:0} MB", 0);
                l75.Text = String.Format("{0:0} MB", Math.Round((maxNum / 1000.0f) * 0.75f, 0));
                l50.Text = String.Format("{0:0} MB", Math.Round((maxNum / 1000.0f) * 0.5f, 0));
                l25.Text = String.Format("{0:0} MB", Math.Round((maxNum / 1000.0f) * 0.25f, 0));

                lDlSum.Text = String.Format("{0:n} MB", sumDl / 1000.0f);
                lUpSum.Text = String.Format("{0:n} MB", sumUp / 1000.0f);
                lTSum.Text = String.Format("{0:n} MB", sum / 1000.0f);

                lDlAvg.Text = String.Format("{0:n} MB", avgDl / 1000.0f);
                lUpAvg.Text = String.Format("{0:n} MB", avgUp / 1000.0f);
                lTAvg.Text = String.Format("{0:n} MB", avg / 1000.0f);

                rbYear.Text = "Year Statistic of: " + cd.Year;
                rbMonth.Text = "Month Statistic of: " + sMonths[cd.Month - 1] + ".";
                // sDays starts with Sunday, matching DayOfWeek's numbering from Sunday as 0.
                rbDay.Text = "Day Statistic of: " + sDays[Convert.ToInt32(cd.DayOfWeek)] + ". " + cd.Day;
            }
        }


        /// <summary>
        /// Draws the text four times in black at the diagonal one-pixel offsets and then once in
        /// the given brush, giving an outline that stays readable on the gradient.
        /// </summary>
        private void drawTextOut(Graphics e, string val, Font font, Brush brush, Point point)
        {

            e.DrawString(val, font, brushB, new Point(point.X - 1, point.Y - 1));
            e.DrawString(val, font, brushB, new Point(point.X + 1, point.Y + 1));
            e.DrawString(val, font, brushB, new Point(point.X - 1, point.Y + 1));
            e.DrawString(val, font, brushB, new Point(point.X + 1, point.Y - 1));
            e.DrawString(val, font, brush, point);
           

        }
        private void drawTextOut1(Graphics e, string val, Font font, Brush brush, Point point)
        {
            e.DrawString(val, font, brush, point);
        }

		private void statistic_Load(object sender, System.EventArgs e)
		{

		}


		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
             this.Hide();
		}

		private void but_ok_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		#region mouse_control

		/// <summary>
		/// Stores the negated grab point so MouseMove can keep the same spot of the window under
		/// the cursor; for a child control its location is also subtracted to express the point in
		/// form coordinates.
		/// </summary>
		private void statistic_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Control c = (Control)sender;
			if (c.Name != this.Name)
				mouse_offset = new System.Drawing.Point(-e.X - c.Location.X, -e.Y - c.Location.Y);
			else
				mouse_offset = new Point(-e.X, -e.Y);
		}

		private void statistic_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// While the left button is held, the window is placed at the screen cursor plus the stored
		/// offset.
		/// </summary>
		private void statistic_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point mousePos = System.Windows.Forms.Control.MousePosition;
				mousePos.Offset(mouse_offset.X, mouse_offset.Y);
				Location = mousePos;
			}
		}
		#endregion


		/// <summary>
		/// Each activation or focus entry logs a fresh sample, so the chart is current whenever the
		/// window is brought forward.
		/// </summary>
		private void statistic_Activated(object sender, System.EventArgs e)
		{
			update();
			o = 1.0f;
		}

		private void statistic_Deactivate(object sender, System.EventArgs e)
		{
			o = 0.6f;

		}


		private void timerStat_Tick(object sender, System.EventArgs e)
		{
			update();
		}


		/// <summary>
		/// Both the button losing the check and the one gaining it raise CheckedChanged, so
		/// switching modes runs two handlers and rebuckets twice.
		/// </summary>
		private void rbYear_CheckedChanged(object sender, EventArgs e)
		{
			sID = csYEAR;
            drawStat();
		}

		private void rbMonth_CheckedChanged(object sender, EventArgs e)
		{
			sID = csMONTH;
            drawStat();
		}

		private void rbDay_CheckedChanged(object sender, EventArgs e)
		{
			sID = csDAY;
            drawStat();
		}

		private void butDatePick_Click(object sender, EventArgs e)
		{
			cal.Visible = true;
			but_hideCal.Visible = true;
			but_cancelCal.Visible = true;
		}

		/// <summary>
		/// Takes the first selected day as the new cd and redraws in the current mode; Cancel only
		/// hides the calendar and keeps cd.
		/// </summary>
		private void but_hideCal_Click(object sender, EventArgs e)
		{
			cal.Visible = false;
			but_hideCal.Visible = false;
			but_cancelCal.Visible = false;

            cd = cal.SelectionStart;
			Console.WriteLine(cal.SelectionStart.Month);

			drawStat();
		}

		private void but_cancelCal_Click(object sender, EventArgs e)
		{
			cal.Visible = false;
			but_hideCal.Visible = false;
			but_cancelCal.Visible = false;
		}

		private void but_refresh_Click(object sender, EventArgs e)
		{
			update();
		}

		/// <summary>
		/// Same snapshot and fCloseAni handoff as OnClosed, but the window is only hidden, so the
		/// instance and its static data stay in use.
		/// </summary>
		private void butClose_Click(object sender, EventArgs e)
		{


            if (FormMain.formAniOn)
            {
                Bitmap bmpScreen = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
                this.DrawToBitmap(bmpScreen, new System.Drawing.Rectangle(0, 0, this.Width, this.Height));

                new fCloseAni(bmpScreen, this.Location);

                bmpScreen.Dispose();
            }

            this.Hide();
        }
    }
}
