/*
 * Tracks a multi-step analysis as a list of TaskViewModel rows, one per input string, with an
 * index pointing at the current row. Worker code calls the public methods, and each hands its
 * update to ServiceManager.SyncInvoke together with a cached delegate to the matching private
 * invoker, which changes the current row. The expected order for each item is StartProgress, any
 * CurrentValue or SetMessage updates, then FinishProgress, which completes the row and moves the
 * index on. The exposed CancellationToken comes from an owned CancellationTokenSource that Cancel
 * and Dispose trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Devart.Shell;
using Devart.SytaTor.Controls;
using Devart.SytaTor.UI.ProgressControl;
using Devart.SytaTor.Repository;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;

namespace Devart.SytaTor.FindInvalidObjects.ApplicationEvents
{
    internal class FindInvalidObjectProgress : IFindInvalidObjectProgress, IProgress, IDisposable
    {
        private List<TaskViewModel> _tasks;
        private int _currentItemIndex;
        private int _currentItemValue;
        private Action<string> _setProgressStartDelegate;
        private MethodInvoker _completedProgressDelegate;
        private Action<string> _setMessageDelegate;
        private Action<Exception> _setProgressErrorDelegate;
        private Action<ProgressRange> _setProgressStateDelegate;
        private CancellationTokenSource _cancellationTokenSource;

        public FindInvalidObjectProgress(IEnumerable<string> progressItemArray)
        {
            // The input is enumerated twice, once to size the list and once to fill it, so it must
            // give the same items each time.
            _tasks = new List<TaskViewModel>(progressItemArray.Count());
            foreach (string value in progressItemArray)
            {
                _tasks.Add(new TaskViewModel() { Description = value });
            }

            // The delegates are built once here and reused by every marshalled call below.
            _setProgressStartDelegate = SetProgressStartInvoker;
            _completedProgressDelegate = CompletedProgressInvoker;
            _setMessageDelegate = SetMessageInvoker;
            _setProgressErrorDelegate = SetProgressErrorInvoker;
            _setProgressStateDelegate = SetProgressStateInvoker;
            _cancellationTokenSource = new CancellationTokenSource();
            CancellationToken = _cancellationTokenSource.Token;
            // With StartValue left at 0, the range reported to rows is 0..100 until the caller
            // changes these.
            MaxValue = 100;
        }

        public void Dispose()
        {
            if (_cancellationTokenSource != null)
            {
                Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }

        public IEnumerable<TaskViewModel> TaskViewModels
        {
            get { return _tasks; }
        }

        private CancellationToken _token;

        public CancellationToken CancellationToken
        {
            get { return _token; }
            set { _token = value; }
        }

        public int CurrentValue
        {
            get { return _currentItemValue; }
            set
            {
                // Only real changes are marshalled: setting 40 and then 40 again sends a single
                // update.
                if (_currentItemValue != value)
                {
                    _currentItemValue = value;
                    ProgressRange range;
                    // The range uses the current MaxValue and StartValue, so they must be set
                    // before CurrentValue for a row to get the right bounds.
                    range.Maximum = MaxValue;
                    range.Minimum = StartValue;
                    range.Position = _currentItemValue;
                    ServiceManager.SyncInvoke.Invoke(_setProgressStateDelegate, new object[] { range });
                }
            }
        }

        private int _maxValue;

        public int MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        private int _startValue;

        public int StartValue
        {
            get { return _startValue; }
            set { _startValue = value; }
        }

        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
        }

        public void FinishProgress()
        {
            ServiceManager.SyncInvoke.Invoke(_completedProgressDelegate, null);
        }

        public void SetMessage(string message)
        {
            ServiceManager.SyncInvoke.Invoke(_setMessageDelegate, new object[] { message });
        }

        public void SetMessage(string message, InvalidObjectModel model)
        {
            SetMessage(message);

            // The event is raised directly, not through SyncInvoke, so handlers run on the thread
            // that called this overload; with no subscribers nothing happens.
            InvalidObjectFound?.Invoke(this, new EventArgs<InvalidObjectModel>(model));
        }

        public void SetMessage(Exception ex)
        {
            ServiceManager.SyncInvoke.Invoke(_setProgressErrorDelegate, new object[] { ex });
        }

        public void StartProgress(string startMessage)
        {
            ServiceManager.SyncInvoke.Invoke(_setProgressStartDelegate, new object[] { startMessage });
        }

        private void SetProgressStartInvoker(string startMessage)
        {
            // Needs at least one input item, since index 0 must exist.
            var currentItem = _tasks[_currentItemIndex];
            currentItem.Status = TaskState.Active;
            currentItem.Position = 0;
            currentItem.ProgressDescription = startMessage;
        }

        private void CompletedProgressInvoker()
        {
            var currentItem = _tasks[_currentItemIndex];
            // The row is filled to its maximum even after an error, but an Error row keeps its
            // status and error text.
            currentItem.Position = currentItem.Maximum;
            if (currentItem.Status != TaskState.Error)
            {
                currentItem.ProgressDescription = string.Empty;

                currentItem.Status = TaskState.Done;
            }

            // The index stops at the last row: with three items, finishes move it 0→1→2 and a
            // further finish completes row 2 again.
            if (_currentItemIndex < _tasks.Count - 1)
            {
                _currentItemIndex++;
            }
        }

        private void SetMessageInvoker(string message)
        {
            _tasks[_currentItemIndex].ProgressDescription = message;
        }

        private void SetProgressErrorInvoker(Exception ex)
        {
            var currentItem = _tasks[_currentItemIndex];
            // The exception text replaces the description, and the Error status is what
            // CompletedProgressInvoker later preserves.
            currentItem.ProgressDescription = ex.Message;
            currentItem.Status = TaskState.Error;
        }

        private void SetProgressStateInvoker(ProgressRange state)
        {
            var currentItem = _tasks[_currentItemIndex];
            currentItem.Maximum = state.Maximum;
            currentItem.Minimum = state.Minimum;
            currentItem.Position = state.Position;
        }

        public event EventHandler<EventArgs<InvalidObjectModel>> InvalidObjectFound;
    }
}
