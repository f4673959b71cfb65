using System;
using System.Collections.Generic;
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
    }
}
