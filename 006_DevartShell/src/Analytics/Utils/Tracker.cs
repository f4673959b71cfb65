using System;
using System.Diagnostics;

namespace Devart.Shell.Analytics.Utils
{
	/// <summary>
	/// Adds up the time between each Start and Stop, and counts the starts.
	/// </summary>
	public sealed class Tracker
	{
		private readonly Stopwatch stopwatch = new Stopwatch();

		public int StartedTimes { get; private set; }

		/// <summary>
		/// Starts a new interval; a running one goes on.
		/// </summary>
		public void Start ()
		{
			if (stopwatch.IsRunning)
				return;
			StartedTimes++;
			stopwatch.Start();
		}

		/// <summary>
		/// Ends the running interval; returns the time of all intervals so far.
		/// </summary>
		public TimeSpan Stop ()
		{
			stopwatch.Stop();
			return stopwatch.Elapsed;
		}
	}
}
