/*
 * Immutable outcome of an operation: a Severity, a description, an optional exception and the UTC
 * time the object was created. The constructor joins the given description with the text that
 * BuildDescription gathers from the exception chain.
 */
using System;
using System.Linq;
using System.Text;

namespace Devart.ComponentModel.Runtime
{
  public class Result : IResult
  {
    private readonly Severity _severity;
    private readonly string _description;
    private readonly Exception _ex;
    private readonly DateTime _timestamp = DateTime.UtcNow;

    public Result(Severity severity, string description, Exception ex = null, bool detailedError = true)
    {
      Argument.VerifyNotNull(description, "description");
      _severity = severity;
      _ex = ex;

      var sb = new StringBuilder(description.Length);
      // Skips the description when it equals the exception message, so the message is not written
      // twice.
      if (ex == null || description != ex.Message)
        sb.Append(description);

      if (ex != null)
        BuildDescription(sb, ex, detailedError);

      _description = sb.ToString();
    }

    public Severity Severity
    {
      get { return _severity; }
    }

    public string Description
    {
      get { return _description; }
    }

    public Exception Exception
    {
      get { return _ex; }
    }

    public DateTime CompletionTimestamp
    {
      get { return _timestamp; }
    }

    private static void BuildDescription(StringBuilder sb, Exception ex, bool useDetailedErrors)
    {
      if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
        sb.Append(' ');

      // Line breaks become spaces, and the text is trimmed and ended with a period. For example,
      // "Save failed" with the message "Disk full" plus a line break gives "Save failed Disk
      // full."
      sb.Append(ex.Message?.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Trim());

      if (sb.Length > 0 && sb[sb.Length - 1] != '.')
        sb.Append('.');

      var aggregateException = ex as AggregateException;
      if (aggregateException != null)
      {
        var innerExceptions = aggregateException.InnerExceptions;
        // With two or more inner exceptions, each one gets its own bulleted line and this branch
        // returns. With a single inner exception, it is reached below as InnerException when
        // details are on.
        if (innerExceptions != null && innerExceptions.Count > 1)
        {
          foreach (var exception in aggregateException.InnerExceptions)
          {
            sb.Append("\r\n•");
            BuildDescription(sb, exception, useDetailedErrors);
          }

          return;
        }
      }

      if (useDetailedErrors)
      {
        var innerException = ex.InnerException;
        if (innerException != null)
          BuildDescription(sb, innerException, true);
      }
    }
  }
}
