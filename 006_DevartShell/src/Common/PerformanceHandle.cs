using System;
using System.Diagnostics;

namespace Devart.Shell.Common
{
	/// <summary>
	/// Times the work done while it is held: disposing it hands the elapsed milliseconds to the callback given, once.
	/// </summary>
	public sealed class PerformanceHandle : IDisposable
	{
		private readonly Stopwatch stopwatch = Stopwatch.StartNew();
		private Action<int> report;

		public PerformanceHandle(Action<int> report)
		{
			this.report = report;
		}

		public void Dispose()
		{
			Action<int> pending = report;
			report = null;
			stopwatch.Stop();
			pending?.Invoke((int)stopwatch.ElapsedMilliseconds);
		}
	}
}
