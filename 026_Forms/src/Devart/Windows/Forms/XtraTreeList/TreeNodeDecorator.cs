using DevExpress.XtraTreeList.Nodes;

namespace Devart.Windows.Forms.XtraTreeList
{
  /// <summary>
  /// A node decorator that gives no state images; derived decorators override what they give.
  /// </summary>
  public class TreeNodeDecorator : ITreeNodeDecorator
  {
    public virtual object StateImages => null;

    public virtual int GetNodeStateImageIndex(TreeListNode node)
    {
      return -1;
    }
  }
}
