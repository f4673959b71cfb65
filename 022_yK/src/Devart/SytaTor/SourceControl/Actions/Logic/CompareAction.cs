/*
 * Compares the current schema metadata objects against the working schema metadata objects and
 * sorts every resulting comparison object into one of two model collections. ExecuteInternal
 * builds one compare action with Database and SourceFolder as its references, awaits
 * LogicsProvider with both object sets, the naming context and the token, and then hands the
 * result to ProcessComparisonResult. The objects arrive in the reverse order from the comparison
 * in CompareAndUpdateAction.
 */
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    internal class CompareAction : SourceControlAction
    {
        public CompareAction(ISourceControlModel model, SourceControlPanelModel visualModel)
            : base(model, visualModel)
        {
        }

        protected override async Task ExecuteInternal(CancellationToken cancellationToken)
        {
            // The action labels the comparison and reports progress through its own sink; it is
            // passed as the last argument of the comparison call below.
            var compareAction = new BaseSchemaAndDataComparisonAction(Operations.Compare,
                ReferencePropertyName.Database, ReferencePropertyName.SourceFolder, CreateProgressSink());

            var comparisonResult = await LogicsProvider.CompareAndGetResultAsync(
                WorkingSchemaMetadataProvider.CurrentSchemaMetadata.DbObjects,
                WorkingSchemaMetadataProvider.WorkingSchemaMetadata.DbObjects,
                WorkingSchemaMetadataProvider.NamingContext,
                cancellationToken,
                compareAction);

            ProcessComparisonResult(comparisonResult);
        }
        
        private void ProcessComparisonResult(IComparisonResult comparisonResult)
        {
            foreach (IComparisonObject item in comparisonResult.ComparisonObjects)
            {
                // Only schema comparison objects carry ExcludedByFilter, so other items skip this
                // check and go straight to the switch.
                if (item is ISchemaComparisonObject ob)
                {
                    if (ob.ExcludedByFilter)
                    {
                        continue;
                    }
                }
                // Different, SourceOnly and TargetOnly go to ComparedDatabaseRevisions;
                // NotComparable, Skipped and Equal go to FilteredRevisions; any other state adds
                // nothing.
                switch (item.State)
                {
                    case ComparisonState.Different:
                    case ComparisonState.SourceOnly:
                    case ComparisonState.TargetOnly:
                        SourceControlModel.ComparedDatabaseRevisions.Add(new SourceControlRevisionItem(item));
                        break;
                    case ComparisonState.NotComparable:
                    case ComparisonState.Skipped:
                    case ComparisonState.Equal:
                        SourceControlModel.FilteredRevisions.Add(new SourceControlRevisionItem(item));
                        break;
                }
            }
        }
    }
}
