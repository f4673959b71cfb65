/*
 * Builds and loads an object repository for one database of a connection, with dependency
 * detection turned on.
 */
using System;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.SytaTor;

namespace Devart.SytaTor.FindInvalidObjects.MySql.Strategies.RepositoryStrategy
{
  public class MySqlInvalidObjectsRepositoryProvider : IInvalidObjectsRepositoryProvider
  {
    private IIocContainer _container;

    public MySqlInvalidObjectsRepositoryProvider(IIocContainer container)
    {
      _container = container;
    }

    public IObjectRepository CreateRepository(string databaseName, IDataConnectionSupport connectionSupport)
    {
      var connection = _container.Resolve<IDbObjectSourceConnection>(
        "Server",
        connectionSupport,
        databaseName);
      var options = new RepositoryOptions(connection)
                      {
                        DetectDependencies = true
                      };

      var repository = _container.Resolve<IObjectRepository>(options);
      var mapper = _container.Resolve<IServerObjectMapper>(connection);
      // Resolves the reader provider by the name it was registered under in IocModuleRegistration.
      mapper.ReaderProvider = _container.Resolve<IServerReaderProvider>("FindInvalidObjectsReaderProvider");
      repository.AddMapper(mapper);
      // The comparison ignores case: for information_schema in any casing, no default database
      // owner is set and no built-in mapper is added.
      if (String.Compare(databaseName, "information_schema", true) != 0)
      {
        // An owner already set on the connection is kept.
        if (!connection.DefaultOwners.ContainsKey(DbObjectType.Database))
        {
          connection.DefaultOwners.Add(DbObjectType.Database, databaseName);
        }

        repository.AddMapper(_container.Resolve<IBuiltInMapper>());
      }

      // Fill runs before the return, so callers receive a populated repository.
      repository.Fill(null);

      return repository;
    }
  }
}
