/*
 * Runs a data comparison on a background task between a metadata provider for the linked database
 * and one read from the linked source folder, then records differing tables as data revisions.
 * GetDataNameToOperationDictionary classifies each data name by the side it occurs on; the loop
 * maps each name's table pair into the comparison's mapper, filling a missing side with a
 * NullDataDbTable placeholder. After the comparison runs, SetChangedDataRevisions reads its result
 * using the same dictionary. The token is checked between steps and cancels the comparison while
 * it runs.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    internal class CompareDataAction : SourceControlAction
    {
        /// <summary>
        /// Target marks names only in the source names, Source names only in the target names, and
        /// Both names in both lists.
        /// </summary>
        enum OperationType
        {
            Target,
            Source,
            Both
        }
        public CompareDataAction(ISourceControlModel model, SourceControlPanelModel visualModel)
            : base(model, visualModel)
        {
        }
        protected override Task ExecuteInternal(CancellationToken cancellationToken)
        {
            // All work, including metadata provider creation, runs on the thread pool; nothing is
            // created or recorded when no data names exist.
            return Task.Run(() =>
            {
                cancellationToken.ThrowIfCancellationRequested();

                IDictionary<string, OperationType> dataNameToOperation = GetDataNameToOperationDictionary();
                if (dataNameToOperation.Count > 0)
                {
                    IDatabaseMetadataProvider targetMetadataProvider = CompareExtentions.CreateCurrentSchemaMetadataProvider(
                        WorkingSchemaMetadataProvider.VersionControlDatabase, SourceControlModel.Link.GetLinkDatabase(), SourceControlModel.Link.Database);

                    IMetadataProvider sourceMetadataProvider = CompareExtentions.CreateWorkingSchemaMetadataProviderFromFileSystem(
                        WorkingSchemaMetadataProvider.VersionControlDatabase,
                        SourceControlModel.Link.SourceFolderPath, SourceControlModel.Link.GetLinkDatabase().ServerInformation, SourceControlModel.Link.Database);

                    IDataComparison dataForget = CompareExtentions.CreateDataCompare(targetMetadataProvider, sourceMetadataProvider, WorkingSchemaMetadataProvider, SourceControlModel.Options.DataComparisonOptions, null);

                    foreach (var item in dataNameToOperation)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        // A name missing from either table dictionary yields null instead of
                        // throwing.
                        TableRecords sourceObj = DictionaryExtensions.GetValueOrDefault(WorkingSchemaMetadataProvider.SourceDataTables, item.Key, null);
                        TableRecords destinationObj = DictionaryExtensions.GetValueOrDefault(WorkingSchemaMetadataProvider.TargetDataTables, item.Key, null);
                        // When both tables exist and differ, one side is dropped so the mapper
                        // pairs the other with a placeholder: for a Both name the destination
                        // becomes null, so CopyObjectLists builds the target from a clone of the
                        // source. Equal and single-sided pairs pass unchanged.
                        if (sourceObj != null && destinationObj != null && !CompareExtentions.IsEqual(sourceObj, destinationObj))
                        {
                            switch (item.Value)
                            {
                                case OperationType.Target:
                                case OperationType.Both:
                                    destinationObj = null;
                                    break;
                                case OperationType.Source:
                                    sourceObj = null;
                                    break;
                            }
                        }
                        CopyObjectLists(dataForget, sourceObj, destinationObj);
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    // The token is tied to dataForget.Cancel only while the comparison runs;
                    // disposing the registration removes it.
                    using(cancellationToken.Register(dataForget.Cancel))
                        DiffCompareHelper.DataGetCompareHelper(dataForget);

                    SetChangedDataRevisions(dataForget, dataNameToOperation);
                }
            });
        }
        private void CopyObjectLists(IDataComparison dataComparison, IDbObject source, IDbObject target)
        {
            // Throws when neither side exists, for example a name in the name lists with no table
            // in either dictionary.
            Devart.ComponentModel.Argument.VerifyNotNull(source ?? target, "source AND target");
            // After the check above at least one side is non-null, so at most one of these two
            // lines builds a placeholder from a clone of the other side.
            source = source ?? new NullDataDbTable((TableRecords)target.CloneTo(null));
            target = target ?? new NullDataDbTable((TableRecords)source.CloneTo(null));
            dataComparison.Mapper.MapComparisonObject(source, target, false);
        }

        private IDictionary<string, OperationType> GetDataNameToOperationDictionary()
        {
            // Example: source names {A, B} and target names {B, C} give A to Target, C to Source
            // and B to Both. Except and Intersect yield distinct names in disjoint groups, so
            // ToDictionary meets no duplicate key.
            var intersectedCollection = WorkingSchemaMetadataProvider.SourceDataNames.Intersect(WorkingSchemaMetadataProvider.TargetDataNames);
            var exceptSourceCollection = WorkingSchemaMetadataProvider.SourceDataNames.Except(intersectedCollection);
            var exceptTargetCollection = WorkingSchemaMetadataProvider.TargetDataNames.Except(WorkingSchemaMetadataProvider.SourceDataNames);
            var dataNameToOperation = exceptSourceCollection.Select(name => (name, OperationType.Target))
                .Concat(exceptTargetCollection.Select(name => (name, OperationType.Source)))
                .Concat(intersectedCollection.Select(name => (name, OperationType.Both))).ToDictionary(o => o.name, o => o.Item2);
            return dataNameToOperation;
        }

        private void SetChangedDataRevisions(IDataComparison comparison, IDictionary<string, OperationType> dataNameToOperation)
        {
            foreach (var item in comparison.Result.ComparisonObjects)
            {
                string name = CompareExtentions.GetComparisonObjectFullName(item, WorkingSchemaMetadataProvider.Database);
                // Throws KeyNotFoundException if a result object's full name, built with the
                // working database, is not one of the classified names.
                switch (dataNameToOperation[name])
                {
                    case OperationType.Source:
                        SourceControlModel.ComparedDatabaseRevisions.Add(new DataRevisionItem(item, SourceControlComparisonState.InSource, null, null));
                        break;
                    case OperationType.Target:
                        SourceControlModel.ComparedDatabaseRevisions.Add(new DataRevisionItem(item, SourceControlComparisonState.InTarget, null, null));
                        break;
                    case OperationType.Both:
                        // Single-sided names are always recorded; names on both sides are recorded
                        // as Changed only when their state is not NotDifferent.
                        if(item.State != ComparisonState.NotDifferent)
                            SourceControlModel.ComparedDatabaseRevisions.Add(new DataRevisionItem(item, SourceControlComparisonState.Changed, null, null));
                        break;
                }
            }
        }

    }
}
