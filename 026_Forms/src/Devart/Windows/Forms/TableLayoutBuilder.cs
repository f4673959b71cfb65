using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// Places controls in the cells of a layout table, one call after another: Add puts a control in a cell, IndentLeft
  /// indents the control added last, FillHorizontally and FillVertically give the last column, or a row, a share of
  /// the free space in percent.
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
      while (panel.ColumnStyles.Count <= lastColumn)
        panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      panel.ColumnStyles[lastColumn] = new ColumnStyle(SizeType.Percent, percent);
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

    /// <summary>
    /// Moves the control added last down by the given number of indents (12 pixels each).
    /// </summary>
    public TableLayoutBuilder IndentTop(int level = 1)
    {
      Paddings.IndentTop(last, level);
      return this;
    }

    /// <summary>
    /// Anchors the control added last to the given sides of its cell.
    /// </summary>
    public TableLayoutBuilder Stick(AnchorStyles sides)
    {
      last.Stick(sides);
      return this;
    }

    public TableLayoutBuilder StickLeft()
    {
      return Stick(AnchorStyles.Left);
    }

    public TableLayoutBuilder StickTop()
    {
      return Stick(AnchorStyles.Top | AnchorStyles.Left);
    }

    /// <summary>
    /// The control added last spans the given number of columns.
    /// </summary>
    public TableLayoutBuilder ColSpan(int columns)
    {
      panel.SetColumnSpan(last, columns);
      return this;
    }

    public TableLayoutBuilder FillHorizontally()
    {
      return FillHorizontally(100f);
    }

    /// <summary>
    /// Gives the column a share of the free width in percent.
    /// </summary>
    public TableLayoutBuilder FillHorizontally(int column, float percent)
    {
      lastColumn = column;
      return FillHorizontally(percent);
    }

    /// <summary>
    /// Gives the row of the control added last a share of the free height in percent.
    /// </summary>
    public TableLayoutBuilder FillVertically(float percent)
    {
      return FillVertically(lastRow, percent);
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
