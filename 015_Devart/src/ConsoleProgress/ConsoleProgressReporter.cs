/*
 * Prints the progress of a long operation through an IOutput sink, tagging every progress line
 * with the reporter's name. StartProgress writes the name as a heading on its first call, and then
 * SetMessage stores and prints the current message. Each assignment to CurrentValue calls
 * ReportProgress, which prints the last stored message followed by a percentage of MaxValue.
 * Passing an exception to SetMessage marks the reporter as failed, and then FinishProgress skips
 * its completion message and its final 100% line.
 */
using System;
using System.Threading;
using Devart;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Repository;

namespace ConsoleProgress
{
	internal class ConsoleProgressReporter : IProgress
	{
		private int currentValue;

		private bool started;

		private string message;

		private string name;

		private bool failed;

		private IOutput output;

		private CancellationTokenSource cancellationTokenSource;

		private CancellationToken cancellationToken;

		private int maxValue;

		private int startValue;

		public CancellationToken CancellationToken
		{
			get
			{
				return this.cancellationToken;
			}
			set
			{
				this.cancellationToken = value;
			}
		}

		public int CurrentValue
		{
			get
			{
				return this.currentValue;
			}
			set
			{
				this.currentValue = value;
				this.ReportProgress();
			}
		}

		public int MaxValue
		{
			get
			{
				return this.maxValue;
			}
			set
			{
				this.maxValue = value;
			}
		}

		public int StartValue
		{
			get
			{
				return this.startValue;
			}
			set
			{
				this.startValue = value;
			}
		}

		public ConsoleProgressReporter(string name, IOutput output)
		{
			Guard.ArgumentNotNullOrEmpty(name, "name");
			Guard.ArgumentNotNull(output, "output");
			this.name = name;
			this.output = output;
			// Every reporter gets its own source, and the exposed token is that source's token
			// until a caller replaces it through the setter.
			this.cancellationTokenSource = new CancellationTokenSource();
			this.CancellationToken = this.cancellationTokenSource.Token;
		}

		public void FinishProgress()
		{
			if (!this.failed)
			{
				this.SetMessage(DocumenterSR.CommandLineProgressCompleted);
				// Setting CurrentValue to MaxValue goes through ReportProgress, which prints
				// exactly 100.00% for this case.
				this.CurrentValue = this.MaxValue;
			}
		}

		public void SetMessage(Exception exception)
		{
			// The flag stays set until the first StartProgress call, so FinishProgress reports
			// nothing after a failure.
			this.failed = true;
			this.output.WriteError(exception.Message);
		}

		public void SetMessage(string message)
		{
			this.message = message;
			this.output.WriteProgress(message, this.name);
		}

		public void StartProgress(string message)
		{
			// The heading is written only once, and failed is cleared only here, so a failure that
			// comes after the first start persists through later StartProgress calls.
			if (!this.started)
			{
				this.failed = false;
				this.started = true;
				this.output.WriteMessage(this.name);
			}
			this.SetMessage(message);
		}

		private void ReportProgress()
		{
			// A MaxValue of zero prints 100 so nothing is divided by zero, and StartValue plays no
			// part in the result. For example, message "Loading" with current 25 and max 200
			// prints "Loading 12.50%".
			this.output.WriteProgress(string.Format("{0} {1:F2}%", this.message, (this.MaxValue == 0 || this.currentValue == this.MaxValue) ? 100.0 : (100.0 * (double)this.currentValue / (double)this.MaxValue)), this.name);
		}
	}
}
