using System;
using System.Windows.Forms;
using Microsoft.Win32;
using or;
using Xunit;

public class StartTests : IDisposable
{
	public void Dispose()
	{
		App.stop();
	}

	[Fact]
	public void startShowsTheMainWindowRunsItsTimersAndStampsTheTrial()
	{
		RegistryKey rg = App.freshRegistry();
		DateTime before = DateTime.Now;

		FormMain f = App.start();

		Assert.True(f.Visible);
		Assert.True(((Timer)App.get(f,"TimerCounter")).Enabled);
		Assert.True(((Timer)App.get(f,"timer2")).Enabled);
		Assert.True(((Timer)App.get(f,"timerPrc")).Enabled);
		// A frame reached the window.
		Assert.True(App.pumpUntil(() => f.BackgroundImage != null,2000));
		Assert.Equal(FormMain.imgFormBkgSmall.Width,f.Width);

		string stamp = rg.GetValue("on_ts_fs").ToString();
		Assert.StartsWith(FormMain.build + ":",stamp);
		Assert.InRange(Convert.ToInt64(stamp.Substring(5)),before.Ticks,DateTime.Now.Ticks);
		Assert.False(FormMain.expired);
	}
}
