/*
 * Supplies, through GetExports, a fixed set of types: the version control pages, the global
 * options, the format code page, the rename view model and the IoC registration.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;

#endregion Using Directives

namespace Devart.SytaTor.SourceControl
{
  public class ExportModule : IExportModule
  {
    #region Methods (1) 

    public IEnumerable<Type> GetExports()
    {
        // A new array is built on each call.
        return new[]
        {
            typeof(VersionControlPage), 
            typeof(IocModuleRegistration),
            typeof(GlobalSourceControlOptions), 
            typeof(VersionControlChangesPage), 
            typeof(VersionControlCommitPage), 
            typeof(spFormatCodePage),
            typeof(VersionControlRenameViewModel),
        };
    }

    #endregion Methods 
  }
}
