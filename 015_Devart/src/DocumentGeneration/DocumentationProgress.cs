/*
 * Tracks one documentation run as a fixed list of task rows: one row per document, then five fixed
 * build steps, advanced by an index. The public calls (StartProgress, both SetMessage overloads,
 * FinishProgress and the CurrentValue setter) pass their arguments through
 * ServiceManager.SyncInvoke to private handlers, and this class changes row objects only inside
 * those handlers. Each FinishProgress closes the current row and moves to the next one, stopping
 * at the last. A single cancellation source per instance backs CancellationToken, CancelProgress
 * and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Devart.SytaTor.UI.ProgressControl;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Presenter;
using Devart.SytaTor.Repository;
using Devart.SytaTor.UI;
using Devart.Shell;

namespace DocumentGeneration
{
	internal class DocumentationProgress : IProgress, IDisposable
	{
		/// <summary>
		/// Index of the row every handler updates; only OnFinishProgress moves it, and it never
		/// goes past the last row.
		/// </summary>
		private int currentTaskIndex;

		/// <summary>
		/// Built once in the constructor; GetTasks returns this same array, so the presenter binds
		/// the very objects the handlers change.
		/// </summary>
		private TaskViewModel[] tasks;

		private int currentValue;

		private Action<string> progressAction;

		private MethodInvoker finishAction;

		private Action<string> setMessageAction;

		private Action<Exception> errorAction;

		private Action<ProgressValue> currentValueAction;

		private Image readyProgressImage;

		private Image errorProgressImage;

		private Image generateImage;

		private int maxValue;

		private CancellationTokenSource cancelSource;

		private CancellationToken cancellationToken;

		private int resetValue;

		public TaskViewModel[] GetTasks()
		{
			return this.tasks;
		}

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
				// Only a changed value is sent to the row, so setting the same position twice
				// sends nothing. Max and Min are read at this moment, so MaxValue and StartValue
				// must be set before CurrentValue for the row to see them.
				if (this.currentValue != value)
				{
					this.currentValue = value;
					ProgressValue progressValue = default(ProgressValue);
					progressValue.Max = this.MaxValue;
					progressValue.Min = StartValue;
					progressValue.Position = this.currentValue;
					ProgressValue progressValue2 = progressValue;
					ServiceManager.SyncInvoke.Invoke(this.currentValueAction, new object[]
					{
						progressValue2
					});
				}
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
				return this.resetValue;
			}
			set
			{
				this.resetValue = value;
			}
		}

		public DocumentationProgress(IEnumerable<IDocModel> docs)
		{
			// Images for finished, failed and running rows, shared by every row.
			this.readyProgressImage = ServiceManager.Images.GetImage(70);
			this.errorProgressImage = ServiceManager.Images.GetImage(20);
			this.generateImage = UiUtils.LoadingCircle;
			this.tasks = CreateSequentialTasks(docs);
			this.progressAction = new Action<string>(OnProgress);
			this.finishAction = new MethodInvoker(OnFinishProgress);
			this.setMessageAction = new Action<string>(OnSetSkippedMessage);
			this.errorAction = new Action<Exception>(OnSetErrorMessage);
			this.currentValueAction = new Action<ProgressValue>(OnSetCurrentValue);
			this.cancelSource = new CancellationTokenSource();
			// The setter can replace this token, and after that CancelProgress no longer reaches
			// the token callers read.
			this.CancellationToken = this.cancelSource.Token;
		}

		public void CancelProgress()
		{
			this.cancelSource.Cancel();
		}

		public void Dispose()
		{
			// The null check makes a second Dispose do nothing.
			if (this.cancelSource != null)
			{
				this.CancelProgress();
				this.cancelSource.Dispose();
				this.cancelSource = null;
			}
		}

		public void FinishProgress()
		{
			// Calls are expected in row order: StartProgress, optional messages, then
			// FinishProgress for each row.
			ServiceManager.SyncInvoke.Invoke(this.finishAction, null);
		}

		public void SetMessage(string message)
		{
			ServiceManager.SyncInvoke.Invoke(this.setMessageAction, new object[]
			{
				message
			});
		}

		public void SetMessage(Exception exception)
		{
			ServiceManager.SyncInvoke.Invoke(this.errorAction, new object[]
			{
				exception
			});
		}

		public void StartProgress(string taskName)
		{
			ServiceManager.SyncInvoke.Invoke(this.progressAction, new object[]
			{
				taskName
			});
		}

		private TaskViewModel[] CreateSequentialTasks(IEnumerable<IDocModel> docs)
		{
			// Example: with two documents the array holds seven rows, the two document names, then
			// build, dependencies, settings, generation and Completed; 5 is only the starting
			// capacity.
			var tasks = new List<TaskViewModel>(5);
			foreach (var doc in docs)
			{
				tasks.Add(new TaskViewModel() { Description = doc.Name });
			}
			tasks.Add(new TaskViewModel() { Description = DocumenterSR.BuildDocument });
			tasks.Add(new TaskViewModel() { Description = DocumenterSR.BuildDocumentDependencies });
			tasks.Add(new TaskViewModel() { Description = DocumenterSR.ApplyDocumentSettings });
			tasks.Add(new TaskViewModel() { Description = DocumenterSR.GenerateDocumetation });
			tasks.Add(new TaskViewModel() { Description = DocumenterSR.Completed });
			return tasks.ToArray();
		}

		private void OnProgress(string taskName)
		{
			this.tasks[this.currentTaskIndex].Status = TaskState.Processing;
			this.tasks[this.currentTaskIndex].Image = this.generateImage;
			this.tasks[this.currentTaskIndex].ProgressDescription = taskName;
		}

		private void OnFinishProgress()
		{
			var vm = this.tasks[this.currentTaskIndex];
			// A row already marked Error keeps its exception message and error image; any other
			// row loses its progress text and gets the result of IsReady.
			if (vm.Status != TaskState.Error)
			{
				vm.ProgressDescription = string.Empty;
				vm.Status = IsReady();
				vm.Image = vm.Status == TaskState.Ready ? this.readyProgressImage : this.errorProgressImage;
			}
			// Because the index stops at the last row, extra FinishProgress calls finish the
			// Completed row again.
			if (this.currentTaskIndex < this.tasks.Length - 1)
			{
				this.currentTaskIndex++;
			}
		}

		private void OnSetSkippedMessage(string message)
		{
			// Only the text changes; status and image stay as they were.
			this.tasks[this.currentTaskIndex].ProgressDescription = message;
		}

		private void OnSetErrorMessage(Exception exception)
		{
			var model = this.tasks[this.currentTaskIndex];
			model.ProgressDescription = exception.Message;
			model.Status = TaskState.Error;
			model.Image = this.errorProgressImage;
		}

		private void OnSetCurrentValue(ProgressValue value)
		{
			var model = this.tasks[this.currentTaskIndex];
			model.Maximum = value.Max;
			model.Minimum = value.Min;
			model.Position = value.Position;
		}

		private TaskState IsReady()
		{
			// Example: on the Completed row, if any earlier row is Error, the result is Error and
			// that row gets the error image; on every other row the result is always Ready.
			if (this.currentTaskIndex == this.tasks.Length - 1)
			{
				foreach (var task in tasks)
				{
					if (task.Status == TaskState.Error)
						return TaskState.Error;
				}
			}
			return TaskState.Ready;
		}
	}
}
