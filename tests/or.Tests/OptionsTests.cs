/*
 * Checks that settings written to a fresh registry key before App.start show up on FormMain's
 * static fields, and that edits in an fOptions dialog update both those fields and
 * FormMain.rgTsfs. Each test starts the app itself, and Dispose stops it, so no test relies on
 * state left by another.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using or;
using Xunit;

public class OptionsTests : IDisposable
{
	public void Dispose()
	{
		App.stop();
	}

	[Fact]
	public void savedSettingsAreAppliedAtStart()
	{
		RegistryKey rg = App.freshRegistry();
		// Any adapter not named lo is picked, so the saved choice differs from lo. If lo is the
		// only adapter, Array.Find returns null and the next line throws.
		NetworkAdapter other = Array.Find(new NetworkMonitor().Adapters,a => a.name != "lo");
		rg.SetValue("adapter",other.name);
		rg.SetValue("autoSpeed",false);
		rg.SetValue("lineSpeed",100.0);
		rg.SetValue("upSpeed",50.0);
		rg.SetValue("refreshSpeed",0);
		rg.SetValue("color",Color.FromArgb(200,30,40).ToArgb());

		FormMain f = App.start();

		Assert.Equal(other.name,FormMain.adapter.name);
		Assert.False(FormMain.bAutoSpeed);
		Assert.Equal(100.0,FormMain.lineSpeed);
		Assert.Equal(50.0,FormMain.upSpeed);
		Assert.Equal(0,FormMain.refreshSpeed);
		// The main window's frame shows the colour beside the graph.
		Assert.True(App.pumpUntil(() => f.BackgroundImage != null,2000));
		// Pixel (5,12) lies in the frame beside the graph. Comparing ToArgb values avoids Color
		// equality, which also compares names.
		Assert.Equal(Color.FromArgb(200,30,40).ToArgb(),((Bitmap)f.BackgroundImage).GetPixel(5,12).ToArgb());
	}

	[Fact]
	public void choosingAConnectionSwitchesTheStatisticLog()
	{
		App.freshRegistry();
		FormMain f = App.start();
		fOptions options = new fOptions();
		ComboBox cbAdapter = (ComboBox)App.get(options,"cbAdapter");
		// This takes the first adapter whose name differs from the current one, so setting
		// SelectedIndex below is a real change.
		int index = Array.FindIndex(FormMain.adapters,a => a.name != FormMain.adapter.name);
		string name = FormMain.adapters[index].name;
		// One sample line holds the ticks, then d with the download amount, then u with the upload
		// amount; 4000 shows below as 4 MB.
		File.WriteAllText(App.logPath(name),new DateTime(2025,5,1,9,30,0).Ticks + "d4000u2000\n");

		cbAdapter.SelectedIndex = index;

		Assert.Same(FormMain.adapters[index],FormMain.adapter);
		Assert.EndsWith(name + ".nmLog",statistic.file);
		Assert.Equal(name,FormMain.rgTsfs.GetValue("adapter"));
		// Its own history is loaded: the day of that sample shows it.
		f.showStatistic();
		statistic.cd = new DateTime(2025,5,1);
		App.call(f.stat,"drawStat");
		Assert.Equal(String.Format("{0:n} MB",4.0f),App.find<Label>(f.stat,"lDlSum").Text);
	}

	[Fact]
	public void aSpeedThatIsNotANumberIsRefused()
	{
		App.freshRegistry();
		App.start();
		fOptions options = new fOptions();
		TextBox tbLineSpeed = (TextBox)App.get(options,"tbLineSpeed");
		double old = FormMain.lineSpeed;

		tbLineSpeed.Text = "fast";
		App.call(options,"tbSpeed_Leave",tbLineSpeed,EventArgs.Empty);

		Assert.Equal(old,FormMain.lineSpeed);
		Assert.Equal(old.ToString(),tbLineSpeed.Text);

		tbLineSpeed.Text = "250";
		App.call(options,"tbSpeed_Leave",tbLineSpeed,EventArgs.Empty);

		Assert.Equal(250.0,FormMain.lineSpeed);
		Assert.Equal("250",FormMain.rgTsfs.GetValue("lineSpeed"));
	}
}
