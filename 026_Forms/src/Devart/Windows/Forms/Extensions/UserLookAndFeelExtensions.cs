/*
 * Reads named colors from a look and feel's SVG palette in its normal state. GetPaletteColor maps
 * each PaletteColor value to a palette style name, plus a fallback hex color for palettes that
 * lack that style.
 */
using System;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils.Design;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Svg;
using Devart.Windows.Forms.Drawing;

namespace Devart.Windows.Forms.Extensions
{

  public static class UserLookAndFeelExtensions
  {

    public static ISvgPaletteProvider GetPalette(this UserLookAndFeel self)
      => SvgPaletteHelper.GetSvgPalette(self, ObjectState.Normal);

    public static System.Drawing.Color GetPaletteColor(this UserLookAndFeel self, PaletteColor color)
    {
      switch (color)
      {
        case PaletteColor.Black:
          // The palette is fetched anew on every call, so the returned color follows the current
          // skin.
          return GetPalette(self).GetColorByStyleName("Black", "#000000");
        case PaletteColor.Blue:
          return GetPalette(self).GetColorByStyleName("Blue", "#377ab5");
        case PaletteColor.Green:
          return GetPalette(self).GetColorByStyleName("Green", "#4dae89");
        case PaletteColor.Red:
          return GetPalette(self).GetColorByStyleName("Red", "#d04d2f");
        case PaletteColor.Yellow:
          return GetPalette(self).GetColorByStyleName("Yellow", "#eeb764");
        case PaletteColor.White:
          return GetPalette(self).GetColorByStyleName("White", "#ffffff");
        default:
          // Any PaletteColor value without a case here, including a future member, throws.
          throw new NotSupportedException();
      }
    }

  }

}
