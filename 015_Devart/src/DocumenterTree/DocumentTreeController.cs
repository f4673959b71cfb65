/*
 * Builds and shows the documentation tree, then keeps it in step as database branches load and
 * nodes are checked. LoadTree rebuilds the tree, sets each server's icon from its connection's
 * category image, and restores the previous selection. LoadNodeAsync fills a database branch after
 * its data loads, using _nodesCache to tell whether the load still applies. NavigateToNode stores
 * a target that is not yet loaded in _navigateToUid, and LoadNodeAsync visits it when the branch
 * arrives. Check changes are gathered by QueueCheckedNode and published together from a one-shot
 * timer.
 */
namespace DocumenterTree
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Timers;
  using DocumenterPresentation;
  using Devart.SytaTor;
  using Devart.SytaTor.Documenter;
  using Devart.SytaTor.Documenter.ViewModel;
  using Devart.SytaTor.Documenter.Views;
  using Devart.Shell;
  using Documenter.Events.TreeNodes;
  using Documenter.Events.TreeNodeSelection;

  internal class DocumentTreeController : IDisposable
  {
    #region Fields
    private TreeView _treeView;
    private RootPresenter _autoGeneratePresenter;
    private List<TreeNodeViewModel> _nodesCache;
    private TreeViewModel _tree;
    private IIocContainer _iocContainer;
    private string _navigateToUid;
    /// <summary>
    /// One-shot 10 ms timer; its Elapsed is raised through ServiceManager.SyncInvoke, so the
    /// batched publish and ShowModel run there and not on a pool thread.
    /// </summary>
    private Timer _delayedEventsTimer;
    /// <summary>
    /// Nodes whose check state changed since the last publish; InvokeTreeNodeChengedEvents empties
    /// it.
    /// </summary>
    private List<TreeNodeViewModel> _changedNodes = new List<TreeNodeViewModel>();
    #endregion

    #region Ctors
    public DocumentTreeController(IIocContainer container, TreeView treeView, RootPresenter autoGeneratePresenter)
    {
      _iocContainer = container;
      _treeView = treeView;
      _autoGeneratePresenter = autoGeneratePresenter;
      _nodesCache = new List<TreeNodeViewModel>();
      _delayedEventsTimer = new Timer(10.0D);
      _delayedEventsTimer.AutoReset = false;
      _delayedEventsTimer.SynchronizingObject = ServiceManager.SyncInvoke;
      _delayedEventsTimer.Elapsed += new ElapsedEventHandler(InvokeTreeNodeChengedEvents);
    }
    #endregion

    #region IDisposable Members
    public void Dispose()
    {
      // Stopping before disposing keeps a pending Elapsed from firing; nulling the field makes a
      // second Dispose do nothing through the null-conditional calls.
      _delayedEventsTimer?.Stop();
      _delayedEventsTimer?.Dispose();
      _delayedEventsTimer = null;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets DocModel of selected TreeNode
    /// </summary>
    public DocModel SelectedDocModel()
    {
      // Returns null when no node is selected.
      if ( _treeView.SelectedNode != null )
        return _treeView.SelectedNode.DocModel;
      return null;
    }

    public bool GetTreeEnabled()
    {
      return _treeView.Enabled;
    }

    public void SetTreeEnabled(bool value)
    {
      _treeView.Enabled = value;
    }

    /// <summary>
    /// The status of the document's last message, kept as the tree view's text.
    /// </summary>
    public void SetStatusText(string text)
    {
      _treeView.Text = text;
    }
    #endregion
    #region Methods

    public void LoadTree(DocModel coverPage, IDataConnection[] connections, string[] preselectedDbNames)
    {
      // Taken before the rebuild so the selection can be restored afterwards. GetUid lifts a deep
      // node to its enclosing database or group node, so selection comes back at that level.
      string selectedNodeUid = GetUid(_treeView.SelectedNode);

      // Any database load still in flight will no longer find its entry here, so it cancels
      // instead of writing into the old tree.
      _nodesCache.Clear();

      IDocumentTreeBuilder builder = _iocContainer.Resolve<IDocumentTreeBuilder>();
      _tree = builder.Build(coverPage, preselectedDbNames);

      if ( _tree.Servers != null )
      {
        ICategoryImageProvider imageProvider = ServiceManager.GetService<ICategoryService>().GetCategoryImageProvider(_iocContainer.Id);
        IImageCollection imageCollection = imageProvider.GetImageList();
        _treeView.SetStateImageList(imageCollection.Images);

        foreach ( var serverNode in _tree.Servers )
        {
          string connectionId = serverNode.DocModel.GetPropertyValue<string>("ConnectionName");
          foreach ( IDataConnection conn in connections )
          {
            if ( conn.Id.Equals(connectionId) )
            {
              System.Drawing.Image connImage = imageProvider.GetImage(conn.CategoryId);
              if ( connImage == null )
                break;
              for ( int i = 0; i < imageCollection.Count; i++ )
              {
                // Matched by reference, so the icon is found only when the provider returns the
                // same Image instance that the list holds. A connection without an image, or whose
                // image is not in the list, leaves StateImageIndex unchanged.
                if ( ReferenceEquals(connImage, imageCollection[i]) )
                {
                  serverNode.StateImageIndex = i;
                  break;
                }
              }

              break;
            }
          }
        }
      }

      _treeView.Show(_tree);
      _treeView.Expand();

      // A tree with no servers is shown but disabled.
      SetTreeEnabled(_tree.Servers != null);

      if ( _tree.Servers != null )
      {
        if ( !String.IsNullOrEmpty(selectedNodeUid) )
          NavigateToNode(selectedNodeUid);

        // Runs after the previous selection is restored, so the first checked Database node, found
        // depth-first, becomes the selection.
        if ( preselectedDbNames != null && preselectedDbNames.Length > 0 )
        {
          TreeNodeViewModel db1;
          GetFirstCheckedDBNode(_tree.Servers.ToList(), out db1, DbObjectType.Database);
          NavigateToNode(db1.Uid);
        }
      }
    }

    /// <summary>
    /// Returns the checked nodes of all servers
    /// </summary>
    public IEnumerable<TreeNodeViewModel> GetCheckedNodes()
    {
      // Before the first LoadTree there is no tree, so an empty sequence is returned.
      if ( _tree == null )
        return Enumerable.Empty<TreeNodeViewModel>();
      return GetCheckedNodes(_tree.Servers);
    }

    public async void LoadNodeAsync(TreeNodeViewModel node)
    {
      // The node is cached by its uid for the whole load; ClearTree or LoadTree clearing the cache
      // is what turns a late result into a cancellation.
      node.BeginWaiting();
      _nodesCache.Add(node);

      TreeNodeViewModel newNode = null;
      DocModel docModel = node.DocModel;
      try
      {
        await _autoGeneratePresenter.LoadDatabaseAsync(docModel);

        if ( _treeView.IsDisposed )
        {
          throw new OperationCanceledException();
        }

        IDatabaseTreeBuilder builder = _iocContainer.Resolve<IDatabaseTreeBuilder>();
        int cachedIndex = FindCachedNodeIndex(docModel);
        // The entry is gone because the tree was cleared or rebuilt meanwhile, so the result is
        // dropped.
        if ( cachedIndex < 0 )
        {
          throw new OperationCanceledException();
        }
        // The branch is built into the cached instance with this uid, which is the first match and
        // need not be the node passed in.
        newNode = _nodesCache[cachedIndex];
        builder.Build(newNode, docModel);
      }
      catch ( OperationCanceledException )
      {
        // On cancellation CancelWaiting runs first, then the finally block runs EndWaiting, and
        // the method returns without showing anything.
        node.CancelWaiting();
        return;
      }
      finally
      {
        // The cache entry is removed on success, on cancellation and on any other exception alike.
        if ( _nodesCache.Count > 0 )
        {
          int nodeIndex = FindCachedNodeIndex(docModel);
          if ( nodeIndex >= 0 )
          {
            if ( newNode == null )
              newNode = _nodesCache[nodeIndex];
            _nodesCache.RemoveAt(nodeIndex);
          }
        }
        node.EndWaiting();
      }

      _treeView.Show(newNode)
;
      // A navigation that waited for this branch takes priority; otherwise the model is refreshed
      // only if the loaded node is still the one selected.
      if ( !String.IsNullOrEmpty(_navigateToUid) )
      {
        NavigateToNode(_navigateToUid);
        _navigateToUid = String.Empty;
      }
      else if ( _treeView.SelectedNode == newNode )
      {
        _autoGeneratePresenter.ShowModel(docModel);
      }
    }

    public void ClearTree()
    {
      _nodesCache.Clear();
      _treeView.ResetTree();
    }

    public void NavigateToNode(string uid)
    {
      // This uid is not searched in the tree; it is redirected to the cover page's uid.
      if ( uid == "Root[Project]" )
      {
        _treeView.NavigateToNode(_tree.CoverPage.Uid);
        return;
      }

      // When the target is not found, the selected node is expanded. That starts loading its
      // children, and the uid is kept so LoadNodeAsync can navigate once they are loaded.
      if ( !_treeView.NavigateToNode(uid) && _treeView.SelectedNode.CanHaveNodes )
      {
        _treeView.SelectedNode.ExpandNode();
        _navigateToUid = uid;
      }
    }

    public bool TryValidateDocModel(TreeNodeViewModel node, out string errorMessage)
    {
      // DocModelUtils is resolved from the container on each call.
      DocModelUtils docModelUtils = _iocContainer.Resolve<DocModelUtils>();
      return docModelUtils.IsValidDocModel(node.DocModel, out errorMessage);
    }

    /// <summary>
    /// Update icon for node when connection is changed.
    /// </summary>
    public void UpdateStateImage(IDataConnection conn)
    {
      if ( _tree == null || _tree.Servers == null )
        return;

      ICategoryImageProvider imageProvider = ServiceManager.GetService<ICategoryService>().GetCategoryImageProvider(_iocContainer.Id);

      foreach ( var serverNode in _tree.Servers )
      {
        string connectionId = serverNode.DocModel.GetPropertyValue<string>("ConnectionName");
        // Only the first server bound to the connection is updated. Unlike LoadTree, a missing
        // category image clears the icon by setting -1.
        if ( conn.Id.Equals(connectionId) )
        {
          System.Drawing.Image connImage = imageProvider.GetImage(conn.CategoryId);
          if ( connImage == null )
          {
            serverNode.StateImageIndex = -1;
            break;
          }

          IImageCollection imageCollection = imageProvider.GetImageList();
          for ( int i = 0; i < imageCollection.Count; i++ )
          {
            if ( ReferenceEquals(connImage, imageCollection[i]) )
            {
              serverNode.StateImageIndex = i;
              break;
            }
          }

          break;
        }
      }
    }

    public void PublishSelectedNode()
    {
      // Publishes the current selection as it stands, which is null when nothing is selected.
      _autoGeneratePresenter.GetEventAggregator().GetEvent<TreeNodeEvent>().Publish(_treeView.SelectedNode);
    }

    /// <summary>
    /// If event is going to be raised too frequently or from 
    /// a thread, that is not a UI thread, target method will be
    /// the source of errors.
    /// That method collects all changed objects first and then
    /// raises only one event with all of them.
    /// It executes in a UI thread and only when the last changed object
    /// is selected
    /// </summary>
    public void QueueCheckedNode(TreeNodeViewModel node)
    {
      // Each change is queued, but only a change to the selected node starts the timer. Changes to
      // other nodes wait until the selected node changes.
      _changedNodes.Add(node);
      if ( ReferenceEquals(node, _treeView.SelectedNode) )
        _delayedEventsTimer.Start();
    }

    #endregion

    #region Helpers

    private string GetUid(TreeNodeViewModel docModel)
    {
      if ( docModel == null )
        return null;

      // These node kinds are returned as they are; any other node is mapped through its model's
      // owner chain.
      if ( String.Equals(docModel.Uid, "Root[Project]") ||
           String.Equals(docModel.DocModel.Name, "SystemDatabases") ||
           String.Equals(docModel.DocModel.Name, "UserDatabases") ||
           String.Equals(docModel.DocModel.ObjectType, "Server") ||
           String.Equals(docModel.DocModel.ObjectType, "Database") )
      {
        return docModel.Uid;
      }

      return GetUid(docModel.DocModel);
    }

    private string GetUid(IDocModel model)
    {
      // Walks up owners until a Database model or the top-most model. For example, a column under
      // a table under a database yields that database's uid.
      if ( (model.Owner == null) || (String.Equals(model.ObjectType, "Database")) )
        return UidHelper.CreateUid(model);

      return GetUid(model.Owner);
    }

    private int FindCachedNodeIndex(DocModel model)
    {
      string uid = UidHelper.CreateUid(model);
      for ( int i = 0; i < _nodesCache.Count; i++ )
      {
        if ( String.Equals(_nodesCache[i].Uid, uid, StringComparison.Ordinal) )
          return i;
      }
      // -1 means no load is registered for this model; uids are compared ordinally.
      return -1;
    }

    private List<TreeNodeViewModel> GetCheckedNodes(IEnumerable<TreeNodeViewModel> nodes)
    {
      var result = new List<TreeNodeViewModel>();
      foreach ( var node in nodes )
      {
        // Servers themselves are never returned, only their checked descendants. A server with at
        // least one is marked Included, and a server with none keeps its Included value.
        if ( !node.HasNodes )
          continue;
        var checkedNodesMap = new List<TreeNodeViewModel>();
        MapCheckedNodes(node.Nodes, checkedNodesMap);
        if ( checkedNodesMap.Count > 0 )
        {
          node.DocModel.Included = true;
          result.AddRange(checkedNodesMap);
        }
      }
      return result;
    }

    private void MapCheckedNodes(List<TreeNodeViewModel> nodes, List<TreeNodeViewModel> map)
    {
      int count = nodes.Count;
      // Pre-order walk: a checked node and its checked descendants are all added, and children of
      // unchecked nodes are searched too.
      for ( int i = 0; i < count; i++ )
      {
        TreeNodeViewModel node = nodes[i];
        if ( node.Checked )
          map.Add(node);
        if ( node.HasNodes )
          MapCheckedNodes(node.Nodes, map);
      }
    }

    private void InvokeTreeNodeChengedEvents(object sender, ElapsedEventArgs e)
    {
      // All queued changes go out as one event, then the queue is emptied and the selected node's
      // model is shown again.
      _autoGeneratePresenter.GetEventAggregator().GetEvent<TreeNodesEvent>().Publish(_changedNodes);
      _changedNodes.Clear();
      _autoGeneratePresenter.ShowModel(_treeView.SelectedNode.DocModel);
      _delayedEventsTimer.Stop();
    }

    private void GetFirstCheckedDBNode(List<TreeNodeViewModel> nodes, out TreeNodeViewModel nodeFound,
      DbObjectType objectType)
    {
      int i = -1;
      nodeFound = null;
      int count = nodes?.Count ?? 0;
      // Depth-first and stops at the first hit. A checked node of the wanted type is not searched
      // further, and every other node's children are searched. A null list is treated as empty.
      while ( ++i < count && nodeFound == null )
      {
        if ( nodes[i].Checked && nodes[i].DocModel.ObjectType == objectType.ToString() )
        {
          nodeFound = nodes[i];
          continue;
        }

        GetFirstCheckedDBNode(nodes[i].Nodes, out nodeFound, objectType);
      }
    }
    #endregion
  }
}
