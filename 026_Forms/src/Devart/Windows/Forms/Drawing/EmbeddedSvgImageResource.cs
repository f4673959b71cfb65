/*
 * Serves an SVG image converted from a byte array at construction, 16x16 unless a size is given.
 * The same image object is returned on every GetSvg call.
 */
using System.Drawing;
using DevExpress.Utils.Svg;

namespace Devart.Windows.Forms.Drawing
{

  public class EmbeddedSvgImageResource : SvgImageResource
  {

    private readonly SvgImage _Resource;

    public EmbeddedSvgImageResource(byte[] resource)
      : this(resource, Size_16x16)
    {}

    public EmbeddedSvgImageResource(byte[] resource, Size size)
      : base(size)
    {
      _Resource = resource;
    }

    public override SvgImage GetSvg() => _Resource;

  }

}
