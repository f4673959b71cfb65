namespace Devart.SytaTor
{
	public static partial class PopupProviderUtils
	{
		/// <summary>
		/// The connection an object belongs to: the object itself, a node's object, a database object's or connection's
		/// connection; null for anything else.
		/// </summary>
		public static IDataConnectionSupport GetConnectionSupportByObject(object obj)
		{
			switch (obj)
			{
				case IDataConnectionSupport connectionSupport:
					return connectionSupport;
				case INode node:
					return GetConnectionSupportByObject(node.NodeObject);
				case IDbObject dbObject:
					return dbObject.ConnectionSupport;
				case IConnectionProvider provider:
					return provider.ConnectionSupport;
				case IDataConnection connection:
					return connection.ConnectionSupport;
				default:
					return null;
			}
		}

		/// <summary>
		/// The database object an object (or a node) stands for; with database set, the database (schema) it is in.
		/// </summary>
		public static IDbObject GetDbObject(object obj, bool database)
		{
			IDbObject dbObject = obj is INode node ? node.NodeObject as IDbObject : obj as IDbObject;
			if (!database)
				return dbObject;
			while (dbObject != null && dbObject.ObjectType != DbObjectType.Database.ToString() && dbObject.ObjectType != DbObjectType.Schema.ToString())
				dbObject = dbObject.OwnerObject;
			return dbObject;
		}

		/// <summary>
		/// The database (schema) an object or a node is in, null when it is in none.
		/// </summary>
		public static IDbObject GetDatabase(object obj)
		{
			for (INode node = obj as INode; node != null; node = node.ParentNode)
			{
				IDbObject database = GetDbObject(node, true);
				if (database != null)
					return database;
			}
			return GetDbObject(obj, true);
		}
	}
}
