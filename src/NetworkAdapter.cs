using System;
using System.Net.NetworkInformation;

namespace or
{
	/// <summary>
	/// One network interface. Its rates are the bytes received and sent between the last two
	/// measurements, in kilobytes per second; NetworkMonitor measures it.
	/// </summary>
	public class NetworkAdapter
	{
		public string name;

		private NetworkInterface networkInterface;
		private long bytesReceivedOld = 0;
		private long bytesSentOld = 0;
		private DateTime measuredOld;
		private double downloadSpeed = 0;
		private double uploadSpeed = 0;

		public NetworkAdapter(NetworkInterface _networkInterface)
		{
			networkInterface = _networkInterface;
			name = networkInterface.Name;
			measure();
		}

		public double DownloadSpeedKbps
		{
			get
			{
				return downloadSpeed;
			}
		}

		public double UploadSpeedKbps
		{
			get
			{
				return uploadSpeed;
			}
		}

		public void measure()
		{
			// An interface without IPv4 statistics keeps its rates at 0.
			try
			{
				IPv4InterfaceStatistics stats = networkInterface.GetIPv4Statistics();
				DateTime now = DateTime.Now;

				if(measuredOld.Ticks != 0)
				{
					double seconds = (now - measuredOld).TotalSeconds;
					downloadSpeed = (stats.BytesReceived - bytesReceivedOld) / 1024.0 / seconds;
					uploadSpeed = (stats.BytesSent - bytesSentOld) / 1024.0 / seconds;
				}

				bytesReceivedOld = stats.BytesReceived;
				bytesSentOld = stats.BytesSent;
				measuredOld = now;
			}
			catch
			{
			}
		}
	}
}
