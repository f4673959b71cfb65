/*
 * Picks a strategy for opening a synchronization file from the synchronization type, returning a
 * new instance on each call.
 */
namespace ComparisonUI
{
  using System;
  using Devart.SytaTor.Compare;
  using Devart.SytaTor;

  internal class SynchronizationFileOpenFactory : ISynchronizationFileOpenFactory
  {
    public ISynchronizationFileOpenStrategy CreateFileOpenStrategy(SynchronizeType type)
    {
      switch (type)
      {
        case SynchronizeType.ComparisonResultSynchronization:
          return new SyncFileOpenStrategy();
        case SynchronizeType.Snapshot:
          return new DocumentPlusSyncFileOpenStrategy();
        default:
          // Any other type, NoSynchronization included, throws NotSupportedException.
          throw new NotSupportedException($"Not supported strategy type for {type}");
      }
    }
  }
}
