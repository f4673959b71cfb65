/*
 * Declares a source for the database names found on a connection and for a list of object type
 * names.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
    public interface IFindInvalidObjectConnectionProvider
    {
        IEnumerable<string> GetDatabases(IDataConnectionSupport connection);
        IEnumerable<string> GetObjectTypes();

    }
}
