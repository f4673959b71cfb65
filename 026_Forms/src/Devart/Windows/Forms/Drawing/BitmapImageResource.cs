/*
 * Base for image resources that exist only as bitmaps; GetSvg is sealed to return null.
 */
using System.Drawing;
using DevExpress.Utils.Svg;

namespace Devart.Windows.Forms.Drawing
{

  public abstract class BitmapImageResource : ImageResource
  {

    protected BitmapImageResource(Size size)
      : base(size)
    { }

    public sealed override SvgImage GetSvg() => null;

  }

}
