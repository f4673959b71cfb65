using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The margins and paddings screens share: a default margin around controls, a default padding inside pages, and
  /// indents for single sides; IndentLeft indents a control, Stick anchors it.
  /// </summary>
  public static class Paddings
  {
    public static readonly Padding DefaultMargin = new Padding(3);
    public static readonly Padding DefaultPadding = new Padding(9);
    public static readonly Padding StickLeft = new Padding(0, 3, 3, 3);
    public static readonly Padding Indent = new Padding(12);
    public static readonly Padding IndentTop = new Padding(0, 12, 0, 0);
    public static readonly Padding IndentBottom = new Padding(0, 0, 0, 12);

    /// <summary>
    /// Moves the control right by the given number of indents (12 pixels each) and returns it.
    /// </summary>
    public static Control IndentLeft(Control control, int level)
    {
      control.Margin = new Padding(control.Margin.Left + Indent.Left * level, control.Margin.Top, control.Margin.Right, control.Margin.Bottom);
      return control;
    }

    /// <summary>
    /// Anchors the control to the given sides of its cell and returns it.
    /// </summary>
    public static Control Stick(this Control control, AnchorStyles dock)
    {
      control.Anchor = dock;
      return control;
    }
  }
}
