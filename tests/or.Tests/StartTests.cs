/*
 * Covers what App.start leaves behind: a visible main window with its three timers running, a
 * drawn frame, a trial stamp in the registry, and logs brought over from the older install named
 * under Software\io\on05.
 */
using System;
using System.IO;
using System.Linq;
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
		// Substring(5) skips the prefix only when build plus the colon is five characters long, so
		// build is taken to be four characters.
		Assert.InRange(Convert.ToInt64(stamp.Substring(5)),before.Ticks,DateTime.Now.Ticks);
		Assert.False(FormMain.expired);
	}

	[Fact]
	public void startImportsTheOldVersionsLogsAndTheMessageWaitsForOk()
	{
		App.freshRegistry();
		string old = Path.Combine(Path.GetTempPath(),"or-tests-on05");
		Directory.CreateDirectory(Path.Combine(old,"logs"));
		File.WriteAllText(Path.Combine(old,"logs","eth9.nmLog"),"");
		Registry.CurrentUser.CreateSubKey(@"Software\io\on05").SetValue("lunch_path",old);
		// Existing logs are removed, except seperator.txt, so eth9's log can only exist afterwards
		// if the import created it.
		foreach(string file in Directory.GetFiles(Path.GetDirectoryName(App.logPath("eth9"))))
			if(Path.GetFileName(file) != "seperator.txt")
				File.Delete(file);
		// Presses OK once the message is up.
		bool pressed = false;
		// The timer is started before App.start because the import message holds start until OK is
		// pressed. The timer's ticks run while that message is up, and the single click is guarded
		// by pressed.
		Timer ok = new Timer();
		ok.Interval = 200;
		ok.Tick += delegate
		{
			Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(b => b.Text == "Data Imported");
			if(box != null && !pressed)
			{
				pressed = true;
				box.Controls.OfType<Button>().First().PerformClick();
			}
		};
		// Console output is captured so that a printed import failure can be detected.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		ok.Start();

		FormMain f = App.start();
		ok.Dispose();
		Console.SetOut(console);

		Assert.True(pressed);
		Assert.DoesNotContain("dataimport failed",output.ToString());
		Assert.True(File.Exists(App.logPath("eth9")));
		Assert.DoesNotContain(Application.OpenForms.Cast<Form>(),b => b.Text == "Data Imported");
		Assert.NotNull(f.stat);
	}
}
