using DevExpress.Utils;

namespace Devart.Windows.Forms.Utils
{
  /// <summary>
  /// A tooltip made from a ToolTipModel: the title on its own line above the text.
  /// </summary>
  public class DSuperToolTip : SuperToolTip
  {
    public DSuperToolTip(ToolTipModel model)
    {
      Model = model;
      Text = string.IsNullOrEmpty(model.Title) ? model.Text : model.Title + System.Environment.NewLine + model.Text;
    }

    public ToolTipModel Model { get; }
  }
}
