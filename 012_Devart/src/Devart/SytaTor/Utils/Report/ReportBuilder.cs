using System;

namespace Devart.SytaTor.Utils.Report
{
	/// <summary>
	/// The report of one comparison run: started with the run, finished when the run is over; a report can be written
	/// from a finished build only.
	/// </summary>
	public class ReportBuilder : IDisposable
	{
		public bool IsFinished { get; private set; }

		public DateTime Started { get; } = DateTime.Now;

		public void FinishBuild()
		{
			IsFinished = true;
		}

		public void Dispose()
		{
		}
	}
}
