using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Controls
{
  /// <summary>
  /// A label that draws a one-pixel separator line across its width, at its top, middle or bottom.
  /// </summary>
  public class LineControl : LabelControl
  {
    private LineLocation lineLocation = LineLocation.Center;
    private bool lineVisible = true;

    public LineLocation LineLocation
    {
      get { return lineLocation; }
      set { lineLocation = value; Invalidate(); }
    }

    public bool LineVisible
    {
      get { return lineVisible; }
      set { lineVisible = value; Invalidate(); }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (!lineVisible)
        return;
      int y = lineLocation == LineLocation.Top ? 0 : lineLocation == LineLocation.Bottom ? Height - 1 : Height / 2;
      e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
    }
  }
}
