using Devart.SytaTor;
using Devart.SytaTor.Compare.Data.Synchronization;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Progress;
using Devart.SytaTor.UI.ProgressControl;
using Devart.Shell.Common.AsyncOperation;
using Devart.Shell;

using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace Devart.SytaTor.Compare.Forms.View
{
    /// <summary>
    /// Presenter to show progress information in a popup window
    /// </summary>
    internal class ComparisonProgressPopUpViewPresenter : IComparisonProgressViewPresenter, IProgressControlPresenter
    {
        /// <summary>
        /// The progress control
        /// </summary>
        private Devart.SytaTor.Controls.ProgressControl progressControl;

        /// <summary>
        /// The data synchronization object
        /// </summary>
        private DataSynchronization synchronization;
        /// <summary>
        /// The tasks collection
        /// </summary>
        private readonly BindingList<TaskViewModel> tasks;
        /// <summary>
        /// Initializes a new instance of the ComparisonProgressPopUpViewPresenter class
        /// </summary>
        /// <param name="synchronizeType">An instance of the SynchronizeType enumeration</param>
        /// <param name="com">The data synchronization object</param>
        public ComparisonProgressPopUpViewPresenter(SynchronizeType synchronizeType, DataSynchronization com)
        {
            synchronization = com;
            // Each supported type starts with a single task, differing only in its description.
            // Any other type is rejected, so tasks is never left null.
            switch (synchronizeType)
            {
                case SynchronizeType.ExecuteAgainstServer:
                case SynchronizeType.DatabaseToDdl:
                    tasks = new BindingList<TaskViewModel>(new[]
                    {
                        new TaskViewModel
                        {
                            Description = CompareSR.Populating
                        }
                    });
                    break;
                case SynchronizeType.OpenScriptInEditor:
                case SynchronizeType.ForeignToStaging:
                case SynchronizeType.StagingToTarget:
                    tasks = new BindingList<TaskViewModel>(new[]
                    {
                        new TaskViewModel
                        {
                            Description = CompareSR.GeneratingScript
                        }
                    });
                    break;
                default:
                    throw new InvalidOperationException(String.Format("Unknown the {0} synchronization type.", synchronizeType));
            }
        }

        /// <summary>
        /// The progress title
        /// </summary>
        public String Title
        {
            get
            {
                return CompareSR.DataSynchronization;
            }
        }

        /// <summary>
        /// The progress data source object
        /// </summary>
        public IBindingList DataSource
        {
            get
            {
                return tasks;
            }
        }

        /// <summary>
        /// Cancel the progress action
        /// </summary>
        public void Cancel()
        {
            // Confirmation is asked only while the synchronization exists and is not done.
            // Otherwise the click does nothing, not even hide the popup.
            if (IsRunning() && ServiceManager.Messages.AskQuestion(((Control)progressControl).FindForm(), SR.CancelOperationQuestion))
            {
                // cancel operation
                if (IsRunning())
                {
                    synchronization.Cancel();
                }
                Hide();
            }
        }

        /// <summary>
        /// The on ready event
        /// </summary>
        /// <param name="sender">The sender control</param>
        public void OnReady(ProgressControl sender)
        {
            // The control is held only from this point on. Until OnReady runs, IsHidden is true,
            // so Pause, Resume and Hide do nothing, and Cancel would fail on a null control if a
            // synchronization is running.
            progressControl = sender;

            progressControl.ElapsedEnabled = true;
            // The presenter is attached before OnReady on the control, so the control can read
            // Title and DataSource from it.
            progressControl.Presenter = this;
            progressControl.ShowOverallProgress = false;
            progressControl.Title = this.Title;
            progressControl.OnReady();
            progressControl.SetHeight(156);
            ((Control)progressControl).Visible = true;
        }

        /// <summary>
        /// Hide the popup window
        /// </summary>
        public void Hide()
        {
            if (IsHidden())
            {
                return;
            }

            // The control is stopped and unbound before the references are cleared. Clearing both
            // fields makes IsHidden and IsRunning false afterwards, so later Hide, Pause, Resume
            // and Cancel calls do nothing.
            progressControl.Stop();
            progressControl.Presenter = null;
            ((Control)progressControl).Visible = false;
            progressControl = null;
            synchronization = null;
        }

        /// <summary>
        /// Synchronize the processing
        /// </summary>
        /// <param name="args">Object data</param>
        public void Progress(ProgressEventArgs args)
        {
            // Last throws if no task is Processing. This overload therefore relies on the other
            // Progress overload having marked a task as Processing first.
            tasks.Last(t => t.Status == TaskState.Processing).Position = (Int32)args.Progress;
        }

        /// <summary>
        /// Synchronize the progress action
        /// </summary>
        /// <param name="args">Object data</param>
        public void Progress(ComparisonProgressEventArgs args)
        {
            // TaskIndex indexes the tasks list directly. Every constructor branch creates exactly
            // one task, so only index 0 is valid here.
            TaskViewModel tack = tasks[args.TaskIndex];

            tack.Minimum = 0;
            tack.Maximum = 100;
            tack.Status = TaskState.Processing;

            var progress = new StringBuilder();

            // display progress by objects
            if (args.ObjectsCount > 0L)
            {
                progress.Append(String.Format(CompareSR.Progress_ObjectsProcessed, args.ObjectsProcessed, args.ObjectsCount));
            }

            // With an object count and an object name, the text reads as the formatted counter, a
            // space, then the object name.
            if (!String.IsNullOrEmpty(args.ProcessingObject))
            {
                progress.Append(' ');
                progress.Append(args.ProcessingObject);
            }

            if (!String.IsNullOrEmpty(args.ObjectStatus))
            {
                // Without an object name, the status goes on its own line under the counter.
                // Without a counter either, it starts the text with no leading line break.
                if (String.IsNullOrEmpty(args.ProcessingObject))
                {
                    if (progress.Length > 0)
                    {
                        progress.AppendLine();
                    }
                }
                else
                {
                    progress.Append(' ');
                }
                progress.Append(args.ObjectStatus);
            }

            // An empty text keeps the previous description instead of blanking it.
            if (progress.Length > 0)
            {
                tack.ProgressDescription = progress.ToString();
            }
        }

        /// <summary>
        /// The pause process
        /// </summary>
        public void Pause()
        {
            if (IsHidden())
            {
                return;
            }

            progressControl.Pause();
        }

        /// <summary>
        /// Resume a process
        /// </summary>
        public void Resume()
        {
            if (IsHidden())
            {
                return;
            }

            progressControl.Resume();
        }

        /// <summary>
        /// Skip a process
        /// </summary>
        public void Skip()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Gets a value indicating whether the popup is hidden
        /// </summary>
        private Boolean IsHidden()
        {
            // The popup counts as hidden both before OnReady and after Hide, because both leave
            // the control reference null.
            return progressControl == null;
        }

        /// <summary>
        /// Returns a value indicating whether the synchronization is not completed
        /// </summary>
        private Boolean IsRunning()
        {
            // A cleared reference, which happens after Hide, counts as not running.
            return synchronization != null && !synchronization.IsDone;
        }
    }
}
