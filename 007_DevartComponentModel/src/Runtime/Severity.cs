namespace Devart.ComponentModel.Runtime
{
  /// <summary>
  /// Ordered from success to fatal: SeverityExtensions tells the bands apart by this order.
  /// </summary>
  public enum Severity
  {
    Success,
    Debug,
    Info,
    Log,
    Notice,
    Cancel,
    Terminate,
    Warning,
    Error,
    SevereError,
    CriticalError,
    FatalError,
    Information = Info,
    Critical = CriticalError
  }
}
