/*
 * Lists the types this module exports: the truncate rule, warnings manager, options controller and
 * registration module, plus the options page unless the IDE type is ShellIntegrated.
 */
using System.Collections.Generic;
using Devart.Shell;
using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor.ExecutionListener;
namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    public class ExportModule:
        IExportModule
    {
        public IEnumerable<System.Type> GetExports()
        {
            yield return typeof (MySqlTruncateRule);
            yield return typeof (ExecutionWarningsManager);
            yield return typeof(ExecutionWarningsOptionsController);
            yield return typeof(IocModuleRegistration);
            // Because this is an iterator, the IDE check runs only when enumeration reaches it.
            if (ServiceManager.Shell.IdeType != IdeType.ShellIntegrated)
            {
                yield return typeof(MySqlExecutionWarningsOptionPage);
            }
        }
    }
}
