/*
 * Turns a name split into keyed parts, plus a type string, into a database object model whose
 * parent is a database model. The constructor resolves the provider's name converter and builds
 * one server location, and every model this creator returns shares both of them.
 */
using System;
using System.Collections.Specialized;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects;

public class DbObjectModelCreator : IDbObjectModelCreator
{
    protected IServerLocation location;
    protected ISchemaObjectNameConverter nameConverter;

    public DbObjectModelCreator(IDataConnectionSupport connectionSupport)
    {
        IIocContainer container = ServiceManager.GetContainer(connectionSupport.Provider);
        nameConverter = container.Resolve<ISchemaObjectNameConverter>();
        location = new ServerLocation(connectionSupport);
    }

    /// <summary>
    /// Only the "object" and "database" keys are read, so any other keys are ignored. A missing key
    /// gives a null name. The type string is parsed by DbObjectType.FromString.
    /// </summary>
    public virtual IDbObjectModel GetDbObjectModel(NameValueCollection fullNameParts, string type)
    {
        ObjectModelName objectName = new ObjectModelName(nameConverter)
        {
            Name = fullNameParts["object"]
        };
        ObjectModelName databaseName = new ObjectModelName(nameConverter)
        {
            Name = fullNameParts["database"]
        };
        return new DbObjectModel(objectName, DbObjectType.FromString(type), location)
        {
            Parent = new DbObjectReference
            {
                Object = new DatabaseModel(databaseName, location)
            }
        };
    }
}
