/*
 * Base for SVG-backed resources. GetBitmap renders the SVG at the nominal size, or at the sizes
 * from scaleX and scaleY when they are given, using the default look and feel's palette.
 */
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using Devart.Windows.Forms.Extensions;

namespace Devart.Windows.Forms.Drawing
{

  public abstract class SvgImageResource : ImageResource
  {

    protected SvgImageResource(Size size)
      : base(size)
    { }

    public sealed override Image GetBitmap(System.Func<int, int> scaleX = null, System.Func<int, int> scaleY = null)
    {
      // Renders a new image on every call; a null from GetSvg throws here.
      return GetSvg().Render(new Size(
          scaleX != null ? scaleX(Size.Width) : Size.Width,
          scaleY != null ? scaleY(Size.Height) : Size.Height),
        DevExpress.LookAndFeel.UserLookAndFeel.Default.GetPalette(),
        DefaultBoolean.Default,
        DefaultBoolean.Default);
    }

  }

}
