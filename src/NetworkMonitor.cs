using System;
using System.Net.NetworkInformation;
using System.Threading;

namespace or
{
	/// <summary>
	/// Holds one NetworkAdapter per network interface of the machine and measures all of them
	/// once a second on a timer of its own, so their rates stay current without further calls.
	/// </summary>
	public class NetworkMonitor
	{
		private NetworkAdapter[] adapters;
		private Timer timer;

		public NetworkMonitor()
		{
			NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
			adapters = new NetworkAdapter[interfaces.Length];

			for(int i=0;i<interfaces.Length;i++)
			{
				adapters[i] = new NetworkAdapter(interfaces[i]);
			}

			timer = new Timer(new TimerCallback(measure),null,1000,1000);
		}

		public NetworkAdapter[] Adapters
		{
			get
			{
				return adapters;
			}
		}

		private void measure(object state)
		{
			for(int i=0;i<adapters.Length;i++)
			{
				adapters[i].measure();
			}
		}
	}
}
