/*
 * Prepares and runs a schema synchronization for a source-control link, where the target can be
 * the database, the source folder or the database folder. The constructor resolves one
 * synchronization object and two named strategies from the comparison service's container.
 * PrepareSynchronization reads ComparisonResult, TargetType and SourceType, so these must be set
 * first. It initializes the synchronization, picks a strategy and dependency lists by TargetType,
 * then recomputes additional dependencies. ExecuteCoreAsync hands the actual work to dBKx on a
 * thread-pool thread.
 */
#nullable enable
namespace SourceControlOperations
{
    using Devart.SytaTor;
    using Devart.SytaTor.Compare;
    using Devart.SytaTor.VersionControl;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System;
    using Devart.Shell;

    internal partial class zBKH: SourceControlTask
    {
        private ISchemaSynchronization synchronization;
        private ISchemaSynchronizationStrategy directStrategy;
        private ISchemaSynchronizationStrategy scriptFolderStrategy;

        public zBKH(LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext sourceControlCommandContext)
            : base(model, sourceControlCommandContext)
        {
            // Status bar updates are switched off on this synchronization instance as soon as it
            // is resolved.
            synchronization = sourceControlCommandContext.Container.Resolve<IComparisonService>().Container.Resolve<ISchemaSynchronization>();
            synchronization.UpdateStatusBar = false;
            // Both strategies are resolved once, by registration name, and kept so
            // PrepareSynchronization can assign either one later.
            directStrategy = sourceControlCommandContext.Container.Resolve<IComparisonService>().Container.Resolve<ISchemaSynchronizationStrategy>("DirectSynchronizationStrategy");
            scriptFolderStrategy = sourceControlCommandContext.Container.Resolve<IComparisonService>().Container.Resolve<ISchemaSynchronizationStrategy>("ScriptFolderSynchronizationStrategy");
        }

        protected override void Dispose(bool disposing)
        {
            // Only the synchronization object is disposed here; the two strategies are left as
            // they are.
            synchronization.Dispose();
        }

        public SourceControlLocation TargetType { get; set; }

        public SourceControlLocation SourceType { get; set; }

        public IComparisonResult? ComparisonResult { get; set; }

        public IList<IRevisionItem>? RevisionItems { get; set; }

        protected override Task ExecuteCoreAsync(CancellationToken cancellationToken)
        {
            // The cancellation token goes to dBKx only, not to Task.Run, and any exception from
            // dBKx faults the returned task.
            return Task.Run(delegate
            {
                dBKx(cancellationToken);
            });
        }

        private void PrepareSynchronization()
        {
            IDbObjectsMetadataProvider metadataProvider = SourceControlActions.DataComparisonUtils.VBxO(CommandContext.Container, SourceControlModel);
            // The source provider comes from VBxO, and the target provider is built from
            // TargetType through CreateMetadataProvider.
            synchronization.Initialize(ComparisonResult, SourceControlModel.Options.SchemaComparisonOptions, metadataProvider, CreateMetadataProvider(TargetType));
            switch (TargetType)
            {
                case SourceControlLocation.Database:
                    synchronization.SynchronizationStrategy = directStrategy;
                    // For a database target, the source dependencies depend on SourceType:
                    // SourceFolder uses modified-object dependencies, and any other source, such
                    // as DatabaseFolder, uses deleted-object dependencies.
                    synchronization.SourceDependencies = SourceType == SourceControlLocation.SourceFolder ? SourceControlModel.GetModifiedObjectDependencies() : SourceControlModel.GetDeletedObjectDependencies();
                    synchronization.TargetDependencies = SourceControlModel.GetNewObjectDependencies();
                    break;
                case SourceControlLocation.SourceFolder:
                case SourceControlLocation.DatabaseFolder:
                    // Both folder targets use the script-folder strategy and clear both dependency
                    // lists.
                    synchronization.SynchronizationStrategy = scriptFolderStrategy;
                    synchronization.SourceDependencies = null;
                    synchronization.TargetDependencies = null;
                    break;
                default:
                    // Any other location value throws an ArgumentException with no message.
                    throw new ArgumentException();
            }

            UpdateAdditionalDependencies();
        }

        private void UpdateAdditionalDependencies()
        {
            // A DatabaseFolder target skips this step, so dependency flags stay untouched.
            if (TargetType == SourceControlLocation.Database || TargetType == SourceControlLocation.SourceFolder)
            {
                // The objects not yet marked as dependencies are captured before the recompute.
                // The cast throws if an object is not a schema comparison object, and a null
                // ComparisonResult throws here.
                var explicitObjects = ComparisonResult!.ComparisonObjects.Where(delegate (IComparisonObject c)
                {
                    return !((ISchemaComparisonObject)c).IncludedAsDependency;
                }).ToList();
                synchronization.UpdateAdditionalDependencies();
                synchronization.GetAdditionalDependencies().ForEach(delegate (ISchemaComparisonObject c)
                {
                    // An object the user had picked explicitly is set back to explicit, even when
                    // the recompute also lists it as a dependency.
                    if (explicitObjects.Contains(c))
                        c.IncludedAsDependency = false;
                });
            }
        }

        /// <summary>
        /// The parameter is named sourceType, but PrepareSynchronization passes TargetType.
        /// Database uses kBxG, and each folder location uses MBxV with its own path.
        /// </summary>
        private IMetadataProvider CreateMetadataProvider(SourceControlLocation sourceType)
        {
            switch (sourceType)
            {
                case SourceControlLocation.Database:
                    return SourceControlActions.DataComparisonUtils.kBxG(CommandContext.Container, SourceControlModel.Link.GetDataConnectionSupport(), SourceControlModel.Link.Database);
                case SourceControlLocation.SourceFolder:
                    return SourceControlActions.DataComparisonUtils.MBxV(CommandContext.Container, SourceControlModel.Link.SourceFolderPath, SourceControlModel.Link.GetDataConnectionSupport().ServerInformation, SourceControlModel.Link.Database);
                case SourceControlLocation.DatabaseFolder:
                    return SourceControlActions.DataComparisonUtils.MBxV(CommandContext.Container, SourceControlModel.Options.DatabaseFolderPath, SourceControlModel.Link.GetDataConnectionSupport().ServerInformation, SourceControlModel.Link.Database);
                default:
                    throw new ArgumentException();
            }
        }
    }
}
