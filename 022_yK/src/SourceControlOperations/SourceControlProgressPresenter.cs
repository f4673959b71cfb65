using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.Controls;
using Devart.SytaTor.UI.ProgressControl;
using Devart.SytaTor.Progress;
using Devart.Shell;

namespace SourceControlOperations
{
    /// <summary>
    /// Lists running source-control tasks, updates their state and cancels through the source
    /// control. All list and control changes run on the UI thread.
    /// </summary>
    internal class SourceControlProgressPresenter : ISourceControlTaskListener, IProgressControlPresenter
    {
        private readonly BindingList<TaskViewModel> taskModels = new BindingList<TaskViewModel>();
        private readonly ProgressControl progressControl;
        private readonly string title;

        private bool showOkWhenFinished;

        private SourceControlActions.QueuedOperationsManager currentSourceControl;

        public SourceControlProgressPresenter(ProgressControl control, SourceControlActions.QueuedOperationsManager sourceControl)
        {
            progressControl = control;
            control.Presenter = this;
            SourceControl = sourceControl;
        }

        public string Title
        {
            get { return title; }
        }

        public IBindingList DataSource
        {
            get { return taskModels; }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool GetShowOkWhenFinished()
        {
            return showOkWhenFinished;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetShowOkWhenFinished(bool value)
        {
            showOkWhenFinished = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool AreAllTasksCompleted()
        {
            // True also when the list is empty, because All over no items returns true. A step that
            // ends well reports Completed (SourceControlTask, EngineActionHandler), so the document
            // refreshes after its OK once every step has done so.
            return taskModels.All(item => item.Status == TaskState.Completed);
        }

        private SourceControlActions.QueuedOperationsManager SourceControl
        {
            get { return currentSourceControl; }
            set { currentSourceControl = value; }
        }

        public void Cancel()
        {
            // Cancel is disabled at once so a second click cannot request cancelling again before
            // the tasks respond.
            progressControl.CancelEnabled = false;
            SourceControl.CancelIfBusy();
        }

        public void Skip()
        {
        }

        /// <summary>
        /// The document's view hides the panel itself when the operation ends (DocumentView.StopWaiting).
        /// </summary>
        public void Hide()
        {
        }

        void ISourceControlTaskListener.OnPrepareTasks(SourceControlOperation type, IEnumerable<ISourceControlTask> tasks)
        {
            // An empty batch leaves the list and title from the previous run in place.
            if (tasks.Count() == 0)
            {
                return;
            }

            var target = new MethodInvoker(() =>
            {
                // Batches whose tasks are nested two levels deep are not listed; only top-level
                // batches replace the list.
                if (tasks.Any(t => t.Parent.Parent != null))
                {
                    return;
                }

                progressControl.CancelEnabled = true;
                progressControl.Title = SourceControlActions.SourceControlTextHelper.GetAlgorithmStatusText(type);

                // Begin/EndUpdate in try/finally keeps the control from redrawing per added row
                // and re-enables drawing even if a model throws.
                progressControl.BeginUpdate();
                try
                {
                    DataSource.Clear();
                    foreach (ISourceControlTask task in tasks)
                    {
                        var m = new SourceControlTaskViewModel(task);
                        m.Description = SourceControlActions.SourceControlTextHelper.GetTaskInfoText(task);
                        m.Status = TaskState.Waiting;
                        DataSource.Add(m);
                    }
                }
                finally
                {
                    progressControl.EndUpdate();
                }
            });

            // Callbacks may come from worker threads, so the update is marshalled to the UI thread
            // when needed.
            if (Devart.Shell.ServiceManager.SyncInvoke.InvokeRequired)
            {
                Devart.Shell.ServiceManager.SyncInvoke.Invoke(target, null);
            }
            else
            {
                target();
            }
        }

        void ISourceControlTaskListener.OnTaskProgress(ISourceControlTask t)
        {
            MethodInvoker target = () =>
            {
                // Top-level tasks only drive the status bar and the OK button; the pending and
                // cancelled states return without touching any row.
                if (t.Parent == null)
                {
                    switch (t.State)
                    {
                        case TaskState.ExecutingTaskPending:
                            Devart.Shell.ServiceManager.StatusBar.SetText(SourceControlActions.SourceControlTextHelper.GetAlgorithmStatusText(t.Operation));
                            return;
                        case TaskState.FinishedTaskPending:
                        case TaskState.Cancelled:
                            if (GetShowOkWhenFinished())
                            {
                                progressControl.SetOkVisible();
                            }

                            Devart.Shell.ServiceManager.StatusBar.SetText(Devart.Shell.GlossaryRes.Ready);
                            return;
                    }

                    return;
                }

                ISourceControlTask item = t;
                // Progress from a task nested two levels deep is shown on the row of its parent,
                // since rows are only created for that level.
                if (item.Parent.Parent != null)
                {
                    item = t.Parent;
                }

                // Assumes a matching row exists; a task never listed would make taskModel null
                // here.
                var taskModel = taskModels.FirstOrDefault(m => ((SourceControlTaskViewModel)m).GetTask() == item);
                taskModel.Status = t.State;
                if (t.Error != null)
                {
                    taskModel.ProgressDescription = t.Error.Message;
                }
            };

            if (Devart.Shell.ServiceManager.SyncInvoke.InvokeRequired)
            {
                Devart.Shell.ServiceManager.SyncInvoke.Invoke(target, null);
            }
            else
            {
                target();
            }
        }
    }
}
