/*
 * Builds a two-level tree of database connections and their databases, and drives a DevExpress
 * TreeList from it. Fill rebuilds an observable list of ConnectionItem roots from the connection
 * service. A PopulateHandler attached to the TreeList mirrors that list into root nodes, and loads
 * a connection's databases in the background when its node is expanded, keeping a stub child in
 * place while the load runs. Each node's row holds the Item itself, which PopulateHandler reads
 * back for expand, collapse and menu decisions and DecoratorImpl reads for the state image.
 * AsConnectionDatabaseName turns a database leaf back into its connection and name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraTreeList.Nodes;
using Devart.ComponentModel;
using Devart.Shell;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.XtraTreeList;

namespace Devart.SytaTor.Copilot.ViewModel.Attach
{
  public class AttachDatabaseConnectionTreeViewModel : IEmptyViewStatusProvider
  {
    private readonly IIocContainer m_container;
    private readonly DecoratorImpl m_decorator;
    /// <summary>
    /// Root items shown in the tree; PopulateHandler observes this list through Data, and its count
    /// decides the empty-view message.
    /// </summary>
    private readonly ObservableCollection<ConnectionItem> m_observable;
    private static readonly Status s_noConnectionsStatus = new(StatusKind.Information, CopilotSR.NoConnectionsStatus);
    private static readonly Status s_noObjectsStatus = new(StatusKind.Information, CopilotSR.NoObjectsStatus);

    public AttachDatabaseConnectionTreeViewModel(IIocContainer container)
    {
      m_container = Argument.VerifyNotNull(container, nameof(container));
      m_observable = new ObservableCollection<ConnectionItem>();
      m_decorator = new DecoratorImpl();
    }

    #region Public

    public virtual ITreeNodeDecorator Decorator => m_decorator;

    public virtual INotifyCollectionChanged Data => m_observable;

    public IEmptyViewStatusProvider EmptyViewStatusProvider => this;

    /// <summary>
    /// Clear raises a Reset, which makes PopulateHandler drop every existing node, children
    /// included, before the fresh ConnectionItem roots are added.
    /// </summary>
    public void Fill()
    {
      m_observable.Clear();
      m_observable.AddRange(Connections());
    }

    /// <summary>
    /// Yields the connection and database name only for a database leaf; connection nodes and any
    /// other object give null.
    /// </summary>
    internal (IDataConnectionSupport connection, string name)? AsConnectionDatabaseName(object node)
    {
      if (node is not ConnectionDatabaseNameItem nameItem)
        return null;
      return (nameItem.Connection, nameItem.Database);
    }

    #endregion

    /// <summary>
    /// Lazily wraps each connection from the service in a new ConnectionItem, so each enumeration
    /// creates fresh items with nothing loaded.
    /// </summary>
    internal IEnumerable<ConnectionItem> Connections()
    {
      foreach (var connection in ServiceManager.GetService<IDataConnectionService>().GetConnections())
      {
        yield return new ConnectionItem(m_container, connection.ConnectionSupport);
      }
    }

    /// <summary>
    /// No roots means no connections at all, and roots with no visible nodes give the no-objects
    /// message; null means the tree has something to show. The view is cast to TreeList, so this
    /// provider expects a TreeList view.
    /// </summary>
    Status IEmptyViewStatusProvider.GetEmptyViewStatus(IDataView view)
    {
      if (m_observable.Count == 0)
        return s_noConnectionsStatus;

      if (((DevExpress.XtraTreeList.TreeList)view).VisibleNodesCount == 0)
        return s_noObjectsStatus;

      return null;
    }

    /// <summary>
    /// Subscribes to the data list and to the TreeList's expand, collapse and popup-menu events; it
    /// keeps no item state of its own and relies on each node's row value being its Item.
    /// </summary>
    internal class PopulateHandler
    {
      private readonly DTreeList m_container;

      public PopulateHandler(DTreeList treeList, INotifyCollectionChanged data)
      {
        m_container = treeList;
        data.CollectionChanged += OnDataChanged;

        treeList.BeforeExpand += OnBeforeExpand;
        treeList.BeforeCollapse += OnBeforeCollapse;
        treeList.PopupMenuShowing += OnPopupMenuShowing;
      }

      /// <summary>
      /// A Reset clears all nodes. Each added Item becomes a root node whose single cell value is
      /// the Item itself, with HasChildren taken from IsContainer so connections show an expand
      /// button before anything is loaded. A Remove throws NotSupportedException.
      /// </summary>
      private void OnDataChanged(object sender, NotifyCollectionChangedEventArgs args)
      {
        if (args.Action == NotifyCollectionChangedAction.Reset)
        {
          m_container.Nodes.Clear();
          return;
        }

        if (args.Action == NotifyCollectionChangedAction.Add)
        {
          foreach (Item item in args.NewItems)
          {
            m_container.AppendNode(new object[] { item }, (TreeListNode)null).HasChildren = item.IsContainer;
          }
        }
        else if (args.Action == NotifyCollectionChangedAction.Remove)
        {
          throw new NotSupportedException("Remove is not supported");
        }
      }

      private async void OnBeforeExpand(object sender, BeforeExpandEventArgs args)
      {
        var item = GetNodeItem(args.Node);
        // Refuses a second expand while this connection's load task is still running.
        if (item.IsLoading)
        {
          args.CanExpand = false;
          return;
        }
        if (!item.IsContainer)
          return;

        // Children already loaded; expand them as they are
        if (args.Node.Nodes.Count > 0)
          return;

        // Add stub node and expand the node to show expand button
        m_container.AppendNode(args.Node);
        // The stub keeps the node expandable during the await; finally deletes it whether the load
        // succeeds or fails.
        var stub = args.Node.Nodes[0];

        try
        {
          var items = await item.GetChildren();
          
          // The database leaves are appended between BeginUnboundLoad and EndUnboundLoad so the
          // tree is updated once for the whole batch.
          m_container.BeginUnboundLoad();
          foreach (var child in items)
            m_container.AppendNode(new object[] { child }, args.Node);
          m_container.EndUnboundLoad();
        }
        catch (DbException)
        {
          // On a database error the node is left collapsed and the exception propagates.
          args.Node.Expanded = false;
          throw;
        }
        finally
        {
          m_container.DeleteNode(stub);
          // Collapse and expand node to update view and
          // avoid empty space below the node
          m_container.Collapse(args.Node);
        }
        // Re-expanding raises BeforeExpand again, which now returns early because Nodes.Count is
        // above zero. For example, a connection with 3 databases ends up expanded with 3 leaves,
        // while one with none stays collapsed.
        if (args.Node.Nodes.Count > 0)
          args.Node.Expanded = true;
      }

      /// <summary>
      /// Collapsing is refused while children load, so the stub stays in place until the load
      /// finishes.
      /// </summary>
      private void OnBeforeCollapse(object sender, BeforeCollapseEventArgs args)
      {
        if (GetNodeItem(args.Node).IsLoading)
          args.CanCollapse = false;
      }

      private void OnPopupMenuShowing(object sender, PopupMenuShowingEventArgs args)
      {
        var node = args.HitInfo.Node;
        if (node != null)
        {
          var item = GetNodeItem(node);
          // Refresh is offered only on connection nodes that are not loading; the menu item's Tag
          // carries the node for the click handler.
          if (item != null && item.IsContainer && !item.IsLoading)
          {
            DXMenuItem menuItem = new()
            {
              BeginGroup = true,
              Caption = ShellSR.RefreshCmdText,
              Tag = args.HitInfo.Node
            };
            menuItem.ImageOptions.Image = ServiceManager.Images.GetImage(43);
            menuItem.Click += OnRefreshMenuItemClick;
            args.Menu.Items.Add(menuItem);
          }
        }


        // Hides the built-in expand-column entry, found by its TreeListStringId tag, on every
        // popup.
        var expandMenu = args.Menu.Items.FirstOrDefault(i => i.Tag is TreeListStringId && (TreeListStringId)i.Tag == TreeListStringId.MenuColExpand);
        if (expandMenu != null)
          expandMenu.Visible = false;
      }

      /// <summary>
      /// Collapses and empties the node, resets the item's cached database names, then sets
      /// HasChildren and expands it, so OnBeforeExpand finds no children and starts a new load.
      /// </summary>
      private void OnRefreshMenuItemClick(object sender, EventArgs args)
      {
        TreeListNode node = (TreeListNode)((DXMenuItem)sender).Tag;
        node.Collapse(false);
        node.Nodes.Clear();
        GetNodeItem(node).Refresh();
        node.HasChildren = true;
        node.Expand(false);
      }

      /// <summary>
      /// Reads the Item stored in the row's Title cell; gives null when that value is not an Item.
      /// </summary>
      private Item GetNodeItem(TreeListNode node) => m_container.GetRowCellValue(node, "Title") as Item;
    }

    /// <summary>
    /// Leaf for one database of a connection. IsContainer is false, so PopulateHandler never calls
    /// GetChildren or Refresh, both of which throw NotSupportedException.
    /// </summary>
    internal class ConnectionDatabaseNameItem : Item
    {
      private readonly IDataConnectionSupport m_connection;
      private readonly string m_databaseName;

      public ConnectionDatabaseNameItem(IDataConnectionSupport connection, string databaseName)
      {
        m_connection = connection;
        m_databaseName = databaseName;
      }

      public int Image => 1006;

      public IDataConnectionSupport Connection => m_connection;

      public string Database => m_databaseName;

      public string Title => Database;

      public bool IsContainer => false;

      public bool IsLoading => false;

      public Task<IEnumerable<Item>> GetChildren() => throw new NotSupportedException();

      public void Refresh() => throw new NotSupportedException();

      public override string ToString() => Database;
    }

    /// <summary>
    /// Root node for one connection; m_populateTask holds the last load, so IsLoading stays true
    /// until it completes and concurrent GetChildren calls share the same task.
    /// </summary>
    internal class ConnectionItem : Item
    {
      private readonly IIocContainer m_container;
      private readonly IDataConnectionSupport m_connection;
      Task<IEnumerable<Item>> m_populateTask;

      public ConnectionItem(IIocContainer c, IDataConnectionSupport connection)
      {
        m_container = c;
        m_connection = connection;
      }

      /// <summary>
      /// The image follows the connection's open state, and LoadChildren opens the connection, so
      /// after a successful load this node reports the open image.
      /// </summary>
      public int Image => m_connection.IsOpen ? 1003 : 1004;

      public bool IsContainer => true;

      public string Title => m_connection.Name;

      public bool IsLoading => m_populateTask != null && !m_populateTask.IsCompleted;

      public Task<IEnumerable<Item>> GetChildren()
      {
        if (IsLoading)
          return m_populateTask;
        return m_populateTask = Task.Run(() => LoadChildren());
      }

      /// <summary>
      /// Does nothing during a load; otherwise resets this connection's database names in the
      /// object cache before the next LoadChildren asks for them.
      /// </summary>
      public void Refresh()
      {
        if (IsLoading)
          return;
        m_container.Resolve<IDbObjectCache>().ResetDatabaseNamesCache(m_connection);
      }

      public override string ToString() => Title;

      /// <summary>
      /// Runs on a thread-pool thread. It opens the connection first, then maps each database name
      /// from the cache to a leaf; the Select is deferred, so leaves are built when the caller
      /// enumerates.
      /// </summary>
      private IEnumerable<Item> LoadChildren()
      {
        m_connection.Open();
        // Load databases
        var databaseNames = m_container.Resolve<IDbObjectCache>().GetDatabaseNames(m_connection);
        return databaseNames.Select(CreateDatabaseItem);
      }

      private ConnectionDatabaseNameItem CreateDatabaseItem(string db)
      {
        return new ConnectionDatabaseNameItem(m_connection, db);
      }
    }

    /// <summary>
    /// Contract shared by both node kinds; Image is an image id that DecoratorImpl turns into a
    /// state-image index.
    /// </summary>
    internal interface Item
    {
      int Image { get; }

      bool IsContainer { get; }

      string Title { get; }

      bool IsLoading { get; }

      Task<IEnumerable<Item>> GetChildren();

      void Refresh();
    }

    internal class DecoratorImpl : TreeNodeDecorator
    {
      private readonly IImageRepository m_images;
      private readonly object m_statusImages;

      public DecoratorImpl()
      {
        m_images = ServiceManager.Images;
        m_statusImages = m_images.ImageList;
      }

      public override object StateImages => m_statusImages;

      /// <summary>
      /// Expects the node's data record to be an ArrayList whose first entry is the Item, and maps
      /// that Item's Image through the repository; any other record gives -1.
      /// </summary>
      public override int GetNodeStateImageIndex(TreeListNode node)
      {
        if (node.TreeList.GetDataRecordByNode(node) is System.Collections.ArrayList dataRecord &&
          dataRecord[0] is Item nodeItem)
        {
          return m_images.GetImageIndex(nodeItem.Image);
        }
        return -1;
      }
    }
  }
}
