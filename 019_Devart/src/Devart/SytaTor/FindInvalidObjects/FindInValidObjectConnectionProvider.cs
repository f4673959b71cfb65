/*
 * Lists the user databases reachable through a connection, opening the connection first if it is
 * closed, while subclasses supply the object types to search. The cache and server-information
 * services come from the container given at construction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects;

public abstract class FindInvalidObjectConnectionProvider : IFindInvalidObjectConnectionProvider
{
    private readonly IIocContainer container;

    public abstract IEnumerable<string> GetObjectTypes();

    public FindInvalidObjectConnectionProvider(IIocContainer container)
    {
        this.container = container;
    }

    public IEnumerable<string> GetDatabases(IDataConnectionSupport connection)
    {
        if (connection == null)
        {
            return null;
        }
        // A cancelled open or a database error gives an empty list instead of an exception. Only
        // the database error is passed to the shell's handler.
        if (!connection.IsOpen)
        {
            try
            {
                connection.Open();
            }
            catch (OperationCanceledException)
            {
                return new List<string>(0);
            }
            catch (DbException exception)
            {
                ServiceManager.HandleException(this, exception);
                return new List<string>(0);
            }
        }
        IDbObjectCache service = container.Resolve<IDbObjectCache>();
        service.ResetDatabaseNamesCache(connection);
        IServerInformation serverInfo = container.Resolve<IServerInformation>();
        // Where is lazy, so the system-database check runs for each name only when the caller
        // enumerates the result.
        return service.GetDatabaseNames(connection).Where((string database) => !(bool)serverInfo.GetProperty("IsSystemDatabase", database));
    }
}
