using System.Runtime.CompilerServices;
using Devart.Shell;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Turns a model into the server object it describes, on the model's connection: a database, an object of a database
	/// (its SHOW CREATE text is its script), or a part of a table (column, index, key), which is scripted with its table.
	/// The object made from a model leads back to that model.
	/// </summary>
	public class MySqlDbObjectTransformer : IDbObjectTransformer
	{
		private readonly ConditionalWeakTable<IDbObject, IDbObjectModel> models = new ConditionalWeakTable<IDbObject, IDbObjectModel>();

		public IDbObject ToDbObjectFromModel(IIocContainer container, IDbObjectModel model, IServerInformation serverInformation)
		{
			MySqlDbObject dbObject = Create(model);
			models.Remove(dbObject);
			models.Add(dbObject, model);
			return dbObject;
		}

		public IDbObject ToDbObjectFromModel(IDbObjectModel model, IServerInformation serverInformation)
		{
			return ToDbObjectFromModel(null, model, serverInformation);
		}

		public IDbObjectModel ToModelFromDbObject(IDbObject dbObject)
		{
			IDbObjectModel model;
			return dbObject != null && models.TryGetValue(dbObject, out model) ? model : null;
		}

		private static MySqlDbObject Create(IDbObjectModel model)
		{
			IDataConnectionSupport connectionSupport = model.Location.FindConnectionSupport();
			if (model.Type == DbObjectType.Database)
			{
				return new DbObjects.MySql.MySqlDatabase(connectionSupport, model.Name);
			}
			IDbObjectModel owner = model.Parent?.Object;
			if (owner != null && owner.Type != DbObjectType.Database)
			{
				// A part of a table: its script is its table's.
				MySqlDbObject ownerObject = Create(owner);
				return new MySqlDbObject(connectionSupport, ownerObject.Owner, model.Name, model.Type.ToString(), ownerObject);
			}
			return new MySqlDbObject(connectionSupport, owner?.Name ?? connectionSupport.Database, model.Name, model.Type.ToString());
		}
	}
}
