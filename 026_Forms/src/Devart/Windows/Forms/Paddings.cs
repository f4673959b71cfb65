using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The margins and paddings screens share: a default margin around controls, a default padding inside pages, and
  /// indents and sticks for single sides.
  /// </summary>
  public static class Paddings
  {
    public static readonly Padding DefaultMargin = new Padding(3);
    public static readonly Padding DefaultPadding = new Padding(9);
    public static readonly Padding Stick = new Padding(0);
    public static readonly Padding StickLeft = new Padding(0, 3, 3, 3);
    public static readonly Padding Indent = new Padding(12);
    public static readonly Padding IndentLeft = new Padding(12, 0, 0, 0);
    public static readonly Padding IndentTop = new Padding(0, 12, 0, 0);
    public static readonly Padding IndentBottom = new Padding(0, 0, 0, 12);
  }
}
