/*
 * Drives the registration dialog FormMain.seri, opened through miAuth_Click, and the trial check
 * made at start. Text is typed into the dialog's boxes and OK is pressed. The tests then check the
 * label text, the values in FormMain.rgTsfs and the activation flags.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using or;
using Xunit;

public class SerialTests : IDisposable
{
	public void Dispose()
	{
		App.stop();
	}

	[Fact]
	public void anEmptyFieldIsNamedAndTheDialogStays()
	{
		App.freshRegistry();
		FormMain f = App.start();
		App.call(f,"miAuth_Click",f,EventArgs.Empty);
		App.find<TextBox>(FormMain.seri,"tbSerial").Text = "1234";

		((Button)App.get(FormMain.seri,"butOk")).PerformClick();

		Assert.Contains("e-mail",App.find<Label>(FormMain.seri,"lInfo").Text);
		Assert.True(FormMain.seri.Visible);
		// Nothing is written while a field is empty, so sn still holds the value it started with.
		Assert.Equal("0",FormMain.rgTsfs.GetValue("sn"));
	}

	[Fact]
	public void aSerialIsRefusedAndTheDialogOpensAgain()
	{
		App.freshRegistry();
		FormMain f = App.start();
		App.call(f,"miAuth_Click",f,EventArgs.Empty);
		App.find<TextBox>(FormMain.seri,"tbEmail").Text = "user@example.org";
		App.find<TextBox>(FormMain.seri,"tbSerial").Text = "1234-5678";

		((Button)App.get(FormMain.seri,"butOk")).PerformClick();

		Assert.Contains("not valid",App.find<Label>(FormMain.seri,"lInfo").Text);
		Assert.Equal("1234-5678",FormMain.rgTsfs.GetValue("sn"));
		Assert.Equal("user@example.org",FormMain.rgTsfs.GetValue("email"));
		Assert.False(FormMain.activated);
		// miAuth stays attached to its menu because the serial was not accepted.
		Assert.NotNull(((MenuItem)App.get(f,"miAuth")).Parent);

		FormMain.seri.Close();
		Assert.False(FormMain.seri.Visible);
		App.call(f,"miAuth_Click",f,EventArgs.Empty);
		Assert.True(FormMain.seri.Visible);
	}

	[Fact]
	public void anExpiredTrialLocksMonthAndYear()
	{
		RegistryKey rg = App.freshRegistry();
		// The stamp uses the same form that start writes (build, a colon, then ticks), dated eight
		// days back so the trial counts as over.
		rg.SetValue("on_ts_fs",FormMain.build + ":" + DateTime.Now.AddDays(-8).Ticks);

		FormMain f = App.start();

		Assert.True(FormMain.expired);
		Assert.Single(Application.OpenForms.OfType<fRegInfo>());
		Assert.False(App.find<RadioButton>(f.stat,"rbYear").Enabled);
		Assert.False(App.find<RadioButton>(f.stat,"rbMonth").Enabled);
		f.showStatistic();
		Assert.True(((Label)App.get(f.stat,"lInfo")).Visible);
	}
}
