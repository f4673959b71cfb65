/*
 * Registers the warnings options page under the documents category at order 65. It builds the
 * shared base page for the rules provider whose GUID text comes from
 * ExecutionWarningsOptionsController.RulesProviderId.
 */
using Devart.SytaTor.ExecutionListener.ExecutionWarnings;
using Devart.Shell;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    [DocumentsOptionPageCategory]
    [OptionPageAttribute(Id = "ExecutionWarningsOptionsPage",
        Order = 65, Category = "Documents", Name = "ExecutionWarningsOptionsBranch",
        Resource = typeof(Devart.SytaTor.ExecutionWarningsSR))]
    [EnvironmentOptionPageCategoryAttribute]
    class MySqlExecutionWarningsOptionPage :
        Devart.SytaTor.ExecutionListener.ExecutionWarnings.ExecutionWarningsOptionPage
    {
        public MySqlExecutionWarningsOptionPage():
            base(new System.Guid(ExecutionWarningsOptionsController.RulesProviderId))
        {
        }
    }
}
