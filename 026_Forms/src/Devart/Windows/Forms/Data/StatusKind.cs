namespace Devart.Windows.Forms.Data
{
  /// <summary>
  /// How an empty view's message reads: plain, or as information, a warning or an error.
  /// </summary>
  public enum StatusKind
  {
    Normal,
    Info,
    Information = Info,
    Warning,
    Error,
    Empty,
    Success
  }
}
