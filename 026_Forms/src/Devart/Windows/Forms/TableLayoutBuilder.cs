using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// Places controls in the cells of a layout table, one call after another: Add puts a control in a cell, IndentLeft
  /// indents the control added last, FillHorizontally and FillVertically give the last column, or a row, a share of
  /// the free space in percent (the last column or row added, or the one named; 100 when no share is given);
  /// IndentTop/IndentBottom/Stick/ColSpan act on the control added last; FixedColumnWidth fixes its column's width.
  /// </summary>
  public class TableLayoutBuilder
  {
    private readonly TableLayoutPanel panel;
    private Control last;
    private int lastColumn;
    private int lastRow;

    public TableLayoutBuilder(TableLayoutPanel panel)
    {
      this.panel = panel;
      panel.SuspendLayout();
    }

    public TableLayoutBuilder Add(Control control, int column, int row)
    {
      if (panel.ColumnCount <= column)
        panel.ColumnCount = column + 1;
      if (panel.RowCount <= row)
        panel.RowCount = row + 1;
      panel.Controls.Add(control, column, row);
      last = control;
      lastColumn = column;
      lastRow = row;
      return this;
    }

    public TableLayoutBuilder IndentLeft(int level)
    {
      Paddings.IndentLeft(last, level);
      return this;
    }

    public TableLayoutBuilder FillHorizontally(float percent)
    {
      return FillHorizontally(lastColumn, percent);
    }

    public TableLayoutBuilder FillHorizontally(int column, float percent)
    {
      return SetColumnStyle(column, new ColumnStyle(SizeType.Percent, percent));
    }

    public TableLayoutBuilder FixedColumnWidth(int width)
    {
      return SetColumnStyle(lastColumn, new ColumnStyle(SizeType.Absolute, width));
    }

    public TableLayoutBuilder FillVertically(float percent = 100)
    {
      return FillVertically(lastRow, percent);
    }

    /// <summary>
    /// The row added last takes the share in percent (a whole number; FillVertically(uint) names a row instead).
    /// </summary>
    public TableLayoutBuilder FillVertically(int percent)
    {
      return FillVertically(lastRow, (float)percent);
    }

    public TableLayoutBuilder IndentTop(int level = 1)
    {
      last.IndentTop(level);
      return this;
    }

    public TableLayoutBuilder IndentBottom(int level = 1)
    {
      last.IndentBottom(level);
      return this;
    }

    public TableLayoutBuilder Stick(AnchorStyles anchor)
    {
      last.Stick(anchor);
      return this;
    }

    public TableLayoutBuilder ColSpan(int columns)
    {
      panel.SetColumnSpan(last, columns);
      return this;
    }

    private TableLayoutBuilder SetColumnStyle(int column, ColumnStyle style)
    {
      if (panel.ColumnCount <= column)
        panel.ColumnCount = column + 1;
      while (panel.ColumnStyles.Count <= column)
        panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      panel.ColumnStyles[column] = style;
      return this;
    }

    public TableLayoutBuilder FillVertically(int row, float percent)
    {
      if (panel.RowCount <= row)
        panel.RowCount = row + 1;
      while (panel.RowStyles.Count <= row)
        panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      panel.RowStyles[row] = new RowStyle(SizeType.Percent, percent);
      return this;
    }

    public TableLayoutBuilder IndentLeft()
    {
      return IndentLeft(1);
    }

    public TableLayoutBuilder StickLeft()
    {
      return Stick(AnchorStyles.Left);
    }

    public TableLayoutBuilder StickTop()
    {
      return Stick(AnchorStyles.Top | AnchorStyles.Left);
    }

    public TableLayoutBuilder FillHorizontally()
    {
      return FillHorizontally(100f);
    }

    public TableLayoutBuilder FillVertically(uint row)
    {
      return FillVertically((int)row, 100f);
    }

    public TableLayoutPanel EndLayout()
    {
      panel.ResumeLayout(true);
      return panel;
    }
  }
}
