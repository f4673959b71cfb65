/*
 * Compares Database with SourceFolder and sorts each non-equal object into one of two change lists
 * on SourceControlModel. The gBnD list is the one fBl7 scans for marked changes.
 */
namespace SourceControlOperations
{
  using System.Threading.Tasks;
  using System.Threading;

  using Devart.SytaTor;
  using Devart.SytaTor.Compare;

  internal class VBl8 : UBKB
  {
    public VBl8(nBnL data, oBhj options)
      : base(data, options)
    {
    }

    protected override async Task LEQQ(CancellationToken cancellationToken)
    {
      nBHt action = new nBHt(gBT8.Compare, nBTU.Database, nBTU.SourceFolder, PBKs());
      // The DbObjects of VBhV and XBhk are passed as the first and second object sets, in that
      // order.
      var comparisonResult = await DBxd.zBx5(rBKt().VBhV().DbObjects, rBKt().XBhk().DbObjects, rBKt().NBh6(), cancellationToken, action);

      DistributeChanges(comparisonResult);
    }

    private void DistributeChanges(IComparisonResult comparisonResult)
    {
      foreach (IComparisonObject comparisonObject in comparisonResult.ComparisonObjects)
      {
        ISchemaComparisonObject schemaComparisonObject = comparisonObject as ISchemaComparisonObject;
        // Skips only schema objects excluded by a filter; objects that are not schema comparison
        // objects are always kept.
        if (!(schemaComparisonObject != null && schemaComparisonObject.ExcludedByFilter))
        {
          switch (comparisonObject.State)
          {
            // Equal objects go into neither list, as would any state without a case here.
            case ComparisonState.Equal:
              break;
            case ComparisonState.Left:
            case ComparisonState.Right:
            case ComparisonState.Mapped:
              SourceControlModel.jBnK().Add(new pB4P(comparisonObject));
              break;
            case ComparisonState.Different:
            case ComparisonState.Unknown:
            case ComparisonState.Older:
            case ComparisonState.Orphan:
              SourceControlModel.gBnD().Add(new pB4P(comparisonObject));
              break;
          }
        }
      }
    }
  }
}
