using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;
using Devart.Shell.Common.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ErrorList;

internal partial class ErrorListService : IErrorListService, IService
{
    /// <summary>
    /// Gets the Error List window instance.
    /// </summary>
    public IWindow Window => errorListWindow;

    /// <summary>
    /// Gets the currently selected error in the Error List window.
    /// </summary>
    public IError SelectedError => (errorListWindow?.HostedControl as IErrorSelectionSource)?.SelectedError;

    /// <summary>
    /// Occurs when errors have been added.
    /// </summary>
    public event EventHandler<ErrorListEventArgs> ErrorsAdded;

    /// <summary>
    /// Occurs when errors have been replaced.
    /// </summary>
    public event EventHandler<ErrorListEventArgs> ErrorsChanged;

    /// <summary>
    /// Occurs when errors have been removed.
    /// </summary>
    public event EventHandler<ErrorListEventArgs> ErrorsRemoved;

    /// <summary>
    /// Raised only through AddRefreshedHandler and RemoveRefreshedHandler, always on the thread of
    /// syncInvoke.
    /// </summary>
    private event EventHandler<ErrorListEventArgs> Refreshed;

    private event EventHandler<ErrorListEventArgs> ErrorSelected;

    private IToolWindow errorListWindow;
    private readonly ISynchronizeInvoke syncInvoke;
    private readonly IDisposable documentServiceSubscription;
    /// <summary>
    /// Guarded by its own ICollection.SyncRoot. Every notification gets a copy taken under the
    /// lock, so handlers never see later changes.
    /// </summary>
    private List<IError> errors = new List<IError>();

    /// <summary>
    /// Re-entrant lock: callers that already hold SyncRoot can read this, because Monitor allows
    /// the same thread to lock again.
    /// </summary>
    private int ErrorsCount
    {
        get
        {
            lock (SyncRoot)
            {
                return errors.Count;
            }
        }
    }

    private object SyncRoot => ((ICollection)errors).SyncRoot;

    public ErrorListService()
    {
        errorListWindow = ServiceManager.TryGetService<IWindowService>()?.FindToolWindow(ToolWindows.ErrorList);
        // The document service may be created after this service, so the subscription is deferred;
        // disposing the returned handle in Unload unsubscribes.
        documentServiceSubscription = ServiceManager.DoWhenServiceCreated<IDocumentService>(SubscribeToDocumentService, UnsubscribeFromDocumentService);
        syncInvoke = ServiceManager.SyncInvoke;
    }

    /// <summary>
    /// Raises the refreshed notification with all current errors.
    /// </summary>
    public void Refresh()
    {
        lock (SyncRoot)
        {
            IError[] currentErrors = errors.ToArray();
            // Raising happens later on the sync thread, so the snapshot is passed rather than the
            // live list.
            DoActionAsync(RaiseRefreshed, new ErrorListEventArgs(currentErrors));
        }
    }

    /// <summary>
    /// Adds specified error to the Errors list.
    /// </summary>
    /// <param name="e">Error to add.</param>
    public void Add(IError e)
    {
        lock (SyncRoot)
        {
            errors.Add(e);
            DoActionAsync(RaiseErrorsAdded, new ErrorListEventArgs([e]));
        }
    }

    /// <summary>
    /// Adds specified errors to the Errors list.
    /// </summary>
    /// <param name="e">List containing errors to add.</param>
    public void Add(IList<IError> e)
    {
        lock (SyncRoot)
        {
            errors.AddRange(e);
            // A copy is made so that later changes to the caller's list do not change what
            // handlers receive.
            DoActionAsync(RaiseErrorsAdded, new ErrorListEventArgs(new List<IError>(e)));
        }
    }

    /// <summary>
    /// Clears the Errors list.
    /// </summary>
    public void Clear()
    {
        lock (SyncRoot)
        {
            foreach (IError error in errors)
            {
                NotifyRemoved(error);
            }

            // Snapshot taken before Clear, because the event arguments must still hold the removed
            // errors.
            IList<IError> removed = errors.ToArray();
            errors.Clear();
            // No event is raised when the list was already empty.
            if (removed.Count > 0)
            {
                DoActionAsync(RaiseErrorsRemoved, new ErrorListEventArgs(removed));
            }
        }
    }

    /// <summary>
    /// Removes specified error from the Errors list.
    /// </summary>
    /// <param name="e">Error to remove.</param>
    public void RemoveError(IError e)
    {
        List<IError> list = new List<IError>(1);
        lock (SyncRoot)
        {
            NotifyRemoved(e);
            // Only an error that was actually present is reported as removed; a missing error
            // raises nothing.
            if (errors.IndexOf(e) >= 0)
            {
                errors.Remove(e);
                list.Add(e);
            }

            if (list.Count > 0)
            {
                DoActionAsync(RaiseErrorsRemoved, new ErrorListEventArgs(list));
            }
        }
    }

    /// <summary>
    /// Removes all errors given by specified error provider.
    /// </summary>
    /// <param name="e">Error provider.</param>
    public void RemoveErrors(IErrorProvider e)
    {
        Argument.VerifyNotNull(e, "errorProvider");
        RemoveErrors((IError error) => error.ErrorProvider == e);
    }

    /// <summary>
    /// Removes all errors associated with document given by <paramref name="e"/>.
    /// </summary>
    /// <param name="e">Document moniker.</param>
    public void RemoveErrors(string e)
    {
        RemoveErrors((IError error) => error.Moniker == e);
    }

    /// <summary>
    /// Removes errors matched by specified predicate.
    /// </summary>
    /// <param name="e">Predicate.</param>
    public void RemoveErrors(Predicate<IError> e)
    {
        int index = 0;
        List<IError> list = new List<IError>();
        lock (SyncRoot)
        {
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // item into the current slot.
            while (index < ErrorsCount)
            {
                IError error = errors[index];
                if (e(error))
                {
                    NotifyRemoved(error);
                    errors.RemoveAt(index);
                    list.Add(error);
                }
                else
                {
                    index++;
                }
            }

            if (list.Count > 0)
            {
                DoActionAsync(RaiseErrorsRemoved, new ErrorListEventArgs(list));
            }
        }
    }

    /// <summary>
    /// Sorts all errors according to specified comparison function.
    /// </summary>
    /// <param name="e">Comparison function.</param>
    public void SortErrors(Comparison<IError> e)
    {
        // Read outside the lock, so this is only a quick exit; the sort itself runs under the
        // lock.
        if (errors.Count == 0)
        {
            return;
        }

        lock (SyncRoot)
        {
            errors.Sort(e);
            IList<IError> list = errors.ToArray();
            // Reordering is reported as a removal of all errors followed by the addition of all of
            // them in the new order. Both calls are queued in this order on the sync thread.
            DoActionAsync(RaiseErrorsRemoved, new ErrorListEventArgs(list));
            DoActionAsync(RaiseErrorsAdded, new ErrorListEventArgs(list));
        }
    }

    /// <summary>
    /// Navigation is queued on the sync thread, because it may open an editor window.
    /// </summary>
    public void NavigateToError(IError e)
    {
        DoActionAsync(DoNavigateToError, e);
    }

    /// <summary>
    /// Selects specified error in the Error List window.
    /// </summary>
    /// <param name="e">Error to select.</param>
    public void SelectError(IError e)
    {
        // When no window control exists there is nobody to select in, so nothing is queued.
        if (errorListWindow?.HostedControl != null)
        {
            DoActionAsync(RaiseErrorSelected, new ErrorListEventArgs([e]));
        }
    }

    public void Load()
    {
    }

    public void Unload()
    {
        lock (SyncRoot)
        {
            errors.Clear();
            // After Unload the list is null, so any later call that touches errors throws.
            errors = null;
            errorListWindow = null;
            documentServiceSubscription?.Dispose();
        }
    }

    /// <summary>
    /// Returns array containing all errors associated with document given by 
    /// <paramref name="e">moniker</paramref>.
    /// </summary>
    /// <param name="e">Document moniker.</param>
    /// <returns>All errors associated with document given by <paramref name="e">moniker</paramref></returns>
    public IError[] GetErrors(string e = null)
    {
        lock (SyncRoot)
        {
            // Monikers are matched with CompareMonikers here, unlike RemoveErrors(string), which
            // uses plain string equality.
            return (e == null) ? errors.ToArray() : GetErrors((IError error) => MiscUtils.CompareMonikers(error.Moniker, e));
        }
    }

    /// <summary>
    /// Returns array containing all errors matched by specified predicate.
    /// </summary>
    /// <param name="e">Predicate</param>
    /// <returns>Array containing all errors matched by specified predicate.</returns>
    public IError[] GetErrors(Func<IError, bool> e)
    {
        Argument.VerifyNotNull(e, "predicate");
        lock (SyncRoot)
        {
            return errors.Where(e).ToArray();
        }
    }

    /// <summary>
    /// Returns true if document given by <paramref name="e"/> has at least one error.
    /// </summary>
    /// <param name="e">Document moniker.</param>
    public bool HasErrors(string e = null)
    {
        lock (SyncRoot)
        {
            return (e == null) ? (ErrorsCount > 0) : HasErrors((IError error) => MiscUtils.CompareMonikers(error.Moniker, e));
        }
    }

    /// <summary>
    /// Returns true if there is at least one error matched by specified predicate.
    /// </summary>
    /// <param name="e">Predicate</param>
    /// <returns>True if there is at least one error matched by specified predicate - otherwise false.</returns>
    public bool HasErrors(Func<IError, bool> e)
    {
        Argument.VerifyNotNull(e, "predicate");
        lock (SyncRoot)
        {
            return errors.Any(e);
        }
    }

    public void AddRefreshedHandler(EventHandler<ErrorListEventArgs> e)
    {
        Refreshed += e;
    }

    public void RemoveRefreshedHandler(EventHandler<ErrorListEventArgs> e)
    {
        Refreshed -= e;
    }

    internal void AddSelectedHandler(EventHandler<ErrorListEventArgs> e)
    {
        ErrorSelected += e;
    }

    internal void RemoveSelectedHandler(EventHandler<ErrorListEventArgs> e)
    {
        ErrorSelected -= e;
    }

    private void DoNavigateToError(IError e)
    {
        IErrorProvider errorProvider = e.ErrorProvider;
        bool editorOpened = false;
        // An error with no provider but with a moniker opens its document in the Text view. The
        // document then becomes the provider.
        if (errorProvider == null && !string.IsNullOrEmpty(e.Moniker))
        {
            DocumentData documentData = new DocumentData
            {
                View = "Text"
            };
            IDocumentWindow documentWindow = ServiceManager.UIShell.OpenEditor(e.Moniker, e.EditorFactoryId, documentData, showWhenOpen: true);
            if (documentWindow != null)
            {
                editorOpened = true;
                errorProvider = (documentWindow.Document as IErrorProvider);
                lock (SyncRoot)
                {
                    // All errors for the same moniker are bound to the new provider, so later
                    // navigation does not open the editor again.
                    for (int i = 0; i < errors.Count; i++)
                    {
                        IError error = errors[i];
                        if (error.Moniker == e.Moniker)
                        {
                            error.ErrorProvider = errorProvider;
                        }
                    }
                }
            }
        }

        if (errorProvider != null && errorProvider.CanNavigate(e))
        {
            try
            {
                errorProvider.NavigateToError(e);
                return;
            }
            catch (Exception ex)
            {
                ServiceManager.Analytics.TrackInternalError(ex);
                Tracer.WriteException(ex);
                return;
            }
        }

        // The message is shown only when an editor was opened but could not go to a non-empty
        // span.
        if (editorOpened && !e.Span.IsEmpty)
        {
            ServiceManager.Messages.ShowError(null, ShellSR.ErrorNavigationFailed);
        }
    }

    private void RaiseRefreshed(ErrorListEventArgs e)
    {
        this.Refreshed?.Invoke(this, e);
    }

    private void RaiseErrorsAdded(ErrorListEventArgs e)
    {
        this.ErrorsAdded?.Invoke(this, e);
    }

    private void RaiseErrorsChanged(ErrorListEventArgs e)
    {
        this.ErrorsChanged?.Invoke(this, e);
    }

    private void RaiseErrorsRemoved(ErrorListEventArgs e)
    {
        this.ErrorsRemoved?.Invoke(this, e);
    }

    private void RaiseErrorSelected(ErrorListEventArgs e)
    {
        this.ErrorSelected?.Invoke(this, e);
    }

    private void OnDocumentPropertyChanged(object e, PropertyChangedEventArgs a)
    {
        // Only a renamed document matters. The cast below assumes the argument for "Moniker" is a
        // PropertyValueChangedEventArgs<string>.
        if (a.PropertyName != "Moniker")
        {
            return;
        }

        List<IError> list = new List<IError>();
        lock (SyncRoot)
        {
            IError error;
            PropertyValueChangedEventArgs<string> propertyValueChangedEventArgs = (PropertyValueChangedEventArgs<string>)a;
            for (int i = 0; i < ErrorsCount; i++)
            {
                error = errors[i];
                if (error.Moniker == propertyValueChangedEventArgs.OldValue)
                {
                    error.Moniker = propertyValueChangedEventArgs.NewValue;
                    // Location is renamed only when it held the old moniker, so a separate
                    // location is kept.
                    if (error.Location == propertyValueChangedEventArgs.OldValue)
                    {
                        error.Location = propertyValueChangedEventArgs.NewValue;
                    }
                    list.Add(error);
                }
            }

            if (list.Count > 0)
            {
                DoActionAsync(RaiseErrorsChanged, new ErrorListEventArgs(list));
            }
        }
    }

    /// <summary>
    /// Asynchronously invokes the action on the thread of the synchronization object.
    /// </summary>
    /// <param name="e">An System.Action delegate containing a method to call.</param>
    /// <param name="argument">The argument to pass to the method represented by action.</param>
    private void DoActionAsync<TEventArgs>(Action<TEventArgs> e, TEventArgs argument) where TEventArgs : class
    {
        ActionCaller<TEventArgs> callerParam = new ActionCaller<TEventArgs>(e, argument);
        Action<ActionCaller<TEventArgs>> method = delegate (ActionCaller<TEventArgs> caller)
        {
            caller.Call();
        };
        // BeginInvoke does not wait, so events arrive in queue order after the calling method has
        // returned.
        syncInvoke.BeginInvoke(method, new object[1] { callerParam });
    }

    private void SubscribeToDocumentService(IDocumentService e)
    {
        e.DocumentPropertyChanged += OnDocumentPropertyChanged;
    }

    private void UnsubscribeFromDocumentService(IDocumentService e)
    {
        e.DocumentPropertyChanged -= OnDocumentPropertyChanged;
    }
}
