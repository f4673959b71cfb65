using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.VersionControl;
using Devart.Shell.Common;

namespace Devart.SytaTor.SourceControl
{
  /// <summary>
  /// Each helper creates one algorithm item from the shared AlgorithmItems, runs it, and releases
  /// it on success, failure or cancellation. The exceptions are the setters called before the try
  /// in SynchronizeAsync and SynchronizeDataAsync.
  /// </summary>
  internal static class TaskExtensions
  {
    #region Common

    internal static async Task<IComparisonResult> CompareAsync(
      IEnumerable<IDbObject> source, IEnumerable<IDbObject> target, AlgorithmItems algorithmItems,
      CancellationToken cancellationToken, TaskInfo taskInfo)
    {
      Compare compare = (Compare)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.Compare);
      try
      {
        compare.SetSource(source);
        compare.SetTarget(target);

        await compare.RunAsync(cancellationToken, taskInfo);

        return compare.GetResult();
      }
      finally
      {
        // Clears the source and target in reverse order before release, so the released item does
        // not hold the object lists.
        compare.SetTarget(null);
        compare.SetSource(null);
        algorithmItems.ReleaseAlgorithmItem(compare);
      }
    }

    internal static async Task<IList<IRevisionItem>> SynchronizeAsync(
      IComparisonResult comparisonResult, VersionControlDataSourceType sourceDataSourceType,
      VersionControlDataSourceType targetDataSourceType, AlgorithmItems algorithmItems, CancellationToken cancellationToken, TaskInfo taskInfo)
    {
      Synchronize synchronize = (Synchronize)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.Synchronize);
      // Set before the try, so an exception thrown here skips the release of the synchronize item.
      synchronize.SetComparisonResult(comparisonResult);
      try
      {
        synchronize.TargetDataSource = targetDataSourceType;
        synchronize.SourceDataSource = sourceDataSourceType;

        await synchronize.RunAsync(cancellationToken, taskInfo);

        // Revision items are returned only when the source folder was written to. For any other
        // target the result is null, not an empty list.
        return targetDataSourceType == VersionControlDataSourceType.SourceFolder ? synchronize.GetRevisionItems() : null;
      }
      finally
      {
        algorithmItems.ReleaseAlgorithmItem(synchronize);
      }
    }

    internal static async Task<IList<IRevisionItem>> SynchronizeDataAsync(
      IEnumerable<IndependentDataObject> objectsToProcess, VersionControlDataSourceType sourceDataSourceType,
      VersionControlDataSourceType targetDataSourceType, bool sourceToTargetDirection, AlgorithmItems algorithmItems,
      CancellationToken cancellationToken, TaskInfo taskInfo)
    {
      SynchronizeData synchronizer = (SynchronizeData)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.SynchronizeData);
      // Set before the try, so an exception thrown here skips the release of the synchronizer.
      synchronizer.SetData(objectsToProcess);
      try
      {
        synchronizer.TargetDataSource = targetDataSourceType;
        synchronizer.SourceDataSource = sourceDataSourceType;
        synchronizer.IsSourceToTargetDirection = sourceToTargetDirection;

        await synchronizer.RunAsync(cancellationToken, taskInfo);

        return synchronizer.GetRevisionItems();
      }
      finally
      {
        algorithmItems.ReleaseAlgorithmItem(synchronizer);
      }
    }

    internal static async Task CommitAsync(
      IList<IRevisionItem> revisionItems, string comment, AlgorithmItems algorithmItems, CancellationToken cancellationToken, TaskInfo taskInfo)
    {
      // Throws on a null or empty list before any item is created, so nothing needs releasing.
      Guard.ArgumentNotNullOrEmpty(revisionItems, "revisionItems");

      Checkin checkin = (Checkin)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.Checkin);
      try
      {
        checkin.SetRevisionItems(revisionItems);
        checkin.Comment = comment;

        await checkin.RunAsync(cancellationToken, taskInfo);
      }
      finally
      {
        algorithmItems.ReleaseAlgorithmItem(checkin);
      }
    }

    internal static async Task RevertAsync(
      IList<IRevisionItem> revisionItems, AlgorithmItems algorithmItems, CancellationToken cancellationToken, TaskInfo taskInfo)
    {
      Revert revert = (Revert)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.Revert);
      try
      {
        // A failed revert is traced and swallowed, so the caller's task completes normally even if
        // nothing was reverted. Cancellation is swallowed the same way.
        try
        {
          revert.SetRevisionItems(revisionItems);
          await revert.RunAsync(cancellationToken, taskInfo);
        }
        catch (Exception ex)
        {
          Tracer.WriteException(ex);
        }
      }
      finally
      {
        algorithmItems.ReleaseAlgorithmItem(revert);
      }
    }

    internal static async Task<ICollection<ISchemaComparisonObject>> GetAdditionalDependenciesAsync(
      IComparisonResult comparisonResult, IEnumerable<ComparisonObject> checkedObjects,
      VersionControlDataSourceType targetType, AlgorithmItems algorithmItems,
      CancellationToken cancellationToken, TaskInfo taskInfo)
    {
      GetAdditionalDependencies getAdditionalDependencies = ((GetAdditionalDependencies)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.GetAdditionalDependencies));
      try
      {
        getAdditionalDependencies.SetComparisonResult(comparisonResult);

        getAdditionalDependencies.SetCheckedObjects(checkedObjects);

        getAdditionalDependencies.SetTargetType(targetType);

        await getAdditionalDependencies.RunAsync(cancellationToken, taskInfo);

        var additionalDependencies = getAdditionalDependencies.GetResult();
        return additionalDependencies;
      }
      finally
      {
        algorithmItems.ReleaseAlgorithmItem(getAdditionalDependencies);
      }
    }

    internal static async Task BuildDependenciesAsync(VersionControlDataSourceType sourceType, AlgorithmItems algorithmItems, CancellationToken cancellationToken, TaskInfo taskInfo)
    {
      BuildDependencies buildDependenciesApi = (BuildDependencies)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.BuildDependencies);
      try
      {
        buildDependenciesApi.SetSourceType(sourceType);

        await buildDependenciesApi.RunAsync(cancellationToken, taskInfo);
      }
      finally
      {
        algorithmItems.ReleaseAlgorithmItem(buildDependenciesApi);
      }
    }

    internal static async Task CheckoutAsync(
      AlgorithmItems algorithmItems, CancellationToken cancellationToken, TaskInfo taskInfo)
    {
      Checkout checkoutApi = (Checkout)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.Checkout);
      try
      {
        await checkoutApi.RunAsync(cancellationToken, taskInfo);
      }
      finally
      {
        algorithmItems.ReleaseAlgorithmItem(checkoutApi);
      }
    }

    internal static Task RefreshTargetRepositoryAsync(VersionControlDataSourceType repositoryType,
      AlgorithmItems algorithmItems, CancellationToken cancellationToken, TaskInfo taskInfo, out Task<IDatabase> databaseTask)
    {
      return RefreshRepositoryAsync(repositoryType, algorithmItems, cancellationToken, taskInfo,
        true, out databaseTask);
    }
    internal static Task RefreshSourceRepositoryAsync(VersionControlDataSourceType repositoryType,
      AlgorithmItems algorithmItems, CancellationToken cancellationToken, TaskInfo taskInfo)
    {
      return RefreshRepositoryAsync(repositoryType, algorithmItems, cancellationToken, taskInfo,
        false, out _);
    }

    private static Task RefreshRepositoryAsync(VersionControlDataSourceType repositoryType,
      AlgorithmItems algorithmItems, CancellationToken cancellationToken, TaskInfo taskInfo, bool isTarget, out Task<IDatabase> databaseTask)
    {
      var refresh = (RefreshRepository)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.RefreshRepository);
      refresh.DataSourceType = repositoryType;
      // The repository task is created before RunAsync starts, so the caller can hold it while the
      // refresh is running. For a source refresh it stays null.
      databaseTask = isTarget ? refresh.CreateRepositoryTask() : null;
      // The release runs in a continuation rather than a finally because this method is not async;
      // the out parameter rules out async. Rethrowing the AggregateException keeps the returned
      // task faulted, so callers still see the failure after the item is released.
      return refresh.RunAsync(cancellationToken, taskInfo)
        .ContinueWith(task =>
        {
          algorithmItems.ReleaseAlgorithmItem(refresh);
          if (task.Exception != null)
            throw task.Exception;
        });
    }

    #endregion Common

    #region Data

    internal static bool TryCreateDataItems(
      IEnumerable<ComparisonObject> comparisonObjects, IEnumerable<string> emptyGroupedTables,
      ISchemaObjectNameConverter converter, out IList<string> lines)
    {
      // Callers must check the return value: lines is set only when at least one data table was
      // inserted or deleted.
      lines = null;

      IEnumerable<ComparisonObject> dataObjects = comparisonObjects.Where(o => o.ObjectType == ComparisonObjectType.Data);
      if (dataObjects.Any())
      {
        // These queries are lazy and run again on each Any, Except and Union, so CreateTableName
        // may be called more than once for each object.
        IEnumerable<string> insertedNames = dataObjects
          .Where(dataObject => dataObject.ObjectState == SourceControlComparisonState.InSource)
          .Select(dataObject => Utils.CreateTableName(dataObject, converter));
        IEnumerable<string> deletedNames = dataObjects
          .Where(dataObject => dataObject.ObjectState == SourceControlComparisonState.InTarget)
          .Select(dataObject => Utils.CreateTableName(dataObject, converter));
        // Data objects in any other state leave the tracked list alone, so false is returned and
        // lines stays null.
        if (insertedNames.Any() || deletedNames.Any())
        {
          // Starts from the tables already tracked, drops the ones deleted and adds the inserted
          // ones, sorted and without duplicates. For example, tracked {B, C}, deleted {C} and
          // inserted {A} give [A, B].
          lines = emptyGroupedTables.Except(deletedNames).Union(insertedNames).OrderBy(o => o).ToList();

          return true;
        }
      }

      return false;
    }

    #endregion Data

    #region Dummy and UI

    internal static async Task DummyAsync(AlgorithmItems algorithmItems, CancellationToken cancellationToken, params TaskInfo[] taskInfos)
    {
      foreach (var taskInfo in taskInfos)
      {
        var dummy = (Dummy)algorithmItems.CreateAlgorithmItem(AlgorithmCodes.Dummy);
        try
        {
          try
          {
            await dummy.RunAsync(cancellationToken, taskInfo);
          }
          catch (Exception ex)
          {
            Tracer.WriteException(ex);
          }
        }
        finally
        {
          algorithmItems.ReleaseAlgorithmItem(dummy);
        }
      }
    }

    #endregion Dummy and UI
  }
}
