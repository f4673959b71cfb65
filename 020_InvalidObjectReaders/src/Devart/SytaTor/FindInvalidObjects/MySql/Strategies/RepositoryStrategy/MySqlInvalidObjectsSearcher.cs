/*
 * Finds MySQL database objects whose definitions hold unresolved references and reports each one
 * through the progress object. Search first builds a database object model through the repository
 * provider resolved from the container. If that step fails or finds no database, it stops after
 * the error has been reported. Otherwise it runs five searchers in a fixed order over the same
 * model, all sharing one text cache, and advances the progress value and message for every invalid
 * object a searcher yields. Cancellation is checked before each reported object.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.Repository;
using Devart.SytaTor.ScriptSupport;
using Devart.SytaTor.ScriptSupport.MySql;
using Devart.Shell;
using System.Threading;
using System.Collections;
using InvalidObjectReaders;

namespace Devart.SytaTor.FindInvalidObjects.MySql.Strategies.RepositoryStrategy
{
  public class MySqlInvalidObjectsSearcher : IInvalidObjectsSearcher
  {
    private readonly IIocContainer _container;
    private static readonly string ErrorMessage = "The database object model is not created.";

    public MySqlInvalidObjectsSearcher(IIocContainer container)
    {
      _container = container;
    }

    public void Search(string databaseName, FindInvalidObjectParameters parameters, IFindInvalidObjectProgress progress, TextCache objectsTextCache)
    {
      var databaseObjectModel = CreateDbObjectModel(databaseName, parameters.ConnectionSupport, progress);

      if (databaseObjectModel == null)
      {
        return;
      }

      var searchers = GetSearchers(objectsTextCache);

      int localProgressCurrentValue = 1;
      // GetSearchers always returns five entries, so each stage is worth 100 / 5 = 20 percent.
      int singleStageValue = 100 / searchers.Count;

      foreach (var searcher in searchers)
      {
        progress.SetMessage(string.Format(searcher.SearcherName));

        foreach (var model in searcher.SearchObjects(progress, databaseName, databaseObjectModel))
        {
          progress.CancellationToken.ThrowIfCancellationRequested();

          // The counter is not reset between searchers. With a stage of 20, the first invalid
          // object gives 20*1 + 10 = 30, the second 50 and the fourth 90; the fifth would give 110
          // and is capped at 100.
          int number = singleStageValue * localProgressCurrentValue + 50 * singleStageValue / 100;
          if (number > 100)
            number = 100;
          progress.CurrentValue = number;
          progress.SetMessage(searcher.SearcherName, model);
          localProgressCurrentValue++;
        }
      }
    }

    private IDbObjectModel CreateDbObjectModel(string databaseName, IDataConnectionSupport connectionSupport, IFindInvalidObjectProgress progress)
    {
      progress.SetMessage(string.Format(FindInvalidObjectsSR.DescribeObjectModels));

      IDbObjectModel databaseObjectModel;
      try
      {
        databaseObjectModel = _container.Resolve<IInvalidObjectsRepositoryProvider>()
          .CreateRepository(databaseName, connectionSupport)
          .GetRootObjects(DbObjectType.Database)
          .FirstOrDefault();

        // A missing database root is reported, but the null is still returned, so Search ends
        // without running any searcher.
        if (databaseObjectModel == null)
          progress.SetMessage(new ArgumentNullException(ErrorMessage));
      }
      catch (DbException ex)
      {
        progress.SetMessage(ex);
        return null;
      }
      catch (Exception ex)
      {
        progress.SetMessage(ex);
        // Database errors are only reported to progress. Any other exception is also passed to the
        // shell handler, wrapped with the same message.
        ServiceManager.HandleException(this, new ArgumentNullException(ErrorMessage, ex));
        return null;
      }

      return databaseObjectModel;
    }

    private IList<Searcher> GetSearchers(TextCache objectsTextCache)
    {
      return new Searcher[]
      {
                new ProcedureSearcher(_container, objectsTextCache),
                new FunctionSearch(_container, objectsTextCache),
                new TriggerSearcher(_container, objectsTextCache),
                new EventSearcher(_container, objectsTextCache),
                new ViewSearcher(_container, objectsTextCache)
            };
    }
  }
}
