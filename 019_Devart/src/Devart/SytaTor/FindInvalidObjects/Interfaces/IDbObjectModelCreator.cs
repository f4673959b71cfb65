/*
 * Declares a factory that builds a database object model from named name parts and a type string.
 */
using System.Collections.Specialized;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
    public interface IDbObjectModelCreator
    {
        IDbObjectModel GetDbObjectModel(NameValueCollection fullNameParts, string type);
    }
}
