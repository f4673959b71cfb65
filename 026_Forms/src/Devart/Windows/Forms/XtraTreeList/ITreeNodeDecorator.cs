using DevExpress.XtraTreeList.Nodes;

namespace Devart.Windows.Forms.XtraTreeList
{
  /// <summary>
  /// Gives the nodes of a tree list their state images: the image list and the index of each node's image (-1 for none).
  /// </summary>
  public interface ITreeNodeDecorator
  {
    object StateImages { get; }

    int GetNodeStateImageIndex(TreeListNode node);
  }
}
