/*
 * Takes hue, saturation and brightness from a System.Drawing.Color, lets callers change them, and
 * ToColor maps them back to RGB with the standard HSL formula. Alpha is not kept: Color.FromArgb
 * with three channels always gives an opaque colour.
 */
using System;
using System.Drawing;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// A colour as hue (degrees), saturation and luminosity (0 to 1), to make a colour lighter or darker.
  /// </summary>
  public class HslColor
  {
    public HslColor(Color color)
    {
      Hue = color.GetHue();
      Saturation = color.GetSaturation();
      Luminosity = color.GetBrightness();
    }

    public float Hue { get; set; }

    public float Saturation { get; set; }

    public float Luminosity { get; set; }

    public Color ToColor()
    {
      float l = Math.Max(0, Math.Min(1, Luminosity));
      float s = Math.Max(0, Math.Min(1, Saturation));
      float c = (1 - Math.Abs(2 * l - 1)) * s;
      float h = (Hue % 360) / 60f;
      float x = c * (1 - Math.Abs(h % 2 - 1));
      float r = 0, g = 0, b = 0;
      if (h < 1) { r = c; g = x; }
      else if (h < 2) { r = x; g = c; }
      else if (h < 3) { g = c; b = x; }
      else if (h < 4) { g = x; b = c; }
      else if (h < 5) { r = x; b = c; }
      else { r = c; b = x; }
      // m lifts every channel by the same amount to reach the wanted lightness. For example, Hue
      // 0, Saturation 1 and Luminosity 0.75 give c = 0.5 and m = 0.5, so the result is (255, 128,
      // 128).
      float m = l - c / 2;
      return Color.FromArgb((int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255));
    }
  }
}
