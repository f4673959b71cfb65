/*
 * Registers the schema-comparison command and holds ShowWizard, the routine that opens either kind
 * of comparison wizard. When the command runs, ShowWizard resolves the provider's comparison
 * service by ProviderId and builds the wizard and a comparison from that service's container. It
 * then fills in the wizard's source and target from command parameters. If the caller passes no
 * ComparisonCommandParameters, the parameters come from the explorer selection or the clicked
 * object.
 */
using Devart.SytaTor.Controls;
using System;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.Utils;

namespace Devart.SytaTor.Compare
{
    public class SchemaCompareModuleCommandHandlers
    {
        private readonly ICommandHandlerRegistrator commandTarget;
        private readonly CompareUIConsts uiConsts;

        public SchemaCompareModuleCommandHandlers(ICommandHandlerRegistrator commandTarget, CompareUIConsts uiConsts)
        {
            this.commandTarget = commandTarget;
            this.uiConsts = uiConsts;

            this.RegisterCommandHandlers();
        }

        /// <summary>
        /// This method is virtual so a subclass can register more commands. It runs from the base
        /// constructor, before any subclass constructor body.
        /// </summary>
        protected virtual void RegisterCommandHandlers()
        {
            bool isStudio = ServiceManager.Shell.IdeType == IdeType.DevartStudio;
            string commandGroup = this.uiConsts.CommandGroup;

            this.RegisterSchemaCompare(isStudio, commandGroup);
        }

        protected void RegisterSchemaCompare(bool isIdeTypeStudio, string commandGroup)
        {
            this.commandTarget.RegisterCommandHandlers("SchemaComparison", commandGroup, this.SchemaComparison_Invoke, this.Comparison_Update);
            if (isIdeTypeStudio)
            {
                this.commandTarget.RegisterCommandHandlers("SchemaComparisonMenu", "DatabaseCompare", this.SchemaComparison_Invoke, this.Comparison_Update);
            }
        }

        private void SchemaComparison_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            ShowWizard<ISchemaComparisonWizard, ISchemaComparison>(uiConsts.ProviderId, instance);
        }

        private void Comparison_Update(ICommand command, ref CommandStatus status, object instance)
        {
            command.Enabled = true;
        }

        /// <summary>
        /// TWizard and TComparison are resolved from the comparison service's container, and the
        /// resolved wizard is cast to IWizard.
        /// </summary>
        public static void ShowWizard<TWizard, TComparison>(string providerId, object instance)
        {
            IWizard wizard = null;
            IComparisonService ms = Devart.Shell.ServiceManager.GetContainer(providerId).Resolve<IComparisonService>();
            try
            {
                wizard = (IWizard)ms.Container.Resolve<TWizard>();
            }
            catch (Exception ex)
            {
                // If resolving fails with an inner OperationCanceledException, the open counts as
                // cancelled and the method returns without showing anything. Any other exception
                // is rethrown with its stack trace intact.
                if (ex.InnerException is OperationCanceledException)
                    return;

                throw;
            }

            // The comparison is handed to the wizard before any endpoint properties are set.
            wizard.SetProperty("Comparison", ms.Container.Resolve<TComparison>());

            ComparisonCommandParameters param = instance as ComparisonCommandParameters;

            // When instance is not a ComparisonCommandParameters, including when it is null,
            // parameters are built from the explorer selection or from the instance.
            if (param is null)
                param = CreateComparisonParamenters(instance);

            // The source is taken from one kind only, in this order: repository revision, then
            // scripts folder, then live connection. If none is set, the wizard gets no source
            // properties. For example, with both SourceRepositoryInfo and SourceScriptsFolder set,
            // only the source-control provider is used.
            if (!(param.SourceRepositoryInfo is null))
            {
                SourceControlMetadataProviderInfo spi = new SourceControlMetadataProviderInfo();
                spi.RepositoryInfo = param.SourceRepositoryInfo;
                spi.RevisionId = param.SourceRevisionId;
                wizard.SetProperty("SourceSourceControlMetadataProvider", spi);
            }
            else if (!string.IsNullOrEmpty(param.SourceScriptsFolder))
            {
                wizard.SetProperty("SourceScriptsFolderMetadataProvider", param.SourceScriptsFolder);
            }
            else if (param.SourceConnection != null)
            {
                wizard.SetProperty("SourceDataConnectionSupport", param.SourceConnection.ConnectionSupport);

                // A schema name is only sent together with a connection, and an empty name is not
                // sent.
                if (!string.IsNullOrEmpty(param.SourceSchema))
                {
                    wizard.SetProperty("SourceSchema", param.SourceSchema);
                }
            }

            // The target follows the same order as the source but is chosen on its own, so source
            // and target can be of different kinds.
            if (param.TargetRepositoryInfo != null)
            {
                SourceControlMetadataProviderInfo spi = new SourceControlMetadataProviderInfo();
                spi.RepositoryInfo = param.TargetRepositoryInfo;
                spi.RevisionId = param.TargetRevisionId;
                wizard.SetProperty("TargetSourceControlMetadataProvider", spi);
            }
            else if (!string.IsNullOrEmpty(param.TargetScriptsFolder))
            {
                wizard.SetProperty("TargetScriptsFolderMetadataProvider", param.TargetScriptsFolder);
            }
            else if (param.TargetConnection != null)
            {
                wizard.SetProperty("TargetDataConnectionSupport", param.TargetConnection.ConnectionSupport);

                if (!string.IsNullOrEmpty(param.TargetSchema))
                {
                    wizard.SetProperty("TargetSchema", param.TargetSchema);
                }
            }

            wizard.Execute();
        }

        /// <summary>
        /// With explorer nodes selected, the first node is the source and the second, if there is
        /// one, is the target; any further nodes are ignored. Without a selection, the instance
        /// alone gives the source. The schema is the database object's name, or the connection's
        /// Database when no object is found. A target is only set when a source exists, so
        /// selecting one database leaves the target empty.
        /// </summary>
        private static ComparisonCommandParameters CreateComparisonParamenters(object instance)
        {
            IDataConnectionSupport source = null;
            IDataConnectionSupport target = null;
            IDbObject sourceDb = null;
            IDbObject targetDb = null;
            IList<INode> selectedNodes = null;

            // The explorer service may be unregistered, or its hierarchy window may be null; in
            // either case the code falls back to the instance.
            if (ServiceManager.Container.IsRegistered<IExplorerService>())
            {
                IExplorerService srv = ServiceManager.Container.Resolve<IExplorerService>();
                if (srv.HierarchyWindow != null)
                {
                    selectedNodes = srv.HierarchyWindow.SelectedNodes;
                }
            }
            
            if (selectedNodes != null && selectedNodes.Count > 0)
            {
                source = PopupProviderUtils.GetConnectionSupportByObject(selectedNodes[0]);
                sourceDb = PopupProviderUtils.GetDatabase(selectedNodes[0]);
                if (selectedNodes.Count > 1)
                {
                    target = PopupProviderUtils.GetConnectionSupportByObject(selectedNodes[1]);
                    targetDb = PopupProviderUtils.GetDatabase(selectedNodes[1]);
                }
            }
            else
            {
                source = PopupProviderUtils.GetConnectionSupportByObject(instance);
                sourceDb = PopupProviderUtils.GetDbObject(instance, true);
            }

            ComparisonCommandParameters param = new ComparisonCommandParameters();
            if (source != null)
            {
                param.SourceConnection = source.DataConnection;
                param.SourceSchema = sourceDb != null ? sourceDb.Name : source.Database;

                if (target != null)
                {
                    param.TargetConnection = target.DataConnection;
                    param.TargetSchema = targetDb != null ? targetDb.Name : target.Database;
                }
            }
            return param;
        }

    }
}
