namespace SourceControlOperations;

using Devart.SytaTor.Compare;
using Devart.SytaTor;

using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System;

internal class DatabaseChangesComparisonTask : UBKB {
  public DatabaseChangesComparisonTask(nBnL option, oBhj interactionMessageService) : base(option,
interactionMessageService) {}

  protected override Task LEQQ(CancellationToken cancellationToken) {
    return CompareAsync(cancellationToken);
  }
  private async Task CompareAsync(CancellationToken cancellationToken) {
    nBHt compareOptions = new nBHt(gBT8.Compare, nBTU.Database,
nBTU.DatabaseFolder, PBKs());
    nBHt compareOptions1 = new nBHt(gBT8.Compare, nBTU.SourceFolder,
nBTU.DatabaseFolder, PBKs());
    nBHt compareOptions2 = new nBHt(gBT8.Compare, nBTU.Database,
nBTU.SourceFolder, PBKs());
    // Flags are copied before either comparison starts so both see them.
    if (Devart.SytaTor.SytaTorUtils.GetOptionValue<bool>(SourceControlModel.
Options.SchemaComparisonOptions, "IgnoreConstraintSystemNames", false))
{
      CopySystemNamedFlagsFromTables();
    }
    Task<IComparisonResult> t1 = DBxd.zBx5(rBKt().VBhV().DbObjects, rBKt(
).zBhe().DbObjects, rBKt().NBh6(), cancellationToken, compareOptions);
    Task<IComparisonResult> t2 = DBxd.zBx5(rBKt().XBhk().DbObjects, rBKt(
).zBhe().DbObjects, rBKt().NBh6(), cancellationToken, compareOptions1);
    cancellationToken.ThrowIfCancellationRequested();
    // Both comparisons run concurrently. The awaits after WhenAll only unwrap results that are
    // already complete.
    await Task.WhenAll(t1, t2);
    IComparisonResult comparisonResult1 = await t1;
    IComparisonResult comparisonResult2 = await t2;
    cancellationToken.ThrowIfCancellationRequested();
    IComparisonResult comparisonResult3 = null;
    List<IDbObject> sourceObjects = new List<IDbObject>();
    List<IDbObject> excludedObjects = new List<IDbObject>();
    // The third comparison runs only when some object appears in both results. Otherwise null is
    // passed on, and ProcessIgnoredChanges then adds nothing.
    if (CollectCommonObjects(comparisonResult1, comparisonResult2, sourceObjects,
excludedObjects)) {
      comparisonResult3 = await DBxd.zBx5(sourceObjects, excludedObjects,
rBKt().NBh6(), cancellationToken, compareOptions2);
    }
    ProcessComparisonResults(comparisonResult1, comparisonResult2, comparisonResult3,
cancellationToken);
  }

  private void ProcessComparisonResults(IComparisonResult dataResult, IComparisonResult
schemaResult, IComparisonResult ignoredChangesComparisonResult,
CancellationToken cancellationToken) {
    // Walks backwards because each pass removes index i. The matching schema object is also
    // removed, so the loop at 78 sees only schema objects with no data counterpart. The two loops
    // must keep this order.
    for (int i = dataResult.ComparisonObjects.Count - 1; i >= 0; i--) {
      cancellationToken.ThrowIfCancellationRequested();

      IComparisonObject dataComparisonObject = dataResult.ComparisonObjects
[i];
      IComparisonObject schemaComparisonObject = ExtractComparisonObject(dataComparisonObject
, schemaResult.ComparisonObjects);

      // The && chain stops at the first success. The data-side object is tried against the first
      // list before the schema-side one against the second. Only when neither is added, and no
      // filter excludes either, is the pair checked for ignored changes.
      if (!IsExcludedByFilter(dataComparisonObject) && !IsExcludedByFilter(schemaComparisonObject) && !
TryAddChange(dataComparisonObject, schemaComparisonObject, SourceControlModel.jBnK(
))
        && !TryAddChange(schemaComparisonObject, dataComparisonObject,
SourceControlModel.kBnb())) {
        ProcessIgnoredChanges(dataComparisonObject, schemaComparisonObject,
ignoredChangesComparisonResult);
      }

      dataResult.ComparisonObjects.RemoveAt(i);
    }
    for (int i = schemaResult.ComparisonObjects.Count - 1; i >= 0; i--) {
      cancellationToken.ThrowIfCancellationRequested();

      IComparisonObject schemaComparisonObject = schemaResult.
ComparisonObjects[i];
      if (!IsExcludedByFilter(schemaComparisonObject)) {
        TryAddChange(schemaComparisonObject, null, SourceControlModel.kBnb());
      }

      schemaResult.ComparisonObjects.RemoveAt(i);
    }
  }
  /// <summary>
  /// A null or non-schema object counts as not excluded.
  /// </summary>
  private static bool IsExcludedByFilter(IComparisonObject comparisonObject) {
    return comparisonObject is ISchemaComparisonObject {
ExcludedByFilter: true };
  }

  /// <summary>
  /// Adds first only when it has no partner and is Source, or when its partner is Target and first
  /// is Equal or UnequalData.
  /// </summary>
  private bool TryAddChange(IComparisonObject first, IComparisonObject second,
IList<pB4P> objects) {
    if (second == null && first.State == ComparisonState.Source) {
      objects.Add(new pB4P(first));
      return true;
    }

    if (second != null && second.State == ComparisonState.Target) {
      if (first.State == ComparisonState.Equal || first.State ==
ComparisonState.UnequalData) {
        objects.Add(new pB4P(first));
        return true;
      }
    }
    return false;
  }

  private bool ProcessIgnoredChanges(IComparisonObject dataComparisonObject,
IComparisonObject schemaComparisonObject, IComparisonResult comparisonResult
) {
    if (comparisonResult == null) {
      return false;
    }
    IComparisonObject tmpComparisonObject = ExtractComparisonObject(dataComparisonObject,
comparisonResult.ComparisonObjects);
    return AddIgnoredChange(dataComparisonObject, schemaComparisonObject,
tmpComparisonObject);
  }

  private bool AddIgnoredChange(IComparisonObject dataComparisonObject,
IComparisonObject schemaComparisonObject, IComparisonObject tmpComparisonObject
) {
    if ((dataComparisonObject.State == ComparisonState.Source &&
schemaComparisonObject.State == ComparisonState.Source)
      || (dataComparisonObject.State == ComparisonState.UnequalData &&
schemaComparisonObject.State == ComparisonState.UnequalData)) {
      if (tmpComparisonObject.State == ComparisonState.UnequalData) {
        SourceControlModel.gBnD().Add(new pB4P(tmpComparisonObject));
      }
    }
    else if ((dataComparisonObject.State == ComparisonState.UnequalData &&
schemaComparisonObject.State == ComparisonState.Equal)
          || (dataComparisonObject.State == ComparisonState.Equal &&
schemaComparisonObject.State == ComparisonState.UnequalData)) {
      SourceControlModel.gBnD().Add(new pB4P(tmpComparisonObject));
    }
    else if (dataComparisonObject.State == ComparisonState.Equal &&
schemaComparisonObject.State == ComparisonState.Equal) {
      // When both sides are Equal, the data-side object itself is recorded with the extra true
      // argument.
      SourceControlModel.gBnD().Add(new pB4P(dataComparisonObject, true));
    }
    return false;
  }
  /// <summary>
  /// Removes the match from the list so it cannot pair with another object, and returns null when
  /// nothing matches.
  /// </summary>
  private IComparisonObject ExtractComparisonObject(IComparisonObject first, IList<
IComparisonObject> comparisonObjects) {
    int index = WBxP.RBxk(first, comparisonObjects);
    if (index != -1) {
      IComparisonObject comparisonObject1 = comparisonObjects[index];
      comparisonObjects.RemoveAt(index);
      return comparisonObject1;
    }
    return null;
  }
  /// <summary>
  /// Leaves both results unchanged and gathers the Source of each matched pair, skipping null
  /// sides. It returns true if any pair matched, even when every Source was null.
  /// </summary>
  private bool CollectCommonObjects(IComparisonResult dataResult, IComparisonResult
schemaResult, IList<IDbObject> dataBaseObjects, IList<IDbObject>
excludedObjects) {
    bool result = false;
    for (int i = 0; i < dataResult.ComparisonObjects.Count; i++) {
      IComparisonObject item = dataResult.ComparisonObjects[i];

      int index = WBxP.RBxk(item, schemaResult.ComparisonObjects);
      if (index != -1) {
        result = true;
        if (item.Source != null) {
          dataBaseObjects.Add(item.Source);
        }

        IDbObject dbObject = schemaResult.ComparisonObjects[index].Source;

        if (dbObject != null) {
          excludedObjects.Add(dbObject);
        }
      }
    }
    return result;
  }
  private void CopySystemNamedFlagsFromTables() {
    foreach (KeyValuePair<string, Devart.SytaTor.IDbTable> item1 in rBKt().
lBKQ) {
      // Tables with no counterpart under the same key are skipped.
      if (!rBKt().RBKm.TryGetValue(item1.Key, out var value)) {
        continue;
      }
      IDbTable value2 = item1.Value;

      CopySystemNamedFlags(value2.Constraints, value.Constraints);
      CopySystemNamedFlags(value2.Indexes, value.Indexes);
    }
  }
  private void CopySystemNamedFlags(IDbObjectCollection objectCollection1,
IDbObjectCollection objectCollection2) {
    foreach (IDbObject item in (IEnumerable)objectCollection1) {
      // Only sets the flag to true; a flag already set on item is never cleared. The cast expects
      // every item to implement IDbSystemNamedObject.
      if (objectCollection2[item.Name] is IDbSystemNamedObject { IsSystemNamed:
true }) {
        ((IDbSystemNamedObject)item).IsSystemNamed = true;
      }
    }
  }
}
