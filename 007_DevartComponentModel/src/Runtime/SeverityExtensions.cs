using Devart.ComponentModel.Properties;


namespace Devart.ComponentModel.Runtime
{
  /// <summary>
  /// Provides a set of static methods for the <see cref="Severity"/> enumeration.
  /// </summary>
  public static class SeverityExtensions
  {
    /// <summary>
    /// Returns <see langword="true" /> if the severity is successful or informational, otherwise <see langword="false" />.
    /// </summary>
    /// <param name="severity">A <see cref="Severity"/> to check.</param>
    public static bool IsOK(this Severity severity)
    {
      // Success and informational levels both count as OK; cancelation, warnings and errors do
      // not.
      return severity.IsSuccess() || severity.IsInfo();
    }

    /// <summary>
    /// Returns <see langword="true" /> if the severity is successful, otherwise <see langword="false" />.
    /// </summary>
    /// <param name="severity">A <see cref="Severity"/> to check.</param>
    public static bool IsSuccess(this Severity severity)
    {
      return severity == Severity.Success;
    }

    /// <summary>
    /// Returns <see langword="true" /> if the severity is informational, otherwise <see langword="false" />.
    /// </summary>
    /// <param name="severity">A <see cref="Severity"/> to check.</param>
    public static bool IsInfo(this Severity severity)
    {
      // Relies on the enum's declared order: every member from Debug up to, but not including,
      // Cancel counts as informational.
      return severity >= Severity.Debug && severity < Severity.Cancel;
    }

    /// <summary>
    /// Returns <see langword="true" /> if the severity is cancelation, otherwise <see langword="false" />.
    /// </summary>
    /// <param name="severity">A <see cref="Severity"/> to check.</param>
    public static bool IsCancel(this Severity severity)
    {
      // Cancel and Terminate fall in this band only while no member is declared between Cancel and
      // Warning other than them.
      return severity >= Severity.Cancel && severity < Severity.Warning;
    }

    /// <summary>
    /// Returns <see langword="true" /> if the severity is warning, otherwise <see langword="false" />.
    /// </summary>
    /// <param name="severity">A <see cref="Severity"/> to check.</param>
    public static bool IsWarning(this Severity severity)
    {
      return severity >= Severity.Warning && severity < Severity.Error;
    }

    /// <summary>
    /// Returns <see langword="true" /> if the severity is error, otherwise <see langword="false" />.
    /// </summary>
    /// <param name="severity">A <see cref="Severity"/> to check.</param>
    public static bool IsError(this Severity severity)
    {
      // Open-ended, so any value above FatalError, including an undeclared cast integer, still
      // counts as an error.
      return severity >= Severity.Error;
    }

    /// <summary>
    /// Gets display text for given severity, or null if it is unknown.
    /// </summary>
    /// <param name="severity">A <see cref="Severity"/>.</param>
    public static string GetDisplayText(this Severity severity)
    {
      // Only declared members map to text; callers must handle null for any other numeric value.
      switch (severity)
      {
        case Severity.Success: return Resources.OK;
        case Severity.Debug: return Resources.Debug;
        case Severity.Info: return Resources.Info;
        case Severity.Log: return Resources.Log;
        case Severity.Notice: return Resources.Notice;
        case Severity.Cancel: return Resources.Cancellation;
        case Severity.Terminate: return Resources.Termination;
        case Severity.Warning: return Resources.Warning;
        case Severity.Error: return Resources.Error;
        case Severity.SevereError: return Resources.SevereError;
        case Severity.CriticalError: return Resources.CriticalError;
        case Severity.FatalError: return Resources.FatalError;
        default: return null;
      }
    }
  }
}
