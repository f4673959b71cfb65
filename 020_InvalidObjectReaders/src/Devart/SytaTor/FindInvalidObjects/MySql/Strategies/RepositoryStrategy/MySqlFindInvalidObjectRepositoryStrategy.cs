/*
 * Searches each selected database in turn, reusing one resolved searcher and bracketing each
 * search with StartProgress and FinishProgress.
 */
using Devart.Shell;
using Devart.SytaTor.FindInvalidObjects.Interfaces;

namespace Devart.SytaTor.FindInvalidObjects.MySql.Strategies.RepositoryStrategy
{
  public class MySqlFindInvalidObjectRepositoryStrategy : IFindInvalidObjectStrategy
  {
    public void Find(IIocContainer container, IFindInvalidObjectProgress progress, FindInvalidObjectParameters parameters, TextCache cache)
    {
      var invalidObjectsSearcher = container.Resolve<IInvalidObjectsSearcher>();
      foreach (var databaseName in parameters.Databases)
      {
        progress.StartProgress(databaseName);
        // Checked after StartProgress, so on cancellation the current database's progress is
        // started but never finished, and the remaining databases are skipped.
        if (progress.CancellationToken.IsCancellationRequested)
        {
          return;
        }

        invalidObjectsSearcher.Search(databaseName, parameters, progress, cache);
        progress.FinishProgress();
      }
    }
  }
}
