/*
 * Registers the data-comparison command with the shell and opens the data comparison wizard when
 * it runs, reusing the generic ShowWizard from the schema handlers. The constructor stores the
 * registrator and the provider constants and registers right away, so both must be ready before
 * construction.
 */
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.SytaTor.Compare
{
    public class DataCompareModuleCommandHandlers
    {
        private readonly ICommandHandlerRegistrator commandTarget;
        private readonly CompareUIConsts uiConsts;

        public DataCompareModuleCommandHandlers(ICommandHandlerRegistrator commandTarget, CompareUIConsts uiConsts)
        {
            this.commandTarget = commandTarget;
            this.uiConsts = uiConsts;

            this.RegisterCommandHandlers();
        }

        protected void RegisterCommandHandlers()
        {
            // Only the Studio shell gets the extra menu entry that RegisterDataCompare adds.
            bool isStudio = ServiceManager.Shell.IdeType == IdeType.DevartStudio;
            string commandGroup = this.uiConsts.CommandGroup;

            this.RegisterDataCompare(isStudio, commandGroup);
        }

        protected void RegisterDataCompare(bool isIdeTypeStudio, string commandGroup)
        {
            this.commandTarget.RegisterCommandHandlers("DataComparison", commandGroup, this.DataComparison_Invoke, Comparison_Update);
            if (isIdeTypeStudio)
            {
                // In Studio, the same invoke and update handlers are also registered under the
                // fixed "DatabaseCompare" group, so both entries behave the same.
                this.commandTarget.RegisterCommandHandlers("DataComparisonMenu", "DatabaseCompare", this.DataComparison_Invoke, Comparison_Update);
            }
        }

        private void DataComparison_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            SchemaCompareModuleCommandHandlers.ShowWizard<IDataComparisonWizard, IDataComparison>(uiConsts.ProviderId, instance);
        }

        /// <summary>
        /// The update handler never disables the command, so it is enabled in every context.
        /// </summary>
        private static void Comparison_Update(ICommand command, ref CommandStatus status, object instance)
        {
            command.Enabled = true;
        }

    }
}
