/*
 * Feeds hand-written .nmLog lines into the statistic window and checks the totals its labels show
 * for a day, a month and a year. It also checks how new samples are written, how the window closes
 * and how it fades. Each line is ticks, then d and the download, then u and the upload; mb turns a
 * kilobyte count into the label text.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using or;
using Xunit;

public class StatisticTests : IDisposable
{
	public void Dispose()
	{
		App.stop();
	}

	static string mb(int kb)
	{
		// Kilobytes are divided by 1000 as a float and formatted the way the labels are, so 4000
		// becomes 4 MB.
		return String.Format("{0:n} MB",kb / 1000.0f);
	}

	[Fact]
	public void dayMonthAndYearSumTheirBuckets()
	{
		App.freshRegistry();
		File.WriteAllLines(App.logPath("lo"),new string[] {
			new DateTime(2025,3,10,10,59,30).Ticks + "d1000u100",
			new DateTime(2025,3,10,11,5,0).Ticks + "d2000u200",
			"not a sample",
			new DateTime(2025,3,10,12,0,1).Ticks + "dXu5",
			new DateTime(2025,3,20,12,0,0).Ticks + "d4000u400",
			new DateTime(2025,4,2,8,0,0).Ticks + "d8000u800",
			// The last second of an hour, a day and a month, and the first tick of a day.
			new DateTime(2025,3,10,10,59,59,500).Ticks + "d16000u1600",
			new DateTime(2025,3,31,23,59,59,500).Ticks + "d32000u3200",
			new DateTime(2025,3,10,0,0,0).Ticks + "d64000u6400" });
		FormMain f = App.start();
		f.showStatistic();
		statistic stat = f.stat;

		// Select Date, pick the day, Select.
		App.find<Button>(stat,"butDatePick").PerformClick();
		App.find<MonthCalendar>(stat,"cal").SetDate(new DateTime(2025,3,10));
		App.find<Button>(stat,"but_hideCal").PerformClick();

		// For 10 March, 1000 + 2000 + 16000 + 64000 = 83000. The dX line is dropped whole, so its
		// upload of 5 is also missing from 8300. The average is 83000 / 24 = 3458 in integer
		// division.
		Assert.Equal(mb(83000),App.find<Label>(stat,"lDlSum").Text);
		Assert.Equal(mb(8300),App.find<Label>(stat,"lUpSum").Text);
		Assert.Equal(mb(83000 / 24),App.find<Label>(stat,"lDlAvg").Text);

		App.find<RadioButton>(stat,"rbMonth").Checked = true;
		// March adds 20 March's 4000 and the 23:59:59.5 sample's 32000, giving 119000. The total
		// adds the uploads: 119000 + 11900 = 130900.
		Assert.Equal(mb(119000),App.find<Label>(stat,"lDlSum").Text);
		Assert.Equal(mb(130900),App.find<Label>(stat,"lTSum").Text);

		App.find<RadioButton>(stat,"rbYear").Checked = true;
		// The year adds April's 8000 to March's 119000.
		Assert.Equal(mb(127000),App.find<Label>(stat,"lDlSum").Text);
		Assert.Equal("Year Statistic of: 2025",App.find<RadioButton>(stat,"rbYear").Text);

		// Cancel leaves the chart where it is.
		App.find<Button>(stat,"butDatePick").PerformClick();
		App.find<MonthCalendar>(stat,"cal").SetDate(new DateTime(2024,1,1));
		App.find<Button>(stat,"but_cancelCal").PerformClick();
		Assert.Equal(mb(127000),App.find<Label>(stat,"lDlSum").Text);
	}

	[Fact]
	public void refreshAndTheMinuteTimerLogTheChangeSinceThePreviousSample()
	{
		App.freshRegistry();
		File.WriteAllText(App.logPath("lo"),"");
		FormMain f = App.start();
		f.showStatistic();
		Timer timerStat = (Timer)App.get(f.stat,"timerStat");
		Assert.True(timerStat.Enabled);
		Assert.Equal(60000,timerStat.Interval);
		DateTime before = DateTime.Now;

		FormMain.valDnSum += 5000;
		FormMain.valUpSum += 700;
		App.find<Button>(f.stat,"butRefresh").PerformClick();
		FormMain.valDnSum += 300;
		FormMain.valUpSum += 20;
		App.raise(f.stat,"timerStat_Tick");

		string[] last = File.ReadAllLines(App.logPath("lo")).Last().Split('d','u');
		Assert.InRange(Convert.ToInt64(last[0]),before.Ticks,DateTime.Now.Ticks);
		// Only the 300 and 20 added after the refresh appear. So the refresh took its own sample,
		// and the tick logged the difference from it.
		Assert.Equal(new string[] {"300","20"},last.Skip(1));
	}

	[Fact]
	public void closePlaysTheAnimationAndHides()
	{
		App.freshRegistry();
		FormMain f = App.start();
		f.showStatistic();
		App.pump(100);

		App.find<Button>(f.stat,"butClose").PerformClick();

		Assert.False(f.stat.Visible);
		Assert.Single(Application.OpenForms.OfType<fCloseAni>());
		Assert.True(App.pumpUntil(() => !Application.OpenForms.OfType<fCloseAni>().Any(),3000));
		f.showStatistic();
		Assert.True(f.stat.Visible);
	}

	[Fact]
	public void theHeaderFadesTheWindow()
	{
		App.freshRegistry();
		FormMain f = App.start();
		f.showStatistic();

		((TrackBar)f.stat.Controls.Find("cControlHeader1",true)[0].Controls[0]).Value = 40;

		Assert.True(App.pumpUntil(() => Math.Abs(f.stat.Opacity - 0.4) < 0.01,3000));
	}
}
