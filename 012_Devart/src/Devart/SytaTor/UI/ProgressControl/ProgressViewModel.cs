using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Devart.SytaTor.Progress;

namespace Devart.SytaTor.UI.ProgressControl
{
	/// <summary>
	/// The progress of work in steps, shown by a progress container once Show is called; the first step is current from the
	/// start. Cancel cancels the token; Dispose hides the panel.
	/// </summary>
	public class ProgressViewModel : IProgress, IDisposable
	{
		private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
		private IProgressContainer container;
		private int current;

		public ProgressViewModel(string caption, IEnumerable<TaskViewModel> tasks)
		{
			Caption = caption;
			Tasks = tasks.ToList();
			if (Tasks.Count > 0)
				Tasks[0].IsCurrent = true;
		}

		public string Caption { get; }

		public IList<TaskViewModel> Tasks { get; }

		public CancellationToken CancellationToken
		{
			get { return cancellation.Token; }
		}

		public void MoveToNextTask()
		{
			lock (Tasks)
			{
				if (current >= Tasks.Count)
					return;
				Tasks[current].IsCurrent = false;
				Tasks[current].IsCompleted = true;
				current++;
				if (current < Tasks.Count)
					Tasks[current].IsCurrent = true;
			}
		}

		public void Cancel()
		{
			cancellation.Cancel();
		}

		public void Show(IProgressContainer container)
		{
			this.container = container;
			container.ShowProgress(this);
		}

		public void Dispose()
		{
			container?.HideProgress(this);
			container = null;
			cancellation.Dispose();
		}
	}
}
