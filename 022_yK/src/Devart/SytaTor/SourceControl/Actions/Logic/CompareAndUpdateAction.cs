/*
 * Compares the source folder with the database, applies the result to the revisions, stores
 * revision state, data mapping and links, then refreshes the state of data revisions and the whole
 * compare state. ConfigureLogActions creates the five comparison action fields, and
 * ExecuteInternal passes them to LogicsProvider and the CompareStateUpdater, so it relies on them
 * existing first. The schema name converter is created lazily from the IoC container of the link's
 * provider.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    internal class CompareAndUpdateAction : LoggedSourceControlAction
    {
        /// <summary>
        /// Runs the last step of ExecuteInternal with the updateDf action; the instance comes from
        /// the constructor's caller.
        /// </summary>
        CompareStateUpdater _compareStateUpdater;
        private BaseSchemaAndDataComparisonAction compareAction;
        private BaseSchemaAndDataComparisonAction syncAction;
        private BaseSchemaAndDataComparisonAction syncDataAction;
        private BaseSchemaAndDataComparisonAction refreshRepositoryAction;
        private BaseSchemaAndDataComparisonAction updateDf;
        /// <summary>
        /// Lazy, so the converter is only resolved when TrySerializeDataMapping first needs it, and
        /// then once per action instance.
        /// </summary>
        private System.Lazy<Devart.SytaTor.ISchemaObjectNameConverter> converter;

        public CompareAndUpdateAction(ISourceControlModel model, SourceControlPanelModel visualModel,
            CompareStateUpdater compareStateUpdater)
            : base(model, visualModel)
        {
            _compareStateUpdater = compareStateUpdater;
            converter =
                new System.Lazy<Devart.SytaTor.ISchemaObjectNameConverter>(() => this.CreateSchemaConvertor());
        }

        ISchemaObjectNameConverter CreateSchemaConvertor()
        {
            // The container is chosen by the link's connection provider, so the converter is
            // resolved from that provider's services.
            var container = Devart.Shell.ServiceManager.GetContainer(SourceControlModel.Link.ConnectionModel.Provider);
            return Devart.Shell.IocContainerExtentions.Resolve<ISchemaObjectNameConverter>(container);
        }

        protected override CompareOptions DefaultCompareOptions => CompareOptions.GetLatest;

        /// <summary>
        /// Each action gets its own progress sink; they are added as compare, sync, refresh
        /// repository, sync data, updateDf, which is not the order of the fields.
        /// </summary>
        protected override void ConfigureLogActions(List<ILogAction> actionList)
        {
            compareAction = new BaseSchemaAndDataComparisonAction(Operations.Compare,
                ReferencePropertyName.SourceFolder, ReferencePropertyName.Database, CreateProgressSink());

            syncAction = new BaseSchemaAndDataComparisonAction(Operations.Synchronize,
                ReferencePropertyName.SourceFolder, ReferencePropertyName.Database, CreateProgressSink());

            syncDataAction = new BaseSchemaAndDataComparisonAction(Operations.SynchronizeData,
                ReferencePropertyName.SourceFolder, ReferencePropertyName.Database, CreateProgressSink());

            // Refresh repository and updateDf name a single reference; their second reference is
            // None.
            refreshRepositoryAction = new BaseSchemaAndDataComparisonAction(Operations.RefreshRepository,
                ReferencePropertyName.Database, ReferencePropertyName.None, CreateProgressSink());

            updateDf = new BaseSchemaAndDataComparisonAction(CompareOptions.UpdateDf,
                ReferencePropertyName.DatabaseFolder, ReferencePropertyName.None, CreateProgressSink());

            actionList.Add(compareAction);
            actionList.Add(syncAction);
            actionList.Add(refreshRepositoryAction);
            actionList.Add(syncDataAction);
            actionList.Add(updateDf);
        }

        protected override async Task ExecuteInternal(CompareAndSyncParams actionParams)
        {
            // Working schema objects come first and current ones second, the opposite of
            // CompareAction's call, with SourceFolder and Database as compareAction's references.
            var compareResult = await LogicsProvider.CompareAndGetResultAsync(WorkingSchemaMetadataProvider.WorkingSchemaMetadata.DbObjects, 
                WorkingSchemaMetadataProvider.CurrentSchemaMetadata.DbObjects, 
                WorkingSchemaMetadataProvider.NamingContext,
                actionParams.CancellationToken, 
                compareAction);
            // Revisions given in the parameters take precedence; if they are null, the model's
            // full revision list is analysed and updated.
            var revisions = actionParams.Revisions ?? SourceControlModel.Revisions;
            CompareExtentions.Analyse(compareResult, revisions);
            await LogicsProvider.SaveRevisionsState(compareResult, ReferencePropertyName.SourceFolder,
                ReferencePropertyName.Database, WorkingSchemaMetadataProvider.NamingContext, actionParams.CancellationToken,
                syncAction);
            // Links are saved only when serialization succeeds; otherwise LinkedData keeps its
            // previous value.
            if (LogicsProvider.TrySerializeDataMapping(revisions, WorkingSchemaMetadataProvider.SourceDataNames,
                    converter.Value, out var linkedData))
            {
                SourceControlModel.Link.LinkedData = linkedData;
                ((SourceControlActions.SourceControlService)Devart.Shell.IocContainerExtentions.Resolve<ISourceControlService>(Devart.Shell.ServiceManager.Container)).SaveLinks();
            }
            // Selects data revisions not in state InTarget. The query is lazy, so it is enumerated
            // again by UpdateStoredDataSources and by the update call below.
            var i = revisions.Where(o => o.ObjectType == ComparisonObjectType.Data &&
                                         o.State != SourceControlComparisonState.InTarget);
            // Cast assumes every such data revision is a DataRevisionItem; if one is not,
            // enumeration throws InvalidCastException.
            var data = i.Cast<DataRevisionItem>();
            UpdateStoredDataSources(data);
            // Because data is lazy, the UpdatedDataSourceExists filter below is evaluated only
            // when UpdateRevisionsStateAsync enumerates it, which is after this refresh has
            // finished.
            await LogicsProvider.UpdateCompareStateAsync(ReferencePropertyName.Database, WorkingSchemaMetadataProvider.NamingContext,
	            actionParams.CancellationToken, this.refreshRepositoryAction);
            data = data
                .Where(UpdatedDataSourceExists);
            // Updates data revisions from Database towards SourceFolder, only for those whose
            // table is still in SourceDataTables.
            await LogicsProvider.UpdateRevisionsStateAsync(data, ReferencePropertyName.Database, ReferencePropertyName.SourceFolder,
                false, WorkingSchemaMetadataProvider.NamingContext, actionParams.CancellationToken, this.syncDataAction);
            await _compareStateUpdater.UpdateStateAsync(actionParams, updateDf);
        }
        /// <summary>
        /// Clears SourceDataSource for each data revision whose table is in SourceDataTables,
        /// differs from its target table, and whose compared source is not a NullDataDbTable
        /// placeholder.
        /// </summary>
        void UpdateStoredDataSources(IEnumerable<DataRevisionItem> data) {
            foreach (var source in data)
            {
                var name = CompareExtentions.GetFullName(source, WorkingSchemaMetadataProvider.Database);
                // The indexer is used rather than TryGetValue, so every name here is expected to
                // be present in TargetDataTables.
                TableRecords target = WorkingSchemaMetadataProvider.TargetDataTables[name];
                TableRecords databaseSchemaTable;
                if (WorkingSchemaMetadataProvider.SourceDataTables.TryGetValue(name, out databaseSchemaTable) &&
                    !
                        CompareExtentions.IsEqual(databaseSchemaTable, target) && source.ComparedData.Source.ObjectType != "NullDataDbTable")
                {
			            source.SourceDataSource = null;
                }
            }
        }

        /// <summary>
        /// Builds the full name with the working database, the same way UpdateStoredDataSources
        /// does, and keeps the item only if that name is a key in SourceDataTables.
        /// </summary>
        bool UpdatedDataSourceExists(DataRevisionItem revisionItem)
        {
            var name = CompareExtentions.GetFullName(revisionItem, WorkingSchemaMetadataProvider.Database);
            return WorkingSchemaMetadataProvider.SourceDataTables.ContainsKey(name);
        }
    }
}
