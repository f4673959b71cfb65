namespace Devart.Windows.Forms.Utils
{
  /// <summary>
  /// A tooltip's title and text.
  /// </summary>
  public class ToolTipModel
  {
    public ToolTipModel()
    {
    }

    public ToolTipModel(string text)
    {
      Text = text;
    }

    public string Title { get; set; }

    public string Text { get; set; }
  }
}
