namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The reading of a comparison's sides as its last run does it (the engine reads both sides at the start of each
	/// run): whether that run has ended and whether it was cancelled.
	/// </summary>
	public class ComparisonDescriber
	{
		private readonly ComparisonOperation operation;

		public ComparisonDescriber(ComparisonOperation operation)
		{
			this.operation = operation;
		}

		public bool IsDone
		{
			get { return operation.IsDone; }
		}

		public bool Canceled
		{
			get { return operation.CancelRequested; }
		}

		/// <summary>
		/// The sides were not read to the end by the last run.
		/// </summary>
		public bool IsOutdated
		{
			get { return !IsDone || Canceled; }
		}
	}
}
