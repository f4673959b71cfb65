/*
 * Shows the progress of a schema synchronization or script generation as a single task row,
 * without an overall bar. The constructor chooses the row caption from the synchronize type,
 * OnReady attaches the control, and Hide detaches it and drops the synchronization. Step events
 * start the row and compose its description, while percentage events move the running row's
 * position.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Progress;
using Devart.SytaTor.UI.ProgressControl;
using Devart.Shell;

namespace Devart.SytaTor.Compare.UI
{
	internal class SynchronizationProgressPresenter : IComparisonProgressViewPresenter, IProgressControlPresenter
	{
		private Devart.SytaTor.Controls.ProgressControl progressControl;

		private SchemaSynchronization synchronization;

		private readonly BindingList<TaskViewModel> tasks;

		public string Title => Devart.SytaTor.CompareSR.SchemaSynchronization;

		public IBindingList DataSource => tasks;

		public SynchronizationProgressPresenter(SynchronizeType synchronizeType, SchemaSynchronization schemaSynchronization)
		{

			synchronization = schemaSynchronization;

			// SaveScript and OpenScript share the script-generation row. Any other type throws, so
			// tasks is set whenever construction succeeds.
			switch (synchronizeType)
			{

			case SynchronizeType.Synchronize:
				tasks = new BindingList<TaskViewModel>(new TaskViewModel[1]
				{

					new TaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.Synchronizing
					}

				});

				break;

			case SynchronizeType.SaveScript:
			case SynchronizeType.OpenScript:
				tasks = new BindingList<TaskViewModel>(new TaskViewModel[1]
				{

					new TaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.GeneratingScript
					}

				});

				break;

			default:
				throw new InvalidOperationException($"Unknown the {synchronizeType} synchronization type.");

			}

		}

		private bool IsControlMissing => progressControl == null;

		private bool IsRunning
		{
			get
			{

				if (synchronization != null)
				{

					// Running means the synchronization exists and is not done. After Hide, this
					// reads false.
					return !synchronization.IsDone;

				}

				return false;

			}
		}

		public void Cancel()
		{

			// IsRunning is checked again after the modal question, since the synchronization can
			// finish while the dialog is open.
			if (IsRunning && ServiceManager.Messages.AskQuestion(progressControl.FindForm(), Devart.SytaTor.SR.CancelOperationQuestion))
			{

				if (IsRunning)
				{

					synchronization.Cancel();

				}

				Hide();

			}

		}

		public void Hide()
		{

			if (!IsControlMissing)
			{

				progressControl.Stop();

				progressControl.Presenter = null;

				progressControl.Visible = false;

				progressControl = null;

				synchronization = null;

			}

		}

		public void OnReady(Devart.SytaTor.Controls.ProgressControl control)
		{

			progressControl = control;

			progressControl.ElapsedEnabled = true;

			progressControl.Presenter = this;

			progressControl.ShowOverallProgress = false;

			progressControl.Title = Title;

			progressControl.OnReady();

			progressControl.SetHeight(156);

			progressControl.Visible = true;

		}

		/// <summary>
		/// Sets the position of the last running row. Last throws when no row is running, so a step
		/// event must have started a row before the first percentage arrives.
		/// </summary>
		public void Progress(Devart.SytaTor.ProgressEventArgs e)
		{

			(from t in tasks
				where t.Status == Devart.SytaTor.Controls.TaskState.Run
				select t).Last().Position = (int)e.Progress;

		}

		public void Progress(ComparisonProgressEventArgs e)
		{

			// TaskIndex points directly at the row to start, with no offset. The row gets a 0 to
			// 100 range to match the positions written by the other overload.
			TaskViewModel taskViewModel = tasks[e.TaskIndex];

			taskViewModel.Minimum = 0;

			taskViewModel.Maximum = 100;

			taskViewModel.Status = Devart.SytaTor.Controls.TaskState.Run;

			// Example: 3 of 10 objects processed, object T and status Done give the formatted
			// counter followed by " T Done". Without an object name, the status goes on a new line
			// after the counter, or stands alone. When nothing is available, the previous
			// description is kept.
			StringBuilder stringBuilder = new StringBuilder();

			if (e.ObjectsCount > 0L)
			{

				stringBuilder.Append(string.Format(CompareSR.Progress_ObjectsProcessed, e.ObjectsProcessed, e.ObjectsCount));

			}

			if (!string.IsNullOrEmpty(e.ProcessingObject))
			{

				stringBuilder.Append(' ');

				stringBuilder.Append(e.ProcessingObject);

			}

			if (!string.IsNullOrEmpty(e.ObjectStatus))
			{

				if (string.IsNullOrEmpty(e.ProcessingObject))
				{

					if (stringBuilder.Length > 0)
					{

						stringBuilder.AppendLine();

					}

				}
				else
				{

					stringBuilder.Append(' ');

				}

				stringBuilder.Append(e.ObjectStatus);

			}

			if (stringBuilder.Length > 0)
			{

				taskViewModel.ProgressDescription = stringBuilder.ToString();

			}

		}

		public void Pause()
		{

			if (!IsControlMissing)
			{

				progressControl.Pause();

			}

		}

		public void Resume()
		{

			if (!IsControlMissing)
			{

				progressControl.Resume();

			}

		}

		public void Skip()
		{

			throw new NotSupportedException();

		}

	}

}
