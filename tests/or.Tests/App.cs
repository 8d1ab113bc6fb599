using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using or;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program in this process as Main does, after the start command's part (the key
/// HKCU\Software\io\or06, here made fresh for every test), and calls its private handlers as
/// their events would.
/// </summary>
static class App
{
	const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static RegistryKey freshRegistry()
	{
		RegistryKey software = Registry.CurrentUser.CreateSubKey("Software");
		software.DeleteSubKeyTree("io",false);
		return software.CreateSubKey("io").CreateSubKey("or06");
	}

	public static FormMain start()
	{
		// What a new process starts with.
		FormMain.expired = false;
		typeof(statistic).GetField("adapterOld",all).SetValue(null,"");

		FormMain f = new FormMain();
		f.Show();
		pump(300);
		return f;
	}

	public static void stop()
	{
		for(int i=Application.OpenForms.Count-1;i>=0;i--)
			Application.OpenForms[i].Dispose();
		pump(50);
	}

	public static void pump(int ms)
	{
		pumpUntil(() => false,ms);
	}

	public static bool pumpUntil(Func<bool> done,int ms)
	{
		DateTime end = DateTime.Now.AddMilliseconds(ms);
		while(DateTime.Now < end)
		{
			Application.DoEvents();
			if(done())
				return true;
			Thread.Sleep(10);
		}
		return done();
	}

	public static object call(object o,string method,params object[] args)
	{
		return o.GetType().GetMethod(method,all).Invoke(o,args);
	}

	/// <summary>Raises a handler that takes (sender, EventArgs) with the form as sender.</summary>
	public static void raise(object o,string handler)
	{
		call(o,handler,o,EventArgs.Empty);
	}

	public static object get(object o,string field)
	{
		return o.GetType().GetField(field,all).GetValue(o);
	}

	public static void set(object o,string field,object value)
	{
		o.GetType().GetField(field,all).SetValue(o,value);
	}

	public static T find<T>(Control parent,string name) where T : Control
	{
		return (T)parent.Controls.Find(name,true)[0];
	}

	public static string logPath(string adapter)
	{
		return Path.Combine(Application.StartupPath,"logs",adapter + ".nmLog");
	}
}
