using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// Runs the comparison engine of the link's server type for the actions: compares two sides'
    /// objects and synchronizes a database with the objects of another side. Each call logs itself
    /// through its step.
    /// </summary>
    internal class LogicsProvider
    {
        private readonly IIocContainer comparisonContainer;

        public LogicsProvider(IIocContainer providerContainer)
        {
            comparisonContainer = providerContainer.IsRegistered<IComparisonService>() ? providerContainer.Resolve<IComparisonService>().Container : providerContainer;
        }

        public Task<IComparisonResult> CompareAndGetResultAsync(IList<SchemaObjectDefinition> source, IList<SchemaObjectDefinition> target, IServerInformation namingContext,
            CancellationToken cancellationToken, BaseSchemaAndDataComparisonAction action)
        {
            return RunStepAsync(action, () =>
            {
                ISchemaComparison comparison = comparisonContainer.Resolve<ISchemaComparison>();
                comparison.SourceProvider = new SchemaObjectsMetadataProvider(source, namingContext, StorageTypes.ScriptsFolder, null);
                comparison.TargetProvider = new SchemaObjectsMetadataProvider(target, namingContext, StorageTypes.ScriptsFolder, null);
                using (cancellationToken.Register(comparison.Cancel))
                    comparison.Start();
                cancellationToken.ThrowIfCancellationRequested();
                return comparison.Result;
            }, cancellationToken);
        }

        /// <summary>
        /// Runs on the database the statements that make the objects marked IncludeInScript in the
        /// result like the source's.
        /// </summary>
        public Task<SynchronizationScript> SynchronizeAsync(IComparisonResult comparisonResult, IList<SchemaObjectDefinition> source, IDatabaseMetadataProvider target,
            CancellationToken cancellationToken, BaseSchemaAndDataComparisonAction action)
        {
            return RunStepAsync(action, () =>
            {
                using (ISchemaSynchronization synchronization = comparisonContainer.Resolve<ISchemaSynchronization>())
                {
                    synchronization.Initialize(comparisonResult, null, new SchemaObjectsMetadataProvider(source, target.ServerInformation, StorageTypes.ScriptsFolder, target.SchemaName), target);
                    synchronization.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteAgainstServer);
                    using (cancellationToken.Register(synchronization.Cancel))
                        return synchronization.Synchronize();
                }
            }, cancellationToken);
        }

        internal static async Task<T> RunStepAsync<T>(BaseSchemaAndDataComparisonAction action, Func<T> step, CancellationToken cancellationToken)
        {
            action?.Start();
            try
            {
                T result = await Task.Run(step, cancellationToken);
                action?.Finish();
                return result;
            }
            catch (Exception exception)
            {
                action?.Fail(exception);
                throw;
            }
        }
    
        /// <summary>
        /// The sides of the action that runs this provider.
        /// </summary>
        internal WorkingSchemaMetadataProvider Sides { get; set; }

        /// <summary>
        /// Makes the target side (the database) hold the objects marked IncludeInScript in the result as the source
        /// side holds them; a step with nothing marked does nothing.
        /// </summary>
        public async Task SaveRevisionsState(IComparisonResult comparisonResult, ReferencePropertyName source, ReferencePropertyName target, IServerInformation namingContext,
            CancellationToken cancellationToken, BaseSchemaAndDataComparisonAction action)
        {
            if (target != ReferencePropertyName.Database)
                throw new NotSupportedException("Only the database takes a synchronization.");
            if (comparisonResult.ComparisonObjects.Any(o => o.IncludeInScript))
                await SynchronizeAsync(comparisonResult, Sides.GetObjects(source), Sides.DatabaseProvider, cancellationToken, action);
            else
                await RunStepAsync(action, () => true, cancellationToken);
        }

        /// <summary>
        /// The link's static data after the rows given are synchronized: the tables named, with the tables of the rows
        /// of static data that are not the database's alone; false (and none) when a name can't be made valid.
        /// </summary>
        public bool TrySerializeDataMapping(IEnumerable<SourceControlRevisionItem> revisions, IEnumerable<string> dataNames, ISchemaObjectNameConverter converter, out IList<string> linkedData)
        {
            linkedData = null;
            List<string> names = new List<string>();
            try
            {
                foreach (string name in dataNames.Concat(revisions.OfType<DataRevisionItem>().Where(r => r.State != SourceControlComparisonState.InTarget).Select(r => r.Name)))
                {
                    string validated = converter.Validate(name, Sides.NamingContext);
                    if (string.IsNullOrEmpty(validated))
                        return false;
                    if (!names.Contains(validated, StringComparer.OrdinalIgnoreCase))
                        names.Add(validated);
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
            linkedData = names;
            return true;
        }

        /// <summary>
        /// Reads the side again: its objects and its static data.
        /// </summary>
        public Task UpdateCompareStateAsync(ReferencePropertyName side, IServerInformation namingContext, CancellationToken cancellationToken, BaseSchemaAndDataComparisonAction action)
        {
            return RunStepAsync(action, () =>
            {
                Sides.GetSchemaMetadata(side).Refresh();
                Sides.RefreshData();
                return true;
            }, cancellationToken);
        }

        /// <summary>
        /// Makes the database's rows of the static-data tables given like another side's (sourceToTarget: the target
        /// side is written, else the source side; only the database can be). The database's rows are read afresh
        /// unless the row kept those it was compared with; a table the database lacks is passed over.
        /// </summary>
        public Task UpdateRevisionsStateAsync(IEnumerable<DataRevisionItem> data, ReferencePropertyName source, ReferencePropertyName target, bool sourceToTarget,
            IServerInformation namingContext, CancellationToken cancellationToken, BaseSchemaAndDataComparisonAction action)
        {
            ReferencePropertyName written = sourceToTarget ? target : source;
            ReferencePropertyName from = sourceToTarget ? source : target;
            if (written != ReferencePropertyName.Database)
                throw new NotSupportedException("Only the database's rows are synchronized.");
            return RunStepAsync(action, () =>
            {
                List<IComparisonObject> tables = new List<IComparisonObject>();
                foreach (DataRevisionItem item in data.ToList())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    TableRecords database = item.SourceDataSource ?? Sides.ReadDatabaseRecords(item.Name);
                    if (database == null)
                        continue;
                    TableRecords wanted = (from == ReferencePropertyName.SourceFolder ? item.TargetDataSource : null) ?? DictionaryExtensions.GetValueOrDefault(Sides.GetDataTables(from), item.Name, null);
                    tables.Add(new DataComparisonObject(wanted ?? new NullDataDbTable(database), database));
                }
                if (!tables.Any(t => t.IncludeInScript))
                    return 0;
                IDataSynchronization synchronization = comparisonContainer.Resolve<IDataSynchronization>();
                synchronization.Initialize(new ComparisonResult(tables), null, null, Sides.DatabaseProvider);
                SynchronizationScript script = synchronization.GenerateScript();
                Sides.DatabaseProvider.Execute(script.Statements);
                Sides.RefreshData();
                return script.Statements.Count;
            }, cancellationToken);
        }
    }
}
