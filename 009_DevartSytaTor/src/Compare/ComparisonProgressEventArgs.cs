using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The step of a comparison or synchronization that runs (TaskIndex, zero-based; -1 while the connections open) and
	/// what it works on.
	/// </summary>
	public class ComparisonProgressEventArgs : EventArgs
	{
		public ComparisonProgressEventArgs(int taskIndex)
		{
			TaskIndex = taskIndex;
		}

		public int TaskIndex { get; }

		public string ProcessingObject { get; set; }

		public string ObjectStatus { get; set; }

		public long ObjectsCount { get; set; }

		public long ObjectsProcessed { get; set; }

		public DescribeProgressEventArgs SourceDescribeInfo { get; set; }

		public DescribeProgressEventArgs TargetDescribeInfo { get; set; }
	}
}
