using System;
using Devart.Shell.Common.AsyncOperation;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One run of a comparison (DatabaseComparison.Start(type, wait)): its kind, and Failed and Done passed on to the
	/// comparison's events with the operation as their sender. Exception holds what made the run fail.
	/// </summary>
	public class ComparisonOperation : AsyncOperation
	{
		public ComparisonOperation(DatabaseComparison comparison, ComparisonOperationType operationType)
		{
			Comparison = comparison;
			OperationType = operationType;
		}

		public DatabaseComparison Comparison { get; }

		public ComparisonOperationType OperationType { get; }

		public Exception Exception { get; private set; }

		protected override void DoWork()
		{
			Comparison.Run(this);
		}

		protected override void DoCancel()
		{
			Comparison.Cancel();
		}

		protected override void OnFailed(AsyncExceptionEventArgs e)
		{
			Exception = e.Exception;
			base.OnFailed(e);
			Comparison.OnFailed(this, e);
		}

		protected override void OnDone(AsyncOperationEventArgs e)
		{
			base.OnDone(e);
			Comparison.OnDone(this, e);
		}
	}
}
