using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Devart.Windows.Forms.Data;

namespace Devart.Windows.Forms.XtraTreeList
{
  /// <summary>
  /// The tree list of the product's screens. Its decorator gives the nodes their state images; a node whose children are
  /// loaded on expanding gets a stub child (AppendNode(parent)) so it shows as expandable. It fills its parent unless a
  /// caller docks it otherwise, as the layout table of the screens does (its callers put it in a stretched cell).
  /// </summary>
  public class DTreeList : TreeList
  {
    public DTreeList()
    {
      Dock = System.Windows.Forms.DockStyle.Fill;
    }

    private ITreeNodeDecorator decorator;

    public ITreeNodeDecorator Decorator
    {
      get { return decorator; }
      set
      {
        decorator = value;
        if (decorator != null)
          StateImageList = decorator.StateImages as System.Windows.Forms.ImageList;
        RefreshStateImages(Nodes);
      }
    }

    public IEmptyViewStatusProvider EmptyViewStatusProvider { get; set; }

    private Devart.Shell.Controls.FilterEdit filter;

    /// <summary>
    /// The filter box whose text filters the nodes (FilterNodes).
    /// </summary>
    public Devart.Shell.Controls.FilterEdit Filter
    {
      get { return filter; }
      set
      {
        if (filter != null)
          filter.ApplyFilter -= OnApplyFilter;
        filter = value;
        if (filter != null)
          filter.ApplyFilter += OnApplyFilter;
      }
    }

    private void OnApplyFilter(object sender, ApplyFilterEventArgs e)
    {
      FindFilterText = e.FilterValue ?? string.Empty;
      FilterNodes(Nodes);
    }

    /// <summary>
    /// Appends an empty child to the node, so it can be expanded before its children are loaded.
    /// </summary>
    public TreeListNode AppendNode(TreeListNode parentNode)
    {
      return AppendNode(new object[] { null }, parentNode);
    }

    private bool relayingOut;

    /// <summary>
    /// Collapses the node and expands it again (when it still has children), so the tree lays out its rows anew; that
    /// expanding is no user's: BeforeExpand is not raised for it.
    /// </summary>
    public void Collapse(TreeListNode node)
    {
      // The stub child that made the node expandable goes once its children have come (it was an empty row above them).
      if (node.Nodes.Count > 1 && node.Nodes[0].GetValue(0) == null)
        node.NativeNode.Nodes.RemoveAt(0);
      node.Expanded = false;
      if (node.Nodes.Count == 0)
        return;
      relayingOut = true;
      try
      {
        node.Expanded = true;
      }
      finally
      {
        relayingOut = false;
      }
    }

    protected override void RaiseBeforeExpand(BeforeExpandEventArgs args)
    {
      if (!relayingOut)
        base.RaiseBeforeExpand(args);
    }

    private void RefreshStateImages(TreeListNodes nodes)
    {
      if (decorator == null)
        return;
      foreach (TreeListNode node in nodes)
      {
        node.StateImageIndex = decorator.GetNodeStateImageIndex(node);
        RefreshStateImages(node.Nodes);
      }
    }
  }
}
