/*
 * Adjusts server-read error handling for MySQL. An access-denied failure while the User reader
 * runs becomes an informational message, and every other failure goes to the base handler. The
 * file also declares a small attribute type that carries two boolean fields.
 */
using System;

using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.SourceControl;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl.MySql
{
  /// <summary>
  /// Support MySql's specific values for repository managment errors 
  /// </summary>
  internal class SourceControlErrorTarget : global::Devart.SytaTor.SourceControl.SourceControlErrorTarget
  {
    /// <summary>
    /// Initializes a new instance of <c>SourceControlErrorTarget</c> class.
    /// </summary>
    /// <param name="container">IoC container instance.</param>
    public SourceControlErrorTarget(IIocContainer container)
      : base(container)
    {
    }

    /// <inheritdoc/>
    public override bool ProcessServerReadException(ReadServerModelsException ex, ErrorCategory type)
    {
      // Both tests must hold: the failing reader is named User, and the resolved MySQL exception
      // handler classifies the inner DbException as access denied.
      if (ex.ReaderName == "User" && Container.Resolve<IMySqlExceptionHandler>().IsAccessDeniedError(ex.DbException))
      {
        // Null-conditional, so with no error provider the message is dropped but the exception is
        // still reported as handled.
        ErrorProvider?.AddError(ErrorCategory.Information, ex.Message, null, null);
        // True marks the exception handled, and the base handler is not called.
        return true;
      }

      return base.ProcessServerReadException(ex, type);
    }
  }


  /// <summary>
  /// The attribute can be placed on most member kinds and is excluded from code coverage.
  /// </summary>
  [global::System.AttributeUsage(global::System.AttributeTargets.Class|global::System.AttributeTargets.Struct|global::System.AttributeTargets.Enum|global::System.AttributeTargets.Constructor|global::System.AttributeTargets.Method|global::System.AttributeTargets.Property|global::System.AttributeTargets.Field|global::System.AttributeTargets.Event|global::System.AttributeTargets.Interface|global::System.AttributeTargets.Delegate)]
  [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
  sealed class GeneratedCodeAttribute : global::System.Attribute
  {
    public bool InProgressFlag;
    public bool IsRecursionWorkaround;
  }
}
