/*
 * Turns a search hit into a database object through the manager that the connection's object cache
 * supplies. A hit with no owner object type is created directly by its full name. A hit that
 * belongs to an owner is found in four steps: the owner's unquoted name is built from its
 * non-empty parts, the owner is created, its child collection for the hit's type is loaded, and
 * that collection is indexed by the hit's name. An exception, or an owner that exposes no
 * collections, gives null. Two virtual hooks let subclasses change the mapped object type and the
 * describe flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace Devart.SytaTor.SqlSearch.Provider
{
	public class DbObjectProvider : IDbObjectProvider
	{
        public IDbObject GetDbObject(IFindObjectResult findObjectResult, IDataConnectionSupport connectionSupport)
        {
            IDbObject dbObject;
            try
            {
                IDbObjectManager manager = ServiceManager.GetContainer(connectionSupport.Provider).Resolve<IDbObjectCache>(new object[0]).GetManager(connectionSupport);
                // A null or empty OwnerObjectType marks a standalone object, so it is created
                // straight from FullName.
                if (string.IsNullOrEmpty(findObjectResult.OwnerObjectType))
                {
                    dbObject = manager.CreateObjectByType(findObjectResult.FullName, true, this.NeedDesribe(findObjectResult), true, this.GetObjectType(findObjectResult));
                }
                else
                {
                    ISchemaObjectNameConverter schemaObjectNameConverter = ServiceManager.GetContainer(connectionSupport.Provider).Resolve<ISchemaObjectNameConverter>(new object[0]);
                    SchemaObjectNameFormat schemaObjectNameFormat = SchemaObjectNameFormat.UnqoutedRelativeStandart;
                    ValidateOptions validateOptions = ValidateOptions.Db | ValidateOptions.Schema | ValidateOptions.OwnerObject;
                    // Empty parts are dropped below, so a hit with no Owner builds the owner name
                    // from Schema and OwnerObject alone.
                    List<string> source = new List<string>() { findObjectResult.Owner, findObjectResult.Schema, findObjectResult.OwnerObject }.ToList();

                    string text = schemaObjectNameConverter.Build(schemaObjectNameFormat, validateOptions, source.Where(delegate (string n)
                    {
                        return !string.IsNullOrEmpty(n);
                    }));
                    IDbObject ownerObj = manager.CreateObjectByType(text, true, this.NeedDesribe(findObjectResult), true, findObjectResult.OwnerObjectType);
                    IDbObjectCollectionProvider dbObjectCollectionProvider = ownerObj as IDbObjectCollectionProvider;
                    if (dbObjectCollectionProvider != null)
                    {
                        IDbObjectCollection collection = dbObjectCollectionProvider.GetCollection(this.GetObjectType(findObjectResult));
                        // The children are loaded first so that the name lookup on the next line
                        // can find the hit in the collection.
                        collection.CreateChildren(null, null, false, ownerObj.ConnectionSupport.SchemaType, default(CancellationToken));
                        dbObject = collection[findObjectResult.Name];
                    }
                    else
                    {
                        dbObject = null;
                    }
                }
            }
            catch
            {
                // Any failure while resolving or looking up the object is swallowed, and the
                // caller gets null.
                dbObject = null;
            }
            return dbObject;
        }

        protected virtual string GetObjectType(IFindObjectResult findObjectResult)
		{
			string text;
			// A unique key is looked up as an Index: ObjectType "UniqueKey" becomes "Index", and
			// every other type passes through unchanged.
			if (findObjectResult.ObjectType == "UniqueKey")
			{
				text = "Index";
			}
			else
			{
				text = findObjectResult.ObjectType;
			}
			return text;
		}
        protected virtual bool NeedDesribe(IFindObjectResult findObjectResult)
        {
            // Only triggers are created with the describe flag set.
            return findObjectResult.ObjectType == "Trigger";
        }
    }
}
