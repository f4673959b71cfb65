using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The layout table of the product's screens: sizes itself to its cells, which size to their controls.
  /// </summary>
  public class DTableLayoutPanel : TableLayoutPanel
  {
    public DTableLayoutPanel()
    {
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
    }

    /// <summary>
    /// Starts placing controls in the cells; EndLayout of the builder ends it.
    /// </summary>
    public TableLayoutBuilder BeginLayout()
    {
      return new TableLayoutBuilder(this);
    }

    /// <summary>
    /// Makes count columns sized to their controls, but for the given (index, style) ones.
    /// </summary>
    public void InitColumnStyles(int count, params (int Index, ColumnStyle Style)[] styles)
    {
      ColumnCount = count;
      ColumnStyles.Clear();
      for (int i = 0; i < count; i++)
        ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      foreach ((int Index, ColumnStyle Style) style in styles)
        ColumnStyles[style.Index] = style.Style;
    }

    /// <summary>
    /// Makes count rows sized to their controls, but for the given (index, style) ones.
    /// </summary>
    public void InitRowStyles(int count, params (int Index, RowStyle Style)[] styles)
    {
      RowCount = count;
      RowStyles.Clear();
      for (int i = 0; i < count; i++)
        RowStyles.Add(new RowStyle(SizeType.AutoSize));
      foreach ((int Index, RowStyle Style) style in styles)
        RowStyles[style.Index] = style.Style;
    }
  }
}
