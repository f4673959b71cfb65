/*
 * Gives the host the list of types this module exports and adds the comparison tool window to any
 * contributor passed to ProvideToolWindows.
 */
using Devart.Shell.Core.Interfaces.Services.Window;
using Devart.Shell.Integration.Interfaces;
using System;
using System.Collections.Generic;

namespace Devart.SytaTor.Compare.UI
{
  public class ExportModule : IExportModule, IToolWindowsProvider
  {    
    public IEnumerable<Type> GetExports()
    {
      return new Type[]
      {
        typeof (IocModuleRegistration),
        typeof (ComparisonServicesExport),
        typeof (ScriptsFolderStructureOptionsPage),
        typeof (ComparisonCommandsExport),
        typeof (ComparisonDocumentsExport),
        typeof (ComparisonOptionsExport),
        typeof (DataComparisonResultsTabView)
      };
    }

    /// <summary>
    /// Each call appends a new ComparisonToolWindowInfo.
    /// </summary>
    public void ProvideToolWindows(IToolWindowsContributor windowsContributor) => windowsContributor.Append(new ComparisonToolWindowInfo());
  }
}
