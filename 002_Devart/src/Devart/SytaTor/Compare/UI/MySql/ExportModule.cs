/*
 * Plugs the MySQL comparison types into the shell. The integration loader calls GetExports to
 * learn which document factories, modules, option groups and option page to load. The window
 * service calls ProvideToolWindows to register the schema comparison preview window. Neither
 * method keeps any state between calls.
 */
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MySql;
using Devart.SytaTor.Compare.UI;
using Devart.SytaTor.Compare.UI.MySql;
using Devart.SytaTor.Compare.Wizards;
using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.MySql
{
    /// <summary>
    /// Lists the types this assembly exports to the shell's integration loader, and gives the schema comparison's script
    /// preview window.
    /// </summary>
    public class ExportModule : global::Devart.Shell.Integration.Interfaces.IExportModule, global::Devart.Shell.Core.Interfaces.Services.Window.IToolWindowsProvider
    {
        #region IExportModule Members

        public System.Collections.Generic.IEnumerable<System.Type> GetExports()
        {
            // Builds a new array of ten types on each call, so exporting another type means adding
            // it to this list.
            return new[] {
                typeof(MySqlDataComparisonDocumentFactory),
                typeof(MySqlSchemaComparisonDocumentFactory),
                typeof(IocModuleRegistration),
                typeof(MySqlDataCompareModule),
                typeof(MySqlSchemaCompareModule),
                typeof(SchemaCompareDocumentOptionGroup),
                typeof(DataComparisonCommonOptionGroup),
                typeof(Devart.SytaTor.DataEditor.DataEditorOptionGroup),
                typeof(ScriptsFolderSynchronizationOptionGroup),
                typeof(ScriptsFolderStructureOptionsPage),
            };
        }

        #endregion

        public void ProvideToolWindows(global::Devart.Shell.Core.Interfaces.Services.Window.IToolWindowsContributor windowsContributor)
        {
            // Appends a newly created window info object on every call.
            windowsContributor.Append(new Commands.SchemaSync.SchemaComparisonPreviewToolWindowInfo());
        }
    }
}
