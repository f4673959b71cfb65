/*
 * Base for images that can come as SVG or as a bitmap, with a nominal size and shared size
 * constants. ApplyToImageOptions prefers the SVG. When GetSvg returns one, it is set along with
 * the nominal size. Otherwise a bitmap, optionally scaled, is set and the SVG size is cleared.
 * Empty is one shared instance that clears all image options.
 */
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Svg;

namespace Devart.Windows.Forms.Drawing
{

  public abstract class ImageResource
  {

    public static readonly Size Size_8x8 = new Size(8, 8);
    public static readonly Size Size_12x12 = new Size(12, 12);
    public static readonly Size Size_16x16 = new Size(16, 16);
    public static readonly Size Size_32x32 = new Size(32, 32);

    public static readonly ImageResource Empty = new EmptyImageResource();

    protected ImageResource(Size size)
    {
      _Size = size;
    }

    private readonly Size _Size;
    public Size Size => _Size;

    public abstract Image GetBitmap(Func<int, int> scaleX = null, Func<int, int> scaleY = null);

    public abstract SvgImage GetSvg();

    /// <summary>
    /// The image drawn at its size, for controls that take a plain image.
    /// </summary>
    public static implicit operator Image(ImageResource resource)
    {
      // A null resource converts to a null image instead of throwing.
      return resource?.GetBitmap();
    }

    public virtual void ApplyToImageOptions(ImageOptions imageOptions, Func<int, int> scaleX = null,
      Func<int, int> scaleY = null)
    {
      imageOptions.SvgImage = GetSvg();
      // GetSvg is called only once; its result is read back from the options.
      if (imageOptions.SvgImage != null)
        imageOptions.SvgImageSize = Size;
      else
      {
        imageOptions.Image = GetBitmap(scaleX, scaleY);
        imageOptions.SvgImageSize = Size.Empty;
      }
    }

    private class EmptyImageResource : ImageResource
    {
      public EmptyImageResource() : base(Size.Empty) { }

      public override Image GetBitmap(Func<int, int> scaleX = null, Func<int, int> scaleY = null) => null;

      public override SvgImage GetSvg() => null;

      public override void ApplyToImageOptions(ImageOptions imageOptions, Func<int, int> scaleX = null,
        Func<int, int> scaleY = null)
      {
        // Clears both image kinds directly, without calling GetSvg or GetBitmap.
        imageOptions.Image = null;
        imageOptions.SvgImage = null;
        imageOptions.SvgImageSize = Size.Empty;
      }
    }

  }

}
