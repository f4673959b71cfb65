namespace Devart.Controls
{
  /// <summary>
  /// Where a LineControl draws its line.
  /// </summary>
  public enum LineLocation
  {
    Top,
    Center,
    Bottom
  }
}
