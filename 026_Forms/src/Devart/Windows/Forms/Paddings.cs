using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The margins and paddings screens share: a default margin around controls, a default padding inside pages, and
  /// indents of 12 pixels a level on single sides; IndentLeft/IndentTop/IndentBottom/Indent indent a control, Stick
  /// takes the margin off the sides named.
  /// </summary>
  public static class Paddings
  {
    public const int IndentSize = 12;
    public static readonly Padding DefaultMargin = new Padding(3);
    public static readonly Padding DefaultPadding = new Padding(9);

    /// <summary>
    /// Anchors the control to the left of its cell, with no margin on that side, and returns it.
    /// </summary>
    public static Control StickLeft(Control control)
    {
      control.Anchor = AnchorStyles.Left;
      control.Margin = new Padding(0, control.Margin.Top, control.Margin.Right, control.Margin.Bottom);
      return control;
    }

    /// <summary>
    /// Moves the control right by the given number of indents (12 pixels each) and returns it.
    /// </summary>
    public static Control IndentLeft(Control control, int level)
    {
      control.Margin = new Padding(control.Margin.Left + IndentSize * level, control.Margin.Top, control.Margin.Right, control.Margin.Bottom);
      return control;
    }

    /// <summary>
    /// Adds the given number of indents above the control and returns it.
    /// </summary>
    public static Control IndentTop(this Control control, int factor = 1)
    {
      control.Margin = new Padding(control.Margin.Left, control.Margin.Top + IndentSize * factor, control.Margin.Right, control.Margin.Bottom);
      return control;
    }

    /// <summary>
    /// Adds the given number of indents to the right of the control and returns it.
    /// </summary>
    public static Control IndentRight(this Control control, int factor = 1)
    {
      control.Margin = new Padding(control.Margin.Left, control.Margin.Top, control.Margin.Right + IndentSize * factor, control.Margin.Bottom);
      return control;
    }

    /// <summary>
    /// Adds the given number of indents below the control and returns it.
    /// </summary>
    public static Control IndentBottom(this Control control, int factor = 1)
    {
      control.Margin = new Padding(control.Margin.Left, control.Margin.Top, control.Margin.Right, control.Margin.Bottom + IndentSize * factor);
      return control;
    }

    /// <summary>
    /// Adds the given number of indents on the sides named and returns the control.
    /// </summary>
    public static Control Indent(this Control control, AnchorStyles sides, int factor = 1)
    {
      int size = IndentSize * factor;
      Padding m = control.Margin;
      control.Margin = new Padding(
        m.Left + ((sides & AnchorStyles.Left) != 0 ? size : 0), m.Top + ((sides & AnchorStyles.Top) != 0 ? size : 0),
        m.Right + ((sides & AnchorStyles.Right) != 0 ? size : 0), m.Bottom + ((sides & AnchorStyles.Bottom) != 0 ? size : 0));
      return control;
    }

    /// <summary>
    /// Sticks the control to its neighbours on the sides named: no margin on those sides; returns the control.
    /// </summary>
    public static Control Stick(this Control control, AnchorStyles dock)
    {
      Padding m = control.Margin;
      control.Margin = new Padding(
        (dock & AnchorStyles.Left) != 0 ? 0 : m.Left, (dock & AnchorStyles.Top) != 0 ? 0 : m.Top,
        (dock & AnchorStyles.Right) != 0 ? 0 : m.Right, (dock & AnchorStyles.Bottom) != 0 ? 0 : m.Bottom);
      return control;
    }
  }
}
