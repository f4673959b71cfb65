/*
 * Coordinates a documentation window: it builds a model from the document's server connections,
 * fills a tree of servers and databases, previews the selected object and exports documentation.
 * Connection changes come from the connection dialog or from the connection service's removal
 * events. Each change replaces the document properties and, through ResetAsync, reruns Run, which
 * awaits BuildModelAsync and then loads the tree. Tree events rewrite the document's included
 * items. One stored busy state, applied by UpdateState, decides which actions and whether the tree
 * are enabled. InitializeViews and SetActionsView must be called before Run, ShowModel or
 * UpdateState, because those dereference the presenters and the actions view directly.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.Shell.Common;
using App.Describer;
using App.Documentation.Export;
using ConnectionSelection;
using DataConnectionSelection;
using DataGenerator;
using DocumentationGeneration;
using DocumenterProgress;
using DocumenterTree;
using DocumenterUi;
using DocumenterUI;
using DocumentModel;
using Documenter.Events.Documents;
using Documenter.Events.General;
using Documenter.Events.Messages;
using Documenter.Events.Objects;
using Documenter.Events.TreeNodes;
using Documenter.Events.TreeNodeSelection;
using Extensions;
using Preview;
using ShellErrors;

using TreeView = Devart.SytaTor.Documenter.Views.TreeView;

#endregion

namespace DocumenterPresentation
{
    /// <summary>
    /// Owns the child presenters and the text cache. The presenters are created in InitializeViews
    /// and the progress presenter, text cache and describer on the first Run, so any of them can
    /// still be null earlier and are null again after disposal.
    /// </summary>
    internal class RootPresenter : IDisposable
    {
        #region Fields

        /// <summary>
        /// The one document this presenter serves; OnEditConnections ignores payloads that name any
        /// other document.
        /// </summary>
        private readonly DataGeneratorDocument document;

        private DocumentTreeController treeViewPresenter;
        /// <summary>
        /// Preview presenter; ShowModel, SetStyle and the tree-check handler use it without a null
        /// check, so it must exist first.
        /// </summary>
        private DocumentPresenter htmlPresenter;
        /// <summary>
        /// Created in Run only once connections exist; IsBusy, HasPendingChanges and UpdateState
        /// treat null as idle.
        /// </summary>
        private DocumenterProgressPresenter progressPresenter;
        /// <summary>
        /// Created on the first Run and reused by every rebuild; cleared and dropped in
        /// DisposeAfterCancellation.
        /// </summary>
        private ITextCache textCache;
        /// <summary>
        /// Created on the first BuildModelAsync and reused; its per-connection controllers are
        /// rebuilt on every build.
        /// </summary>
        private DescriberController treeGenerationController;
        private IEventAggregator eventAggregator;
        private DocumenterDocumentView actionsView;
        /// <summary>
        /// Last state passed to UpdateState; LoadDatabaseAsync reads it so it only moves Loading to
        /// Ready and leaves any other state alone.
        /// </summary>
        private BusyState busyState;

        #endregion Fields

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RootPresenter(DataGeneratorDocument document)
        {
            Guard.ArgumentNotNull(document, nameof(document));

            this.document = document;

            // If the connection service does not exist yet, the removal handlers are attached
            // later by ServiceManager_ServiceCreated, which also detaches itself.
            var dcs = ServiceManager.TryGetService<IDataConnectionService>();
            if (dcs is null)
            {
                ServiceManager.ServiceCreated += ServiceManager_ServiceCreated;
            }
            else
            {
                dcs.ConnectionRemoving += DataConnectionService_ConnectionRemoving;
                dcs.ConnectionRemoved += DataConnectionService_ConnectionRemoved;
            }

            // The aggregator must exist before the subscriptions below, which all go through it.
            SetEventAggregator(new EventsService());

            // Handlers run on the publishing thread. DocumentProgressEvent opens the connection
            // dialog, and StatusEvent re-shows the selected model.
            GetEventAggregator().GetEvent<TreeNodeEvent>().Subscribe(TreeViewPresenter_AfterCheckNode, ThreadOption.Publisher, true);
            GetEventAggregator().GetEvent<TreeNodesEvent>().Subscribe(TreeViewPresenter_TreeNodesUpdated, ThreadOption.Publisher, true);
            GetEventAggregator().GetEvent<MessageEvent>().Subscribe(OnMessage, ThreadOption.Publisher, true);
            GetEventAggregator().GetEvent<DocumentProgressEvent>().Subscribe(OnEditConnections, ThreadOption.Publisher, true);
            GetEventAggregator().GetEvent<StatusEvent>().Subscribe(OnStatusChanged, ThreadOption.Publisher, true);
        }

        #endregion

        #region Properties

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEventAggregator GetEventAggregator()
        {
            return eventAggregator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetEventAggregator(IEventAggregator value)
        {
            eventAggregator = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IIocContainer GetContainer()
        {
            return document.GetContainer();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DocumenterDocumentView GetActionsView()
        {
            return actionsView;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetActionsView(DocumenterDocumentView value)
        {
            actionsView = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsBusy()
        {
            // False before the first Run with connections, because the progress presenter does not
            // exist yet.
            return progressPresenter != null && progressPresenter.IsBusy();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BusyState GetBusyState()
        {
            return busyState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBusyState(BusyState value)
        {
            busyState = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unsubscribes and detaches from the connection service, then starts
        /// DisposeAfterCancellation. That method is async void, so when work is running it returns
        /// at its first await and the tree presenter below is disposed before the other presenters.
        /// Those are released only after cancellation, which waits at most about ten seconds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            GetEventAggregator().GetEvent<TreeNodeEvent>().Unsubscribe(TreeViewPresenter_AfterCheckNode);
            GetEventAggregator().GetEvent<TreeNodesEvent>().Unsubscribe(TreeViewPresenter_TreeNodesUpdated);
            GetEventAggregator().GetEvent<MessageEvent>().Unsubscribe(OnMessage);
            GetEventAggregator().GetEvent<DocumentProgressEvent>().Unsubscribe(OnEditConnections);

            // Removing a handler that was never added, or was already removed, has no effect.
            ServiceManager.ServiceCreated -= ServiceManager_ServiceCreated;

            var dcs = ServiceManager.TryGetService<IDataConnectionService>();
            if (dcs != null)
            {
                dcs.ConnectionRemoving -= DataConnectionService_ConnectionRemoving;
                dcs.ConnectionRemoved -= DataConnectionService_ConnectionRemoved;
            }

            DisposeAfterCancellation();
            treeViewPresenter?.Dispose();
            treeViewPresenter = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshView()
        {
            // Only closes the preview's browser, and does nothing before InitializeViews.
            if (htmlPresenter != null)
            {
                htmlPresenter.CloseBrowser2();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReloadDatabases()
        {
            // Rebuilds with no preselected databases and keeps the file name.
            Run(null, false);
        }

        /// <summary>
        /// Re-renders when the model is unchanged, otherwise swaps it in. A non-null model with no
        /// pending progress sets Ready, and a null model sets Finished. A non-null model while
        /// loads are still pending leaves the state alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowModel(DocModel model)
        {
            if (htmlPresenter.Model == model)
            {
                htmlPresenter.RefreshModel();
            }
            else
            {
                htmlPresenter.Model = model;
            }

            if (model is not null)
            {
                if (progressPresenter is not null && progressPresenter.IsEmpty())
                {
                    UpdateState(BusyState.Ready);
                    return;
                }
            }
            else
            {
                UpdateState(BusyState.Finished);
            }
        }

        /// <summary>
        /// Each view and its presenter are linked both ways, and the tree is added to the document
        /// view before the preview. Layout is suspended while properties are set and resumed
        /// without forcing a layout pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeViews()
        {
            var treeView = new TreeView();
            treeViewPresenter = new DocumentTreeController(GetContainer(), treeView, this);
            treeView.SetPresenter(treeViewPresenter);
            treeView.SuspendLayout();
            treeView.Margin = new Padding(0);
            treeView.TabIndex = 1;
            treeView.Dock = DockStyle.Fill;
            document.GetView().AddView(treeView);
            treeView.ResumeLayout(false);

            var htmlView = new PreviewView();
            htmlPresenter = new DocumentPresenter(htmlView, document);
            htmlView.SetDocument(htmlPresenter);
            htmlView.SuspendLayout();
            htmlView.Margin = new Padding(0);
            htmlView.TabIndex = 1;
            htmlView.Dock = DockStyle.Fill;
            document.GetView().AddView(htmlView);
            htmlView.ResumeLayout(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetStyleFiles()
        {
            var assembly = Assembly.GetExecutingAssembly();

            var directory = Path.GetDirectoryName(assembly.Location);
            // Style files are read from Html/styles/bootstrap next to the executing assembly (the
            // folder's case as the program ships it: file names are case-sensitive under Mono).
            return Directory.GetFiles(Path.Combine(directory, "Html", "styles", "bootstrap"));
        }

        /// <summary>
        /// Describes one model with its own progress entry. It needs the progress presenter and
        /// describer that Run creates, so it is only usable after a build. Errors already listed
        /// for this database name are removed first, so a retry starts with a clean error list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task LoadDatabaseAsync(DocModel model)
        {
            Tracer.WriteInfoLine("LoadDatabase started");
            if (model == null)
            {
                Tracer.WriteErrorLine("Model is null");
            }
            RemoveDatabaseErrors(model.Name);
            bool completed = false;
            try
            {
                IProgress progress = progressPresenter.BeginMetadataProgress(model);
                // Loading keeps the tree and style enabled but disables refresh and connection
                // edits while this model is described.
                UpdateState(BusyState.Loading);
                Tracer.WriteErrorLine(string.Format("Model Name: {0}", model.Name));
                Tracer.WriteErrorLine(string.Format("Model Type: {0}", model.ObjectType));

                await treeGenerationController.DescribeAsync(new IDocModel[] { model },
                    document.GetIncludedItems(), progress);
                // Turns a cancellation that DescribeAsync returned from quietly into an exception,
                // so completed stays false.
                progress.CancellationToken.ThrowIfCancellationRequested();
                completed = true;
            }
            catch (Exception)
            {
                // Only logs which collaborators are missing; the original exception is rethrown
                // unchanged.
                if (progressPresenter == null)
                {
                    Tracer.WriteErrorLine("ProgressPresenter is null");
                }

                if (treeGenerationController == null)
                {
                    Tracer.WriteErrorLine("DescriberController is null");
                }

                if (document == null)
                {
                    Tracer.WriteErrorLine("Document is null");
                }

                throw;
            }
            finally
            {
                if (progressPresenter != null)
                {
                    // Runs after success or failure. If progress holds a failed task for this
                    // model, the error list is shown, and OperationCanceledException is thrown
                    // after the progress and state are updated, only when no other exception is
                    // in flight.
                    bool failed = progressPresenter.HasRunningTask(model.Name);
                    if (failed)
                    {
                        ActivateErrorListPanel();
                    }

                    // Drops this model's progress. When no other load remains and the state is
                    // still Loading, the state goes to Ready. If another model is still loading,
                    // the state stays Loading.
                    progressPresenter.RemoveDocument(model);

                    if (progressPresenter.IsEmpty() && GetBusyState() == BusyState.Loading)
                    {
                        UpdateState(BusyState.Ready);
                    }
                    if (failed && completed)
                    {
                        throw new OperationCanceledException();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the document's listed errors, prepares the describer and describes all servers
        /// with connection progress. The progress reset in the finally block runs whether or not
        /// describing threw, and any exception then reaches Run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<DocModel> BuildModelAsync(DataGeneratorDocument document, ITextCache cache)
        {
            ServiceManager.ErrorList.RemoveErrors(document.Moniker);

            var connections = document.Properties.Connections;
            if (treeGenerationController == null)
            {
                treeGenerationController =
                    new DescriberController(document.GetContainer(), cache);
                // The error handler is attached once, together with the describer, so errors are
                // not listed twice on later builds.
                treeGenerationController.ErrorOccurred += DescriberController_Error;
            }

            // Controllers are rebuilt each time, so added or removed connections take effect on
            // this build.
            treeGenerationController.CreateControllers(connections);

            var progress = progressPresenter.BeginConnections(connections);
            DocModel model;
            try
            {
                model = await treeGenerationController.DescribeServersAsync(document.GetIncludedItems(), progress);
            }
            finally
            {
                // A task still recorded as running after the describe means it failed, so the
                // error list is brought forward.
                if (progressPresenter.HasRunningTask(null))
                {
                    ActivateErrorListPanel();
                }
                progressPresenter.ResetProgress();
            }

            return model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnEditConnections(DataGeneratorDocument changedDocument)
        {
            // A null payload means this document; events for other documents are ignored.
            if (changedDocument is not null && changedDocument != document)
            {
                return;
            }

            var connectionPresenter = ConnectionSelectionViewModel.Create(ServiceManager.GetContainer(document.GetProviderId()),
                document.Properties != null ? document.Properties.Connections : null);
            var connectionsForm = new SelectConnectionForm(connectionPresenter, document);
            // Any result other than Cancel applies the selection.
            if (connectionsForm.ShowDialog(ServiceManager.MainWindow) != DialogResult.Cancel)
            {
                var connections = connectionPresenter.GetDataConnections();
                // The first selection creates the properties with no generation options and names
                // the file from the chosen servers, but only when at least one was chosen, because
                // GetMoniker needs a non-empty list.
                if (document.Properties == null)
                {
                    InitProperties(connections, null);
                    if (connections.Any())
                    {
                        document.UpdateFileName(GetMoniker(connections));
                    }
                }
                else
                {
                    // Servers added or taken away change what the file holds.
                    if (!new HashSet<IDataConnection>(connections).SetEquals(document.Properties.Connections))
                    {
                        document.SetModified(true);
                    }
                    // Reached whenever the dialog is accepted, even when the set is unchanged. The
                    // call starts ResetAsync, so accepting always rebuilds.
                    InitProperties(connectionPresenter.GetDataConnections(), document.Properties.GetGenerationOptions());
                }
            }

            // Set as soon as the dialog closes. Run's finally block sets the state again when the
            // rebuild ends.
            if (document.Properties != null && document.Properties.Connections.Length != 0)
            {
                UpdateState(BusyState.Ready);
                return;
            }

            UpdateState(BusyState.Finished);
        }

        /// <summary>
        /// Fire-and-forget. When busy, it cancels running work and waits before clearing the tree's
        /// enabled flag and the preview, then rebuilds without renaming the file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void ResetAsync()
        {
            if (IsBusy())
            {
                await PrepareGeneration(true);
            }
            treeViewPresenter.SetTreeEnabled(false);
            htmlPresenter.Reset();
            Run(null, false);
        }

        /// <summary>
        /// Like ResetAsync, but the preview is kept. The given database names are preselected in
        /// the tree, and the file is renamed from the connections after the build.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void LoadDatabases(string[] initialDatabases = null)
        {
            if (IsBusy())
            {
                await PrepareGeneration(true);
            }
            treeViewPresenter.SetTreeEnabled(false);
            Run(initialDatabases, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetStyle(string style)
        {
            // For example, style "flat" is stored as "bootstrap/flat.css". The invariant culture
            // keeps the path the same on every locale, and the preview re-renders with it.
            document.GetGenerationModel().Style = string.Format(CultureInfo.InvariantCulture, "bootstrap/{0}.css", style);
            document.SetModified(true);
            htmlPresenter.RefreshModel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void GenerateDocumentationAsync()
        {
            // Options disables every action and the tree while the dialog is open.
            UpdateState(BusyState.Options);
            GenerateDocumentationDialog optionsForm = new GenerateDocumentationDialog();
            optionsForm.SetPresenter(new DocumenterViewModel(document));

            if (optionsForm.ShowDialog() == DialogResult.OK)
            {
                DocumentExporter exporter = new DocumentExporter(GetContainer());

                // Only changes reported by the dialog's view model mark the document modified.
                if (optionsForm.GetPresenter().GetHasChanges())
                {
                    document.SetModified(true);
                }

                // The export covers the databases chosen in the current model.
                var chosenDatabases = DocModelUtils.GetDatabasesForDocumentation(document.Model);

                try
                {
                    var progress = progressPresenter.BeginDocumentation(chosenDatabases);
                    await exporter.GenerateDocumentationAsync(document, treeGenerationController, progress);
                }
                catch (OperationCanceledException)
                {
                    // The Canceled state disables every action. The exception is not rethrown, as
                    // nothing awaits this async void method.
                    UpdateState(BusyState.Canceled);
                }
                catch (Exception exception)
                {
                    // Any other failure goes to the error list, as the describer's errors do.
                    DescriberController_Error(this, new EventArgs<Exception>(exception));
                }
                finally
                {
                    // Runs after success, cancellation or failure: failed tasks bring the error
                    // list forward and the documentation progress is completed.
                    if (progressPresenter != null)
                    {
                        if (progressPresenter.HasRunningTask(null))
                        {
                            ActivateErrorListPanel();
                        }
                        progressPresenter.CompleteDocumentation();
                    }
                }
            }
            else
            {
                // Closing the dialog without OK restores the actions.
                UpdateState(BusyState.Ready);
            }
        }

        /// <summary>
        /// The state is stored before the switch, so an unknown value is kept even though it throws
        /// NotSupportedException. The actions view must be set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateState(BusyState state)
        {
            SetBusyState(state);
            switch (state)
            {
                case BusyState.Ready:
                    // Generate is offered only when nothing is loading and at least one server is
                    // included; style changes are allowed only when nothing is busy.
                    GetActionsView().SetGenerateEnabled(HasPendingChanges());
                    GetActionsView().SetRefreshEnabled(true);
                    GetActionsView().SetAddConnectionEnabled(true);
                    GetActionsView().SetStyleEnabled(progressPresenter != null && !progressPresenter.IsBusy());
                    if (treeViewPresenter != null)
                    {
                        treeViewPresenter.SetTreeEnabled(true);
                    }
                    break;
                case BusyState.Canceled:
                    GetActionsView().SetGenerateEnabled(false);
                    GetActionsView().SetRefreshEnabled(false);
                    GetActionsView().SetAddConnectionEnabled(false);
                    GetActionsView().SetStyleEnabled(false);
                    if (treeViewPresenter != null)
                    {
                        treeViewPresenter.SetTreeEnabled(false);
                    }
                    if (htmlPresenter != null)
                    {
                        // Canceled also clears the preview.
                        htmlPresenter.Reset();
                    }
                    break;
                // Building and Options lock every action and the tree.
                case BusyState.Building:
                case BusyState.Options:
                    GetActionsView().SetGenerateEnabled(false);
                    GetActionsView().SetRefreshEnabled(false);
                    GetActionsView().SetAddConnectionEnabled(false);
                    GetActionsView().SetStyleEnabled(false);
                    if (treeViewPresenter != null)
                    {
                        treeViewPresenter.SetTreeEnabled(false);
                    }
                    break;
                case BusyState.Loading:
                    // While models load, the tree and style stay usable, so the user can browse
                    // during a load.
                    GetActionsView().SetGenerateEnabled(HasPendingChanges());
                    GetActionsView().SetRefreshEnabled(false);
                    GetActionsView().SetAddConnectionEnabled(false);
                    GetActionsView().SetStyleEnabled(true);
                    if (treeViewPresenter != null)
                    {
                        treeViewPresenter.SetTreeEnabled(true);
                    }
                    break;
                case BusyState.Finished:
                    // Finished leaves only adding a connection enabled.
                    GetActionsView().SetGenerateEnabled(false);
                    GetActionsView().SetRefreshEnabled(false);
                    GetActionsView().SetAddConnectionEnabled(true);
                    GetActionsView().SetStyleEnabled(false);
                    if (treeViewPresenter != null)
                    {
                        treeViewPresenter.SetTreeEnabled(false);
                    }
                    break;
                default:
                    throw new NotSupportedException("Unknown state.");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void NotifyChanged() => GetEventAggregator().GetEvent<ObjectEvent>().Publish(null);

        /// <summary>
        /// Cancels all progress, then polls IsBusy at most 20 times, each 500 ms apart, which is
        /// about ten seconds. It returns after that even if work is still busy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task PrepareGeneration(bool updateState = true)
        {
            if (updateState)
            {
                UpdateState(BusyState.Canceled);
            }
            if (progressPresenter != null)
            {
                progressPresenter.CancelAllProgress();
            }

            for (int n = 0; IsBusy() && n < 20; n++)
            {
                // The sleep runs in a task, so the caller's thread is not blocked while waiting.
                await Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(500);
                });
            }
        }

        /// <summary>
        /// Passes false so no view state is touched during teardown. It releases the describer,
        /// progress presenter, preview and text cache in that order and nulls each one, so later
        /// calls see them as absent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void DisposeAfterCancellation()
        {
            if (IsBusy())
            {
                await PrepareGeneration(false);
            }
            Tracer.WriteInfoLine("DisposeAfterCancellation");
            if (treeGenerationController != null)
            {
                treeGenerationController.DisposeControllers();
                treeGenerationController = null;
            }
            if (progressPresenter != null)
            {
                progressPresenter.Dispose();
                progressPresenter = null;
            }
            if (htmlPresenter != null)
            {
                htmlPresenter.Dispose();
                htmlPresenter = null;
            }
            if (textCache is not null)
            {
                textCache.Clear();
                textCache = null;
            }
        }

        /// <summary>
        /// If the selected node's model still has a progress entry, that progress is shown;
        /// otherwise the progress panel is hidden and the model is previewed. The progress
        /// presenter must already exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TreeViewPresenter_AfterCheckNode(TreeNodeViewModel node)
        {
            TreeNodeViewModel node1 = node;
            if (node1 == null)
            {
                return;
            }

            DocModel model = node1.DocModel;
            if (progressPresenter.ContainsProgressFor(model))
            {
                progressPresenter.ShowProgressFor(model);
                return;
            }

            progressPresenter.Hide();
            htmlPresenter.Model = model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TreeViewPresenter_TreeNodesUpdated(IEnumerable<TreeNodeViewModel> nodes)
        {
            // The first node in the payload is the one whose check changed; an empty payload is
            // ignored.
            var modifiedNode = nodes.FirstOrDefault();
            if (modifiedNode == null) {
                return;
            }

            // An indeterminate state counts as checked.
            foreach (var tree in nodes) { tree.Checked = tree.CheckState != CheckState.Unchecked; }

            // Clears the node's own entry and every key that starts with its uid, then stores the
            // node's new flag. When the node is checked, each node under its Databases lists is
            // also added as true. Unchecking stores only the node's own false entry.
            document.GetIncludedItems().Remove(modifiedNode.Uid);

            foreach (var uid in StringListExtensions.FilterKeysByPrefix(document.GetIncludedItems(), modifiedNode.Uid))
            {
                document.GetIncludedItems().Remove(uid);
            }

            var isModified = modifiedNode.CheckState == CheckState.Checked;
            document.GetIncludedItems().Add(modifiedNode.Uid, isModified);
            if (isModified)
            {
                foreach (var child in GetChildNodes(modifiedNode))
                {
                    document.GetIncludedItems().Add(child.Uid, isModified);
                }
            }

            document.SetModified(true);

            // With no load pending, Ready re-evaluates whether Generate can be offered for the new
            // selection.
            if (progressPresenter != null && progressPresenter.IsEmpty())
            {
                UpdateState(BusyState.Ready);
            }
        }

        /// <summary>
        /// Lazy iterator that returns database nodes in three cases: under each server of the
        /// Servers list, under one server, or under one Databases list. Child nodes that are not
        /// Databases lists are skipped, and any other node kind yields nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<TreeNodeViewModel> GetChildNodes(TreeNodeViewModel node)
        {
            if (node.DocModel.ObjectType == "List" && node.DocModel.Name == "Servers")
            {
                foreach (TreeNodeViewModel serverNode in node.Nodes)
                {
                    foreach (TreeNodeViewModel childNode in serverNode.Nodes)
                    {
                        if (!IsDatabase(childNode))
                        {
                            continue;
                        }
                        foreach (TreeNodeViewModel databaseNode in childNode.Nodes)
                        {
                            yield return databaseNode;
                        }
                    }
                }
            }
            else if (node.DocModel.ObjectType == "Server")
            {
                foreach (TreeNodeViewModel childNode in node.Nodes)
                {
                    if (!IsDatabase(childNode))
                    {
                        continue;
                    }
                    foreach (TreeNodeViewModel databaseNode in childNode.Nodes)
                    {
                        yield return databaseNode;
                    }
                }
            }
            else if (IsDatabase(node))
            {
                foreach (TreeNodeViewModel databaseNode in node.Nodes)
                {
                    yield return databaseNode;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsDatabase(TreeNodeViewModel node)
        {
            // True for the Databases list node itself, not for a single database.
            return node.DocModel.ObjectType == "List" && node.DocModel.Name == "Databases";
        }

        /// <summary>
        /// Walks from the node up through its parents, and the first one with a stored flag
        /// decides. A flag of true gives false, a flag of false gives true, and no flag anywhere
        /// gives true. For example, a node with no entry under a parent flagged false returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsInitiallyEnabled(TreeNodeViewModel node)
        {
            for (TreeNodeViewModel n = node; n != null; n = n.Parent)
            {
                switch (document.GetIncludedItems().GetFlag(n.Uid))
                {
                    case true:
                        return false;
                    case false:
                        return true;
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasPendingChanges()
        {
            // No model or no progress presenter means nothing to generate, and nothing counts as
            // pending while work is busy.
            if (progressPresenter == null || document.Model == null)
            {
                return false;
            }

            if (progressPresenter.IsBusy())
            {
                return false;
            }

            // Every server in the model's Servers member is cast to IIncludable, so a member that
            // does not implement it throws.
            return document.Model.GetMemberValue<IEnumerable<IDocModel>>("Servers").Any(p => ((IIncludable)p).Included);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitProperties(IEnumerable<IDataConnection> connections, GenerationOptions options = null)
        {
            // The properties are replaced as a whole and a rebuild is started without waiting for
            // it.
            document.Properties = new DocumenterProperties(connections, options);
            ResetAsync();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMessage(string text)
        {
            // Shows MessageEvent text in the tree's status area; the tree presenter must exist.
            treeViewPresenter.SetStatusText(text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ConfirmConnectionRemoving(string message)
        {
            StringBuilder errorText = new StringBuilder(128)
                .AppendFormat(DocumenterSR.ConnectionIsUsedInDocument, document.Name)
                .AppendLine()
                .Append(message);
            // The buttons are Yes and No with Yes as the default, so only a returned index of 0
            // counts as confirmation.
            var result = ServiceManager.Messages.ShowMessage(null,
                errorText.ToString(), ServiceManager.Messages.DefaultCaption,
                new[] { GlossaryRes.YesButton, GlossaryRes.NoButton }, 0, 0, MessageIcon.Warning);
            return result == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ServiceManager_ServiceCreated(Guid serviceType, object service)
        {
            // Only the connection service matters; the handler detaches itself once it has hooked
            // the removal events.
            if (service is IDataConnectionService dcs)
            {
                dcs.ConnectionRemoving += DataConnectionService_ConnectionRemoving;
                dcs.ConnectionRemoved += DataConnectionService_ConnectionRemoved;
                ServiceManager.ServiceCreated -= ServiceManager_ServiceCreated;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void DataConnectionService_ConnectionRemoving(object sender, DataConnectionEventArgs e)
        {
            // Asks only when a connection of this document is being removed while work is running.
            // The question is asked before any await, so e.Cancel is set while the raiser is still
            // in the handler. Answering Yes cancels and waits for running work, and the loop goes
            // on after that wait.
            if (document.Properties != null)
            {
                var connections = document.Properties.Connections;
                for (int i = 0; i < connections.Length; i++)
                {
                    var connection = connections[i];
                    if (e.Connections.Contains(connection) && IsBusy())
                    {
                        if (!ConfirmConnectionRemoving(DocumenterSR.ContinueRemovingConnection))
                        {
                            e.Cancel = true;
                            return;
                        }
                        if (IsBusy())
                        {
                            await PrepareGeneration(true);
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DataConnectionService_ConnectionRemoved(object sender, DataConnectionEventArgs e)
        {
            IDataConnection dataConnection = e.Connection;
            // Ignores removals when the document has no properties, is already disposed, or does
            // not use the removed connection.
            if (document.Properties == null)
            {
                return;
            }

            if (document.IsDisposed())
            {
                return;
            }
            var collection = new List<IDataConnection>(document.Properties.Connections);
            if (!collection.Remove(dataConnection))
            {
                return;
            }

            // Removing the last connection empties the tree and preview and closes the document
            // without asking to save.
            if (collection.Count == 0)
            {
                document.Properties = null;
                htmlPresenter.Reset();
                treeViewPresenter.ClearTree();
                UpdateState(BusyState.Finished);
                ServiceManager.Documents.CloseDocument(document, SaveOptions.NoPrompt);
                return;
            }

            // For example, with two connections and one removed, the remaining one is kept with
            // the same generation options and the model is rebuilt.
            InitProperties(collection, document.Properties.GetGenerationOptions());

            if (document.Properties != null && document.Properties.Connections.Length != 0)
            {
                UpdateState(BusyState.Ready);
                return;
            }

            UpdateState(BusyState.Finished);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void Run(string[] initialDatabases = null, bool setDocumentMoniker = false)
        {
            // Building locks the UI; the finally block always replaces this state, including on
            // the early return below.
            UpdateState(BusyState.Building);
            try
            {
                if (textCache is null)
                {
                    textCache = new TextCache();
                }

                // With no connections, loading stops here; the finally block still sets the state.
                if (document.Properties == null || document.Properties.Connections.Length == 0)
                {
                    return;
                }

                if (progressPresenter == null)
                {
                    // Created once, bound to the preview and this aggregator, so progress events
                    // reach the handlers subscribed in the constructor.
                    progressPresenter = new DocumenterProgressPresenter(htmlPresenter, GetEventAggregator());
                }

                document.Model = await BuildModelAsync(document, textCache);

                // An empty title is filled from the first server object in the model's Servers
                // member, then, if still empty, from the first connection's name.
                if (string.IsNullOrEmpty(document.GetGenerationModel().Title))
                {
                    var members = document.Model.Members;
                    if (members != null && members.Count() > 0)
                    {
                        var servers = (DocModelCollection)document.Model.Members.FirstOrDefault(p => p.Name == "Servers")?.Value;
                        document.GetGenerationModel().Title = servers.Objects.FirstOrDefault()?.Name;
                    }
                }
                if (string.IsNullOrEmpty(document.GetGenerationModel().Title))
                {
                    var connection = document.Properties.Connections.First();
                    document.GetGenerationModel().Title = connection.Name;
                }

                treeViewPresenter.LoadTree(document.Model, document.Properties.Connections, initialDatabases);
                // The caption is the style's file name without folder or extension, for example
                // "bootstrap/flat.css" becomes "flat".
                GetActionsView().SetStyleCaption(Path.GetFileNameWithoutExtension(document.GetGenerationModel().Style));

                // With preselected databases, the tree's checked nodes are written into the
                // included items under their uids.
                if (initialDatabases != null)
                {
                    foreach (var n in treeViewPresenter.GetCheckedNodes())
                    {
                        document.GetIncludedItems().Add(UidHelper.CreateUid(n.DocModel), n.Checked);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // Chooses Ready only when the tree is enabled and a model exists, otherwise
                // Finished. This also runs when no connections are set.
                UpdateState(treeViewPresenter != null && treeViewPresenter.GetTreeEnabled() && document.Model != null
                    ? BusyState.Ready
                    : BusyState.Finished);

                // Runs in the finally block, so the file is renamed even when the build was
                // cancelled, as long as connections exist.
                if (setDocumentMoniker && document.Properties != null && document.Properties.Connections.Any())
                {
                    document.UpdateFileName(GetMoniker(document.Properties.Connections));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStatusChanged(object payload)
        {
            // The payload is ignored. Re-showing the tree's selected model also recomputes the
            // busy state through ShowModel.
            ShowModel(treeViewPresenter.SelectedDocModel());
        }

        /// <summary>
        /// Joins each server's name, taken from its ServerName property when supported and
        /// otherwise from the connection name, then drops the trailing separator. For example,
        /// servers A and B give "A_B" before the extension is applied. An empty list makes the
        /// removal throw, so callers check for connections first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetMoniker(IEnumerable<IDataConnection> connections)
        {
            var sb = new StringBuilder(20);
            foreach (IDataConnection dataConnection in connections)
            {
                var serverInformation = dataConnection.ConnectionSupport.ServerInformation;
                var serverName =
                    serverInformation.IsPropertySupported("ServerName")
                    ? (string)serverInformation.GetProperty("ServerName")
                    : dataConnection.Name;
                sb.Append(serverName).Append("_");
            }
            sb.Remove(sb.Length - 1, 1);
            return DocumentUtils.GenerateMoniker(sb.ToString(), ".ddoc");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DescriberController_Error(object sender, EventArgs<Exception> e)
        {
            Tracer.WriteException(e.Value);
            // Errors are tagged with this document's moniker, so BuildModelAsync clears them on
            // the next build.
            ServiceManager.ErrorList.Add(new ShellError(ErrorCategory.Error, e.Value)
            {
                ErrorProvider = document,
                Moniker = document.Moniker
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveDatabaseErrors(string databaseName)
        {
            // Removes only shell errors that wrap a documenter exception for exactly this database
            // name, using a case-sensitive ordinal match; all other errors stay.
            ServiceManager.ErrorList.RemoveErrors(new Predicate<IError>(error =>
            {
                var shellError = error as ShellError;
                if (shellError == null)
                {
                    return false;
                }

                var exception = shellError.GetException() as DocumenterException;
                if (exception == null)
                {
                    return false;
                }

                return string.Equals(databaseName, exception.DatabaseName, StringComparison.Ordinal);
            }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActivateErrorListPanel()
        {
            // Skipped when there is no error list window or the shell is unloading.
            if (ServiceManager.ErrorList.Window != null && !ServiceManager.IsUnloading)
            {
                ServiceManager.ErrorList.Window.Activate();
            }
        }

        #endregion
    }
}
