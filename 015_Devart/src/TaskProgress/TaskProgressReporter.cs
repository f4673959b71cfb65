/*
 * Tracks a fixed list of four tasks and shows progress calls on the view model of the current
 * task. The first task has the caller's description and the other three are document-building
 * steps. Each public progress method passes a prebuilt delegate through ServiceManager.SyncInvoke
 * to a private handler, and that handler changes the view model. All calls act on the task at
 * currentTaskIndex, and FinishProgress closes that task and moves to the next, so each task should
 * be started and then finished in list order. A cancellation source is created in the constructor
 * and cancelled by CancelProgress or Dispose.
 */
using Devart.SytaTor.UI.ProgressControl;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Documenter.Presenter;
using Devart.SytaTor.Repository;
using Devart.SytaTor.UI;
using Devart.Shell;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace TaskProgress
{
    internal class TaskProgressReporter : IProgress, IDisposable
    {
        /// <summary>
        /// Position in tasks that every handler reads or writes; only OnFinishProgress advances it,
        /// and it never goes past the last task.
        /// </summary>
        private int currentTaskIndex;

        private TaskViewModel[] tasks;

        private Action<string> startProgressAction;

        private MethodInvoker finishProgressAction;

        private Action<string> setMessageAction;

        private Action<Exception> setMessageExceptionAction;

        private Action<ProgressValue> setProgressAction;

        private int currentValue;

        private Image completedTaskIcon;

        private Image failedTaskIcon;

        private Image runningTaskIcon;

        private CancellationTokenSource cancellationTokenSource;

        private CancellationToken cancellationToken;

        private int maxValue;
        private int startValue;

        /// <summary>
        /// Replacing this token does not tie it to CancelProgress, which cancels only the source
        /// created in the constructor.
        /// </summary>
        public CancellationToken CancellationToken { get => cancellationToken; set => cancellationToken = value; }

        public int CurrentValue {
            get => this.currentValue;
            set {
                int oldValue = currentValue;
                int newValue = value;
                // An update is posted only when the value changes, and it takes Min from
                // StartValue and Max from MaxValue, so those should be set first. With StartValue
                // 0 and MaxValue 10, setting 4 twice posts one update with Position 4.
                if (oldValue != newValue)
                {
                    this.currentValue = value;
                    ProgressValue progressValue = default(ProgressValue);
                    progressValue.Max = MaxValue;
                    progressValue.Min = StartValue;
                    progressValue.Position = this.currentValue;
                    ServiceManager.SyncInvoke.Invoke(this.setProgressAction, new object[]
                    {
                        progressValue
                    });
                }
            }
        }

        public int MaxValue { get => maxValue; set => maxValue = value; }
        public int StartValue { get => startValue; set => startValue = value; }

        public TaskProgressReporter(string firstTaskDescription)
        {
            this.completedTaskIcon = ServiceManager.Images.GetImage(70);
            this.failedTaskIcon = ServiceManager.Images.GetImage(20);
            this.runningTaskIcon = UiUtils.LoadingCircle;
            this.tasks = CreateTaskViewModel(firstTaskDescription);
            // The delegates are built once here, so each later SyncInvoke call reuses the same
            // instance.
            this.startProgressAction = ((string p) => OnStartProgress(p));
            this.finishProgressAction = delegate
            {
                OnFinishProgress();
            };
            this.setMessageAction = delegate (string p)
            {
                OnSetMessage(p);
            };
            this.setMessageExceptionAction = delegate (Exception p)
            {
                OnSetError(p);
            };
            this.setProgressAction = delegate (ProgressValue p)
            {
                OnSetProgress(p);
            };
            this.cancellationTokenSource = new CancellationTokenSource();
            this.CancellationToken = this.cancellationTokenSource.Token;
        }

        public void CancelProgress()
        {
            this.cancellationTokenSource.Cancel();
        }

        public void Dispose()
        {
            // Cancelling before disposing lets holders of the token see cancellation, and the null
            // check makes a repeated Dispose do nothing. CancelProgress must not be called after
            // Dispose because the source is then null.
            if (this.cancellationTokenSource != null)
            {
                this.CancelProgress();
                this.cancellationTokenSource.Dispose();
                this.cancellationTokenSource = null;
            }
        }

        public void FinishProgress()
        {
            ServiceManager.SyncInvoke.Invoke(this.finishProgressAction, ((object[])null));
        }

        public void SetMessage(string message)
        {
            ServiceManager.SyncInvoke.Invoke(this.setMessageAction, new object[]
            {
                message
            });
        }

        public void SetMessage(Exception ex)
        {
            ServiceManager.SyncInvoke.Invoke(this.setMessageExceptionAction, new object[]
            {
                ex
            });
        }

        public void StartProgress(string message)
        {
            ServiceManager.SyncInvoke.Invoke(this.startProgressAction, new object[]
            {
                message
            });
        }

        public TaskViewModel[] GetTasks()
        {
            return this.tasks;
        }

        /// <summary>
        /// Always four entries: index 0 is the caller's task, followed by building the document,
        /// its dependencies and applying settings.
        /// </summary>
        private TaskViewModel[] CreateTaskViewModel(string firstTaskDescription)
        {
            return new TaskViewModel[]
            {
                new TaskViewModel { Description = firstTaskDescription },
                new TaskViewModel { Description = DocumenterSR.BuildDocument },
                new TaskViewModel { Description = DocumenterSR.BuildDocumentDependencies },
                new TaskViewModel { Description = DocumenterSR.ApplyDocumentSettings }
            };
        }

        private void OnStartProgress(string message)
        {
            TaskViewModel taskViewModel = this.tasks[this.currentTaskIndex];
            taskViewModel.Status = TaskState.InProgress;
            ((TaskViewModel)taskViewModel).Image = this.runningTaskIcon;
            taskViewModel.ProgressDescription = message;
        }

        private void OnFinishProgress()
        {
            TaskViewModel taskViewModel = this.tasks[this.currentTaskIndex];
            // An Error status set by SetMessage(Exception) is kept instead of being replaced by
            // Success.
            if (taskViewModel.Status != TaskState.Error)
            {
                taskViewModel.ProgressDescription = string.Empty;
                taskViewModel.Status = TaskState.Success;
                ((TaskViewModel)taskViewModel).Image = this.completedTaskIcon;
            }
            // At the last task the index stays put, so after four finishes further calls keep
            // acting on index 3.
            if (this.currentTaskIndex < this.tasks.Length - 1)
            {
                this.currentTaskIndex++;
            }
        }

        private void OnSetMessage(string message)
        {
            TaskViewModel taskViewModel = this.tasks[this.currentTaskIndex];
            taskViewModel.ProgressDescription = message;
        }

        private void OnSetError(Exception exception)
        {
            TaskViewModel taskViewModel = this.tasks[this.currentTaskIndex];
            // The exception text becomes the task's progress text, and the Error status survives
            // the following FinishProgress.
            taskViewModel.ProgressDescription = exception.Message;
            taskViewModel.Status = TaskState.Error;
            ((TaskViewModel)taskViewModel).Image = this.failedTaskIcon;
        }

        private void OnSetProgress(ProgressValue progress)
        {
            // Copies the range and position to the current task only; earlier tasks keep their
            // last values.
            TaskViewModel taskViewModel = this.tasks[this.currentTaskIndex];
            taskViewModel.Maximum = progress.Max;
            taskViewModel.Minimum = progress.Min;
            taskViewModel.Position = progress.Position;
        }
    }
}
