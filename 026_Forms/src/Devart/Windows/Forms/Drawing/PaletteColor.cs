namespace Devart.Windows.Forms.Drawing
{
  /// <summary>
  /// The named colours of the skin palette, and the edition colours a product presentation picks.
  /// </summary>
  public enum PaletteColor
  {
    Black,
    Blue,
    Green,
    Red,
    Yellow,
    White,
    Professional,
    Standard,
    Enterprise,
    Express
  }
}
