/*
 * Drives FormMain through App: each test starts from an empty registry key, starts the window, and
 * calls its private mouse, timer and double-click handlers directly instead of waiting for events.
 * Where a handler works from the cursor, the screen cursor is moved to the matching place first.
 * Dispose runs after every test and disposes every open form; ioMenuItems is tested without a
 * window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using or;
using Xunit;

public class MainWindowTests : IDisposable
{
	public void Dispose()
	{
		App.stop();
	}

	static void mouse(FormMain f,string handler,int x,int y)
	{
		App.call(f,handler,f,new MouseEventArgs(MouseButtons.Left,1,x,y,0));
	}

	/// <summary>One frame, from whichever timer draws now.</summary>
	static void frame(FormMain f)
	{
		App.raise(f,"TimerCounter_Tick");
		App.raise(f,"timerAni_Tick");
	}

	static void clickPanel(FormMain f,string button)
	{
		Rectangle r = (Rectangle)App.get(f,button);
		// The centre of the hit rectangle, e.g. 18,24 for a 16x8 rectangle at 10,20; the cursor is
		// placed on the same point on screen.
		Point p = new Point(r.X + r.Width / 2,r.Y + r.Height / 2);
		Cursor.Position = new Point(f.Left + p.X,f.Top + p.Y);
		mouse(f,"FormMain_MouseDown",p.X,p.Y);
		mouse(f,"FormMain_MouseUp",p.X,p.Y);
	}

	[Fact]
	public void thePanelFoldsOutAndItsTotalsAndAveragesReset()
	{
		App.freshRegistry();
		FormMain f = App.start();

		App.raise(f,"FormMain_DoubleClick");
		// Folding out takes time, so the height is awaited; the check accepts 1 px less than the
		// two backgrounds' heights together.
		Assert.True(App.pumpUntil(() => f.Height >= FormMain.imgFormBkgSmall.Height + FormMain.imgPanelBkg.Height - 1,3000));

		FormMain.valDnSum += 40000;
		App.raise(f,"timer2_Tick");
		// 40000 added to the total shows in the resettable total after one tick, and the average
		// is expected to be at least a quarter of it.
		Assert.True((double)App.get(f,"valDnSumResetable") >= 40000);
		Assert.True((double)App.get(f,"valDnAvg") >= 10000);

		clickPanel(f,"rResetButSum");
		App.raise(f,"timer2_Tick");
		// After the reset only the traffic of one tick can count, hence a small range instead of
		// exactly 0.
		Assert.InRange((double)App.get(f,"valDnSumResetable"),0,100);

		clickPanel(f,"rResetButAvg");
		App.raise(f,"timer2_Tick");
		Assert.Equal((long)((Timer)App.get(f,"timer2")).Interval,(long)App.get(f,"avrMesureTime"));
		Assert.InRange((double)App.get(f,"valDnAvg"),0,1000);
	}

	[Fact]
	public void theTimeScaleIsClampedAndSnapsTo100()
	{
		App.freshRegistry();
		FormMain f = App.start();
		Cursor.Position = new Point(f.Left + 19 + 50,f.Top + 5);
		frame(f);
		mouse(f,"FormMain_MouseDown",69,5);

		// Pairs of cursor offset from x 19 and expected timeScale: 50 stays 50, -10 is raised to
		// 2, 97 and 104 snap to 100, 105 does not, and 300 is held at 135.
		int[,] cases = { {50,50}, {-10,2}, {97,100}, {104,100}, {105,105}, {300,135} };
		for(int i=0;i<cases.GetLength(0);i++)
		{
			Cursor.Position = new Point(f.Left + 19 + cases[i,0],f.Top + 5);
			frame(f);
			Assert.Equal(cases[i,1],(int)App.get(f,"timeScale"));
		}

		mouse(f,"FormMain_MouseUp",0,0);
	}

	[Fact]
	public void draggingSnapsToTheEdgesAndThePlaceIsKept()
	{
		RegistryKey rg = App.freshRegistry();
		FormMain f = App.start();
		Cursor.Position = new Point(f.Left + 100,f.Top + 15);
		frame(f);
		mouse(f,"FormMain_MouseDown",100,15);

		Cursor.Position = new Point(105,300);
		mouse(f,"FormMain_MouseMove",100,15);
		// The grab point 100,15 stays under the cursor, so 105,300 puts the window at 5,285, and
		// those 5 px to the left edge snap to 0; at 300,20 below, y snaps from 5 to 0 likewise.
		Assert.Equal(new Point(0,285),f.Location);

		Cursor.Position = new Point(300,20);
		mouse(f,"FormMain_MouseMove",100,15);
		Assert.Equal(new Point(200,0),f.Location);
		mouse(f,"FormMain_MouseUp",100,15);
		Assert.Equal(200,rg.GetValue("locX"));
		Assert.Equal(0,rg.GetValue("locY"));

		App.stop();
		// A new start reads locX and locY back from the same key.
		Assert.Equal(new Point(200,0),App.start().Location);
	}

	[Fact]
	public void minimizeHidesTheWindowAndMaximizeBringsItBack()
	{
		App.freshRegistry();
		FormMain f = App.start();
		MenuItem miChangeWindowState = (MenuItem)App.get(f,"miChangeWindowState");

		miChangeWindowState.PerformClick();
		Assert.True(App.pumpUntil(() => !f.Visible,5000));
		Assert.Equal("Maximize",miChangeWindowState.Text);

		miChangeWindowState.PerformClick();
		Assert.True(App.pumpUntil(() => !(bool)App.get(f,"bMinAni"),5000));
		Assert.True(f.Visible);
		Assert.Equal("Minimize",miChangeWindowState.Text);
	}

	[Fact]
	public void menuRowsHaveTheirHeights()
	{
		MenuItem hidden = new MenuItem("Hidden");
		hidden.Visible = false;
		MenuItem disabled = new MenuItem("Disabled");
		disabled.Enabled = false;
		MenuItem spacer = new MenuItem(" ");
		spacer.Enabled = false;
		ContextMenu menu = new ContextMenu(new MenuItem[] {new MenuItem("-"),new MenuItem("x"),new MenuItem("<Head"),hidden,disabled,spacer,new MenuItem("Normal")});
		ioMenuItems items = new ioMenuItems(menu,new Image[0]);
		Graphics g = Graphics.FromImage(new Bitmap(1,1));

		int[] heights = new int[menu.MenuItems.Count];
		for(int i=0;i<heights.Length;i++)
		{
			MeasureItemEventArgs e = new MeasureItemEventArgs(g,i);
			items.OnMeasureItem(menu.MenuItems[i],e);
			heights[i] = e.ItemHeight;
		}

		// Separator 1, "x" 15, a "<" head 10, hidden and disabled 0, yet a disabled single-space
		// spacer 10, and a normal row 21.
		Assert.Equal(new int[] {1,15,10,0,0,10,21},heights);
	}

	static Bitmap drawRow(string text)
	{
		Bitmap icon = new Bitmap(14,14);
		Graphics.FromImage(icon).Clear(Color.Blue);
		MenuItem item = new MenuItem(text);
		new ContextMenu(new MenuItem[] {item});
		// Icon index 2 is the blue square, which the "$02" prefix selects.
		ioMenuItems items = new ioMenuItems(item.Parent as ContextMenu,new Image[] {null,null,icon});

		Bitmap row = new Bitmap(200,21);
		Graphics g = Graphics.FromImage(row);
		items.OnDrawItem(item,new DrawItemEventArgs(g,SystemInformation.MenuFont,new Rectangle(0,0,200,21),0,DrawItemState.None));
		g.Dispose();
		return row;
	}

	static bool hasRed(Bitmap row,int fromX)
	{
		for(int x=fromX;x<row.Width;x++)
			for(int y=0;y<row.Height;y++)
			{
				Color c = row.GetPixel(x,y);
				if(c.R > 150 && c.G < 100 && c.B < 100)
					return true;
			}
		return false;
	}

	[Fact]
	public void menuRowsDrawTheirIconAndShortcut()
	{
		Bitmap row = drawRow("$02Save (Ctrl+S)");
		Assert.Equal(Color.Blue.ToArgb(),row.GetPixel(10,8).ToArgb());
		// The shortcut in parentheses is drawn in red, right of x 85; a plain row has neither icon
		// nor red anywhere.
		Assert.True(hasRed(row,85));

		row = drawRow("Save");
		Assert.NotEqual(Color.Blue.ToArgb(),row.GetPixel(10,8).ToArgb());
		Assert.False(hasRed(row,0));
	}

	[Fact]
	public void closeFromTheMenuEndsTheForm()
	{
		App.freshRegistry();
		FormMain f = App.start();

		((MenuItem)App.get(f,"miClose")).PerformClick();
		App.pump(100);

		Assert.True(f.IsDisposed);
	}
}
