/*
 * Builds metadata providers over two sets of script-read objects and runs the shared comparison
 * field on them. Both providers use the link's server naming context. Cancellation reaches the
 * comparison only while Start runs, and is checked once more afterwards.
 */
namespace SourceControlOperations
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Devart.SytaTor;
    using Devart.SytaTor.Compare;
    using Devart.SytaTor.SourceControl.Actions.Logic;

    internal partial class CompareTask
    {
        /// <summary>
        /// Compares the two sides' objects (read from their scripts) with the comparison of the link's server type.
        /// </summary>
        private IComparisonResult CompareObjects(IEnumerable<IDbObject> leftObjects, IEnumerable<IDbObject> rightObjects, CancellationToken cancellationToken)
        {
            IServerInformation namingContext = SourceControlModel.Link.GetDataConnectionSupport().ServerInformation;
            comparison.SourceProvider = new SchemaObjectsMetadataProvider(Definitions(leftObjects), namingContext, StorageTypes.ScriptsFolder, null);
            comparison.TargetProvider = new SchemaObjectsMetadataProvider(Definitions(rightObjects), namingContext, StorageTypes.ScriptsFolder, null);
            // The registration is disposed when Start returns, so a later cancel no longer reaches
            // this comparison.
            using (cancellationToken.Register(comparison.Cancel))
                comparison.Start();
            // A cancel during Start surfaces here as OperationCanceledException instead of
            // returning a partial Result.
            cancellationToken.ThrowIfCancellationRequested();
            return comparison.Result;
        }

        /// <summary>
        /// Null gives an empty list, and items that are not SchemaObjectDefinition are dropped, so
        /// a side holding only other types compares as empty.
        /// </summary>
        private static IList<SchemaObjectDefinition> Definitions(IEnumerable<IDbObject> dbObjects)
        {
            return (dbObjects ?? Enumerable.Empty<IDbObject>()).OfType<SchemaObjectDefinition>().ToList();
        }
    }
}
