/*
 * Draws a status message inside an empty view. The text is centered horizontally near the top and
 * colored by status kind from the current skin palette. For any kind other than Normal, a faint
 * tinted box with a one-pixel border is drawn behind the text, sized to the measured text height
 * plus padding. All margins scale with DPI.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.Extensions;

namespace Devart.Windows.Forms.Drawing
{

  public class EmptyViewStatusPainter
  {

    public static void Draw(GraphicsCache cache, Status status, Rectangle clientRect, Color defaultForeColor, Font font)
    {
      using var format = new StringFormat();
      // Insets the area by 8 scaled pixels on each side, so width and height shrink by twice that.
      // At 150% DPI, a rect 200 wide starts 12 pixels in and becomes 176 wide.
      clientRect.X += cache.ScaleDPI.ScaleHorizontal(8);
      clientRect.Y += cache.ScaleDPI.ScaleVertical(8);
      clientRect.Width -= 2 * cache.ScaleDPI.ScaleHorizontal(8);
      clientRect.Height -= 2 * cache.ScaleDPI.ScaleVertical(8);
      Rectangle descriptionRect = clientRect;

      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Near;
      format.Trimming = StringTrimming.None;

      // Normal and any unlisted kind use the caller's default color.
      var textColor = status.Kind switch
      {
        StatusKind.Error => UserLookAndFeel.Default.GetPaletteColor(PaletteColor.Red),
        StatusKind.Warning => UserLookAndFeel.Default.GetPaletteColor(PaletteColor.Yellow),
        StatusKind.Info => UserLookAndFeel.Default.GetPaletteColor(PaletteColor.Blue),
        _ => defaultForeColor
      };

      if (status.Kind != StatusKind.Normal)
      {
        // The text gets a further inset inside the box, so it does not touch the border.
        descriptionRect = new Rectangle(
          clientRect.X + cache.ScaleDPI.ScaleHorizontal(8),
          clientRect.Y + cache.ScaleDPI.ScaleHorizontal(8),
          clientRect.Width - 2 * cache.ScaleDPI.ScaleHorizontal(8),
          clientRect.Height - 2 * cache.ScaleDPI.ScaleHorizontal(8));

        // Measures the wrapped text within the inner width, so the box height follows the number
        // of drawn lines, then adds top and bottom padding.
        var textSize = cache.CalcTextSize(status.Description, font, format, descriptionRect.Width, descriptionRect.Height);
        textSize.Height += 2 * cache.ScaleDPI.ScaleVertical(8);
        // Alpha 15 of 255 makes the fill a light tint of the text color; the box width stays the
        // full inset width.
        cache.FillRectangle(Color.FromArgb(15, textColor), new Rectangle(
          clientRect.X,
          clientRect.Y,
          clientRect.Width,
          (int)Math.Ceiling(textSize.Height)));
        cache.DrawRectangle(cache.GetPen(textColor, 1), new Rectangle(
          clientRect.X,
          clientRect.Y,
          clientRect.Width,
          (int)Math.Ceiling(textSize.Height)));
      }

      cache.DrawString(status.Description, font, cache.GetSolidBrush(textColor), descriptionRect, format);
    }

  }

}
