using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.Core.Completion
{
  /// <summary>
  /// Exports the core's code-completion modules; the command-line program loads none.
  /// </summary>
  public class SytaTorCoreModuleExporter : IExportModule
  {
    public IEnumerable<Type> GetExports()
    {
      return Type.EmptyTypes;
    }
  }
}
