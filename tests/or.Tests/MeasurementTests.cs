/*
 * Checks the two readers on live data: the loopback adapter's rate under about 8 MB a second of
 * local TCP traffic, and the processor load while one thread spins.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using io_systemCore;
using or;
using Xunit;

public class MeasurementTests
{
	[Fact]
	public void loopbackTrafficGivesARate()
	{
		NetworkAdapter lo = Array.Find(new NetworkMonitor().Adapters,a => a.name == "lo");

		TcpListener listener = new TcpListener(IPAddress.Loopback,0);
		listener.Start();
		TcpClient client = new TcpClient();
		client.Connect((IPEndPoint)listener.LocalEndpoint);
		TcpClient server = listener.AcceptTcpClient();
		Thread reader = new Thread(() => { byte[] buf = new byte[65536]; while(server.GetStream().Read(buf,0,buf.Length) > 0) {} });
		reader.Start();

		// About 8 MB a second for 2.5 s: the monitor measures once a second by itself.
		byte[] chunk = new byte[80000];
		DateTime end = DateTime.Now.AddMilliseconds(2500);
		double seen = 0;
		while(DateTime.Now < end)
		{
			client.GetStream().Write(chunk,0,chunk.Length);
			Thread.Sleep(10);
			seen = Math.Max(seen,lo.DownloadSpeedKbps);
		}
		client.Close();
		reader.Join();
		listener.Stop();

		// 2000 to 100000 KB/s is a wide band around the at most 7800 KB/s written, 80000 bytes
		// every 10 ms or more; the monitor's own timer updates the rate.
		Assert.InRange(seen,2000,100000);
	}

	[Fact]
	public void cpuLoadIsOnTheScaleOf500()
	{
		ioCoreLink core = new ioCoreLink(500);
		bool busy = true;
		Thread spin = new Thread(() => { while(busy) {} });
		spin.Start();
		Thread.Sleep(600);
		double load = core.getCpuLoad();
		busy = false;
		spin.Join();

		// 50 is 10% of the 500 scale, what one fully busy thread reaches on up to ten cores.
		Assert.InRange(load,50,500);
	}
}
