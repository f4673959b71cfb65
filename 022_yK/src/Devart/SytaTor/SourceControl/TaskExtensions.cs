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
  /// Each helper creates one algorithm item from the shared SourceControlActions.ActionHandlerPool, runs it, and releases
  /// it on success, failure or cancellation. The exceptions are the setters called before the try
  /// in SynchronizeAsync and SynchronizeDataAsync.
  /// </summary>
  internal static class TaskExtensions
  {
    #region Common

    internal static async Task<IComparisonResult> CompareAsync(
      IEnumerable<IDbObject> source, IEnumerable<IDbObject> target, SourceControlActions.ActionHandlerPool algorithmItems,
      CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo)
    {
      SourceControlOperations.CompareTask compare = (SourceControlOperations.CompareTask)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.Compare);
      try
      {
        compare.LeftObjects = source;
        compare.RightObjects = target;

        await compare.ExecuteAsync(cancellationToken, taskInfo);

        return compare.ComparisonResult;
      }
      finally
      {
        // Clears the source and target in reverse order before release, so the released item does
        // not hold the object lists.
        compare.RightObjects = null;
        compare.LeftObjects = null;
        algorithmItems.Release(compare);
      }
    }

#if SOURCE_CONTROL_TASKS // the old generation's synchronize, check-in and revert tasks: the built engine's actions (Actions/Logic) do these
    internal static async Task<IList<IRevisionItem>> SynchronizeAsync(
      IComparisonResult comparisonResult, SourceControlOperations.SourceControlLocation sourceDataSourceType,
      SourceControlOperations.SourceControlLocation targetDataSourceType, SourceControlActions.ActionHandlerPool algorithmItems, CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo)
    {
      SourceControlOperations.zBKH synchronize = (SourceControlOperations.zBKH)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.Synchronize);
      // Set before the try, so an exception thrown here skips the release of the synchronize item.
      synchronize.ComparisonResult = comparisonResult;
      try
      {
        synchronize.TargetType = targetDataSourceType;
        synchronize.SourceType = sourceDataSourceType;

        await synchronize.ExecuteAsync(cancellationToken, taskInfo);

        // Revision items are returned only when the source folder was written to. For any other
        // target the result is null, not an empty list.
        return targetDataSourceType == SourceControlOperations.SourceControlLocation.SourceFolder ? synchronize.RevisionItems : null;
      }
      finally
      {
        algorithmItems.Release(synchronize);
      }
    }

    internal static async Task<IList<IRevisionItem>> SynchronizeDataAsync(
      IEnumerable<Databases.DbObjectComparisonTableDataModel> objectsToProcess, SourceControlOperations.SourceControlLocation sourceDataSourceType,
      SourceControlOperations.SourceControlLocation targetDataSourceType, bool sourceToTargetDirection, SourceControlActions.ActionHandlerPool algorithmItems,
      CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo)
    {
      SourceControlOperations.DataSynchronizationOperation synchronizer = (SourceControlOperations.DataSynchronizationOperation)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.SynchronizeData);
      // Set before the try, so an exception thrown here skips the release of the synchronizer.
      synchronizer.SelectedRows = objectsToProcess;
      try
      {
        synchronizer.TargetType = targetDataSourceType;
        synchronizer.SourceType = sourceDataSourceType;
        synchronizer.SourceToTarget = sourceToTargetDirection;

        await synchronizer.ExecuteAsync(cancellationToken, taskInfo);

        return synchronizer.RevisionItems;
      }
      finally
      {
        algorithmItems.Release(synchronizer);
      }
    }

    internal static async Task CommitAsync(
      IList<IRevisionItem> revisionItems, string comment, SourceControlActions.ActionHandlerPool algorithmItems, CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo)
    {
      // Throws on a null or empty list before any item is created, so nothing needs releasing.
      Guard.ArgumentNotNullOrEmpty(revisionItems, "revisionItems");

      SourceControlActions.CheckInHandler checkin = (SourceControlActions.CheckInHandler)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.Checkin);
      try
      {
        checkin.SetRevisionItems(revisionItems);
        checkin.SetComment(comment);

        await checkin.ExecuteAsync(cancellationToken, taskInfo);
      }
      finally
      {
        algorithmItems.Release(checkin);
      }
    }

    internal static async Task RevertAsync(
      IList<IRevisionItem> revisionItems, SourceControlActions.ActionHandlerPool algorithmItems, CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo)
    {
      Revert revert = (Revert)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.Revert);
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
        algorithmItems.Release(revert);
      }
    }

#endif
    internal static async Task<ICollection<ISchemaComparisonObject>> GetAdditionalDependenciesAsync(
      IComparisonResult comparisonResult, IEnumerable<ComparisonObjectTreeNode> checkedObjects,
      SourceControlOperations.SourceControlLocation targetType, SourceControlActions.ActionHandlerPool algorithmItems,
      CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo)
    {
      GetAdditionalDependencies getAdditionalDependencies = ((GetAdditionalDependencies)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.GetAdditionalDependencies));
      try
      {
        getAdditionalDependencies.SetComparisonResult(comparisonResult);

        getAdditionalDependencies.SetCheckedObjects(checkedObjects);

        getAdditionalDependencies.SetTargetType(targetType);

        await getAdditionalDependencies.ExecuteAsync(cancellationToken, taskInfo);

        var additionalDependencies = getAdditionalDependencies.GetResult();
        return additionalDependencies;
      }
      finally
      {
        algorithmItems.Release(getAdditionalDependencies);
      }
    }

    internal static async Task BuildDependenciesAsync(SourceControlOperations.SourceControlLocation sourceType, SourceControlActions.ActionHandlerPool algorithmItems, CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo)
    {
      SourceControlActions.DependenciesHandler buildDependenciesApi = (SourceControlActions.DependenciesHandler)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.BuildDependencies);
      try
      {
        buildDependenciesApi.SetTarget(sourceType);

        await buildDependenciesApi.ExecuteAsync(cancellationToken, taskInfo);
      }
      finally
      {
        algorithmItems.Release(buildDependenciesApi);
      }
    }

#if SOURCE_CONTROL_TASKS // check-out and repository reads: the built engine's working-folder client and metadata providers do these
    internal static async Task CheckoutAsync(
      SourceControlActions.ActionHandlerPool algorithmItems, CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo)
    {
      Checkout checkoutApi = (Checkout)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.Checkout);
      try
      {
        await checkoutApi.RunAsync(cancellationToken, taskInfo);
      }
      finally
      {
        algorithmItems.Release(checkoutApi);
      }
    }

    internal static Task RefreshTargetRepositoryAsync(SourceControlOperations.SourceControlLocation repositoryType,
      SourceControlActions.ActionHandlerPool algorithmItems, CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo, out Task<IDatabase> databaseTask)
    {
      return RefreshRepositoryAsync(repositoryType, algorithmItems, cancellationToken, taskInfo,
        true, out databaseTask);
    }
    internal static Task RefreshSourceRepositoryAsync(SourceControlOperations.SourceControlLocation repositoryType,
      SourceControlActions.ActionHandlerPool algorithmItems, CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo)
    {
      return RefreshRepositoryAsync(repositoryType, algorithmItems, cancellationToken, taskInfo,
        false, out _);
    }

    private static Task RefreshRepositoryAsync(SourceControlOperations.SourceControlLocation repositoryType,
      SourceControlActions.ActionHandlerPool algorithmItems, CancellationToken cancellationToken, SourceControlOperations.ISourceControlTask taskInfo, bool isTarget, out Task<IDatabase> databaseTask)
    {
      var refresh = (RefreshRepository)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.RefreshRepository);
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
          algorithmItems.Release(refresh);
          if (task.Exception != null)
            throw task.Exception;
        });
    }

#endif
    #endregion Common

#if SOURCE_CONTROL_TASKS // static data rows and the dummy step of the old generation
    #region Data

    internal static bool TryCreateDataItems(
      IEnumerable<ComparisonObjectTreeNode> comparisonObjects, IEnumerable<string> emptyGroupedTables,
      ISchemaObjectNameConverter converter, out IList<string> lines)
    {
      // Callers must check the return value: lines is set only when at least one data table was
      // inserted or deleted.
      lines = null;

      IEnumerable<ComparisonObjectTreeNode> dataObjects = comparisonObjects.Where(o => o.GetComparisonObjectType() == ComparisonObjectType.Data);
      if (dataObjects.Any())
      {
        // These queries are lazy and run again on each Any, Except and Union, so CreateTableName
        // may be called more than once for each object.
        IEnumerable<string> insertedNames = dataObjects
          .Where(dataObject => dataObject.State == SourceControlComparisonState.InSource)
          .Select(dataObject => Utils.CreateTableName(dataObject, converter));
        IEnumerable<string> deletedNames = dataObjects
          .Where(dataObject => dataObject.State == SourceControlComparisonState.InTarget)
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

    internal static async Task DummyAsync(SourceControlActions.ActionHandlerPool algorithmItems, CancellationToken cancellationToken, params SourceControlOperations.ISourceControlTask[] taskInfos)
    {
      foreach (var taskInfo in taskInfos)
      {
        var dummy = (Dummy)algorithmItems.Acquire(SourceControlOperations.SourceControlTaskType.Dummy);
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
          algorithmItems.Release(dummy);
        }
      }
    }

    #endregion Dummy and UI
#endif
  }
}
