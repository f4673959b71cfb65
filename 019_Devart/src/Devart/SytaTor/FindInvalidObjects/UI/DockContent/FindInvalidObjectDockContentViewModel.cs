/*
 * Connects the find-invalid-objects view to its parameters, result list, toolbar state and search
 * runner, with ProgressPresenter driving the progress control. StartAnalyze clears old results,
 * copies the selected databases, object types and connection into FindInvalidObjectParameters,
 * gets a progress object with one row per database from ProgressPresenter.BeginProgress, and
 * awaits the search. Objects found travel from the progress object's InvalidObjectFound event
 * through ProgressPresenter to AddResultItem and into the result view model. When the run ends,
 * the progress control either closes or, if any row failed, stays open with an OK button. Shell
 * requests to analyse another selection can stop a running analysis after asking the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraBars;
using Devart.ComponentModel;
using Devart.ComponentModel.Data;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Progress;
using Devart.SytaTor.FindInvalidObjects.Actions;
using Devart.SytaTor.FindInvalidObjects.ApplicationEvents;
using Devart.SytaTor.FindInvalidObjects.Model;
using Devart.SytaTor.FindInvalidObjects.Srategies;
using Devart.Shell;
using Devart.Shell.UI;
using Devart.SytaTor.UI.ProgressControl;
using Devart.Common;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using EventArgs = System.EventArgs;

namespace Devart.SytaTor.FindInvalidObjects.UI.DockContent
{
    internal class FindInvalidObjectDockContentViewModelPresenter : IFindInvalidObjectPresenter, IDisposable
    {
        private readonly FindInvalidObjectStrategies _strategies;
        private readonly ProgressPresenter _progressPresenter;
        private readonly IObjectsExplorerNavigator _objectsExplorerNavigator;
        private readonly ExportPresenter _exportPresenter;

        private bool _disposed;
        
        /// <summary>
        /// Dispose(bool) removes the shell event subscription and the two ResultViewModel handlers
        /// wired here, and disposes Parameters.
        /// </summary>
        public FindInvalidObjectDockContentViewModelPresenter(IIocContainer container)
        {
            _strategies = new FindInvalidObjectStrategies(container);
            // ProgressPresenter calls back into this object to show and hide progress, add results
            // and read IsAnalyzing.
            _progressPresenter = new ProgressPresenter(this);
            _objectsExplorerNavigator = container.Resolve<IObjectsExplorerNavigator>();

            ResultViewModel = container.Resolve<IInvalidObjectResultViewModel>();
            ResultViewModel.OnNavigateToExplorer += ResultViewModel_OnNavigateToExplorer;
            ResultViewModel.PropertyChanged += ResultViewModel_PropertyChanged;
            ResultToolbarViewModel = new FindInvalidObjectsPresentation.SqlViewerState(container);

            Parameters = new Model.Parameters(container);
            Parameters.PropertyChanged += ParametersOnPropertyChanged;

            _exportPresenter = new ExportPresenter(container);

            ServiceManager.Events.GetEvent<InvalidObjectsRequestedEvent>().Subscribe(OnObjectsExplorerSelectionChanged, true);
        }

        public void Dispose()
        {
            Dispose(true);
        }
        
        public FindInvalidObjectsViews.IFindInvalidObjectsView View { get; set; }
        
        public Model.Parameters Parameters { get; }

        public IInvalidObjectResultViewModel ResultViewModel { get; set; }

        public FindInvalidObjectsPresentation.SqlViewerState ResultToolbarViewModel { get; set; }

        /// <summary>
        /// Analysis is possible only when at least one database is selected.
        /// </summary>
        public bool IsAbleToAnalysis
        {
            get { return Parameters.Databases.SelectedDatabases.Count > 0; }
        }

        /// <summary>
        /// Set by ShowProgress and cleared only by HideProgress, so it stays true while a failed
        /// run's progress control waits for OK.
        /// </summary>
        public bool IsAnalyzing { get; private set; }

        public void ShowProgress(ProgressControl control)
        {
            IsAnalyzing = true;
            View.ShowProgress(control);
        }

        public void HideProgress()
        {
            IsAnalyzing = false;
            View.HideProgress();
        }

        public void AddResultItem(InvalidObjectModel invalidObject)
        {
            // Results come from the thread that raised InvalidObjectFound, so the result list is
            // changed through the view's Invoke.
            View.Invoke(new Action(() => ResultViewModel.AddResult(invalidObject)), null);
        }

        /// <summary>
        /// The finally block runs whether Find completes, is cancelled or throws, so the progress
        /// UI is always ended and a status is shown.
        /// </summary>
        public async void StartAnalyze()
        {
            try
            {
                ResultViewModel.ClearAll();

                // Cleared so the toolbar does not keep a selection of results that were just
                // removed.
                ResultToolbarViewModel.SelectedItems = null;

                // The names, object types and connection are copied here, so changing the
                // selection during a run does not change what is analysed.
                var parameters = new FindInvalidObjectParameters(Parameters.Databases.SelectedDatabases.Select(d => d.Name).ToArray(), Parameters.SelectedObjectTypes.ToArray(), Parameters.Connection);
                IFindInvalidObjectProgress resultProgress = _progressPresenter.BeginProgress(parameters.Databases);

                await _strategies.Find(parameters, resultProgress);
            }
            finally
            {
                // Read before EndProgress, because closing the control disposes the progress
                // object and Canceled would then report false.
                bool cancelled = _progressPresenter.Canceled;
                _progressPresenter.EndProgress();

                // Cancelled runs show FeatureManual, runs with no results show
                // NoneInvalidObjectsFound, and runs with results show an empty status.
                string ready = string.Empty;
                if (cancelled)
                    ready = FindInvalidObjectsSR.FeatureManual;
                else if (ResultViewModel.Items.Count == 0)
                    ready = FindInvalidObjectsSR.NoneInvalidObjectsFound;

                View.OnReady(ready);
            }
        }

        public void GenerateAlterCopyAction()
        {
            // Each of these four actions builds a script for the currently selected results on the
            // current connection; they differ in alter or drop and in clipboard or new document.
            FixScriptGenerator.AlterScriptToClipboard(Parameters.Connection, ResultViewModel.GetSelectedResults());
        }

        public void GenerateAlterNewDocumentAction()
        {
            FixScriptGenerator.AlterScriptToNewDocument(Parameters.Connection, ResultViewModel.GetSelectedResults());
        }

        public void GenerateDropCopyAction()
        {
            FixScriptGenerator.DropScriptToClipboard(Parameters.Connection, ResultViewModel.GetSelectedResults());
        }

        public void GenerateDropNewDocumentAction()
        {
            FixScriptGenerator.DropScriptToNewDocument(Parameters.Connection, ResultViewModel.GetSelectedResults());
        }

        public void Export()
        {
            _exportPresenter.Export(Parameters);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    ServiceManager.Events.GetEvent<InvalidObjectsRequestedEvent>().Unsubscribe(OnObjectsExplorerSelectionChanged);
                    ResultViewModel.OnNavigateToExplorer -= ResultViewModel_OnNavigateToExplorer;
                    ResultViewModel.PropertyChanged -= ResultViewModel_PropertyChanged;
                    Parameters.Dispose();
                    _strategies.Dispose();
                }
                _disposed = true;
            }
        }

        private void ParametersOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Databases")
            {
                // The cast relies on Parameters raising a PropertyValueChangedEventArgs with old
                // and new models for "Databases"; the handler moves from the old selection to the
                // new one.
                PropertyValueChangedEventArgs<DatabasesDataModel> eo = (PropertyValueChangedEventArgs<DatabasesDataModel>)e;
                ((IDataSource)eo.OldValue.SelectedDatabases).StructureChanged -= SelectedDatabases_StructureChanged;
                ((IDataSource)eo.NewValue.SelectedDatabases).StructureChanged += SelectedDatabases_StructureChanged;

                // Called directly so the view matches the new selection at once.
                SelectedDatabases_StructureChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Any change to the selected databases makes the current results stale, so they are
        /// dropped and script generation is turned off. Refresh raises it on a pool thread, so the work
        /// is handed to the UI thread through the view.
        /// </summary>
        private void SelectedDatabases_StructureChanged(object sender, EventArgs e)
        {
            if (View.InvokeRequired)
            {
                View.BeginInvoke(new EventHandler(SelectedDatabases_StructureChanged), new[] { sender, e });
                return;
            }
            ResultViewModel.ClearAll();
            ResultToolbarViewModel.SelectedItems = null;
            View.CanGenerateScript = false;
            View.OnReady(FindInvalidObjectsSR.FeatureManual);
            View.CanAnalyze = IsAbleToAnalysis;
        }

        private void OnObjectsExplorerSelectionChanged(InvalidObjectsRequest args)
        {
            // If the user declines, the running analysis continues and this request is ignored.
            if (_progressPresenter.IsRunning)
            {
                bool answer = ServiceManager.Messages.AskQuestion(ServiceManager.MainWindow, FindInvalidObjectsSR.WantToStopAnalyzing);
                if (answer)
                {
                    // Checked again because the analysis may have ended while the question was
                    // open.
                    if (_progressPresenter.IsRunning)
                        _progressPresenter.Cancel();
                }
                else
                    return;
            }

            // An explicit database list wins; otherwise a connection whose current database is set
            // gives a one-item array; otherwise null is passed.
            string[] newDatabases = null;
            if (args.Databases != null)
                newDatabases = args.Databases;
            else if (args.Connection != null && !string.IsNullOrEmpty(args.Connection.ConnectionSupport.Database))
                newDatabases = new[] { args.Connection.ConnectionSupport.Database};
            
            // A request without a connection passes a null connection support.
            Parameters.ChangeConnection(args.Connection?.ConnectionSupport, newDatabases);
        }

        private void ResultViewModel_OnNavigateToExplorer(object sender, EventArgs<InvalidObjectModel> e)
        {
            _objectsExplorerNavigator.Navigate(Parameters.Connection, e.Value);
        }

        private void ResultViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Toolbar selection follows the result selection, and script generation is enabled
            // only while at least one result is checked.
            if (e.PropertyName == "SelectedItems")
            {
                ResultToolbarViewModel.SelectedItems = ResultViewModel.SelectedItems;
                return;
            }
            if (e.PropertyName == "CheckedCount")
            {
                View.CanGenerateScript = ResultViewModel.CheckedCount > 0;
            }
        }
    }

    /// <summary>
    /// Owns the progress control and its bound rows for one run at a time, and decides whether the
    /// control closes or stays open for OK.
    /// </summary>
    internal class ProgressPresenter : FindInvalidObjectsViews.IProgressController, IProgressControlPresenter, IDisposable
    {
        private readonly BindingList<TaskViewModel> _dataSource;
        private FindInvalidObjectProgress _findInvalidObjectProgress;
        private readonly IFindInvalidObjectPresenter _presenter;
        private ProgressControl _progressControl;

        public ProgressPresenter(IFindInvalidObjectPresenter presenter)
        {
            _presenter = presenter;
            _dataSource = new BindingList<TaskViewModel>();
            ProgressControl = new ProgressControl() { Presenter = this };
            
            ProgressControl.OkClick += CloseControlHandler;
        }

        public string Title
        {
            get { return FindInvalidObjectsSR.FindInvalidObjectsProgressTitle; }
        }

        public IBindingList DataSource
        {
            get { return _dataSource; }
        }

        public ProgressControl ProgressControl
        {
            get { return _progressControl; }
            private set { _progressControl = value; }
        }

        /// <summary>
        /// Comes from the owning presenter's IsAnalyzing, not from the state of the rows.
        /// </summary>
        public bool IsRunning { get { return _presenter.IsAnalyzing; } }

        public bool Canceled
        {
            // True only while a progress object exists and its token has been cancelled.
            get { return _findInvalidObjectProgress != null && _findInvalidObjectProgress.CancellationToken.IsCancellationRequested; }
        }

        public void Dispose()
        {
            // Cancel may already close the control and dispose the progress object;
            // DisposeProgress below then finds nothing to do.
            Cancel();
            
            if (ProgressControl != null)
            {
                ProgressControl.Dispose();
                ProgressControl = null;
            }

            DisposeProgress();
        }

        public void Cancel()
        {
            // While any row is Active the run is stopped through its token and the button is
            // disabled; otherwise, as on the error screen, Cancel closes the control.
            if (_dataSource.Any(i => i.Status == TaskState.Active))
            {
                ProgressControl.CancelEnabled = false;
                _findInvalidObjectProgress?.Cancel();
            }
            else
            {
                CloseControl();
            }
        }

        public void Hide()
        {
            if (ProgressControl.Parent != null)
                ProgressControl.Visible = false;
        }

        public void Skip()
        {
            throw new NotSupportedException();
        }

        public IFindInvalidObjectProgress BeginProgress(IEnumerable<string> databases)
        {
            ProgressControl.CancelEnabled = true;
            ProgressControl.Title = Title;
            // Row changes are wrapped in BeginUpdate/EndUpdate, with the finally ensuring
            // EndUpdate runs even if building the rows throws.
            ProgressControl.BeginUpdate();
            try
            {
                _dataSource.Clear();

                _findInvalidObjectProgress = new FindInvalidObjectProgress(databases);
                _findInvalidObjectProgress.InvalidObjectFound += _findInvalidObjectProgress_InvalidObjectFound;

                for (int i = 0; i < _findInvalidObjectProgress.TaskViewModels.Count(); i++)
                {
                    // The bound rows are the same TaskViewModel objects the progress object
                    // changes, so its updates show in the control.
                    _dataSource.Add(_findInvalidObjectProgress.TaskViewModels.ElementAt(i));
                }
            }
            finally
            {
                ProgressControl.EndUpdate();
            }

            _presenter.ShowProgress(ProgressControl);

            return _findInvalidObjectProgress;
        }

        public void EndProgress()
        {
            // With a failed row the control stays open; the OK click reaches CloseControlHandler,
            // which closes it.
            if (HasErrors())
                ProgressControl.SetOkVisible();
            else
                CloseControl();
        }

        private void CloseControl()
        {
            ProgressControl.BeginUpdate();
            try
            {
                _dataSource.Clear();
                // Disposing the progress object cancels its token and detaches its event;
                // HideProgress then clears IsAnalyzing.
                DisposeProgress();

                _presenter.HideProgress();
            }
            finally
            {
                ProgressControl.EndUpdate();
            }
        }

        private void DisposeProgress()
        {
            if (_findInvalidObjectProgress != null)
            {
                // Detached first so events raised late by a finished run no longer reach the
                // presenter.
                _findInvalidObjectProgress.InvalidObjectFound -= _findInvalidObjectProgress_InvalidObjectFound;
                _findInvalidObjectProgress.Dispose();
                _findInvalidObjectProgress = null;
            }
        }
        
        private bool HasErrors()
        {
            foreach (TaskViewModel task in _dataSource)
            {
                if (task.Status == TaskState.Error)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Forwards each found object to the owning presenter, which adds it to the results.
        /// </summary>
        private void _findInvalidObjectProgress_InvalidObjectFound(object sender, EventArgs<InvalidObjectModel> e)
        {
            _presenter.AddResultItem(e.Value);
        }

        private void CloseControlHandler(object sender, System.EventArgs e)
        {
            CloseControl();
        }

    }
}
