using System;
using System.Diagnostics;

namespace io_systemCore
{
	/// <summary>
	/// Reads the processor load on a scale of 0 to 500, 500 being a fully busy processor. Each
	/// reading covers the time since the previous one; a call sooner than the interval given to
	/// the constructor returns the previous reading.
	/// </summary>
	public class ioCoreLink
	{
		private PerformanceCounter counter = new PerformanceCounter("Processor","% Processor Time","_Total");
		private int interval;
		private DateTime measuredOld = DateTime.Now;
		private double load = 0;

		public ioCoreLink(int _interval)
		{
			interval = _interval;
			counter.NextValue();
		}

		public double getCpuLoad()
		{
			if((DateTime.Now - measuredOld).TotalMilliseconds >= interval)
			{
				load = counter.NextValue() * 5;
				measuredOld = DateTime.Now;
			}

			return load;
		}
	}
}
