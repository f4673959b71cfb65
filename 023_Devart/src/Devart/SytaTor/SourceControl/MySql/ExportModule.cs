using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.SourceControl.MySql
{
  /// <summary>
  /// Export module class for MEF.
  /// </summary>
  public class ExportModule : IExportModule
  {
    /// <summary>
    /// Add all exported types for MEF composition container.
    /// </summary>
    /// <returns>Collection of exported types.</returns>
    public IEnumerable<Type> GetExports()
    {
      // Both the IoC registration and the module must be exported, or MEF composition never sees
      // this provider's services.
      return new Type[] { typeof(IocModuleRegistration), typeof(MySqlSourceControlModule) };
    }
  }
}
