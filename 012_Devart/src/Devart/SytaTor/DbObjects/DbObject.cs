namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// The base of the program's server objects: an object knows its owner object and its database.
	/// </summary>
	public abstract class DbObject : IDbObject
	{
		public abstract string Name { get; }

		public abstract string Owner { get; }

		public abstract string SchemaName { get; }

		public abstract string ObjectType { get; }

		public abstract string FullName { get; }

		public abstract DbObject OwnerObject { get; }

		/// <summary>
		/// The database the object lives in.
		/// </summary>
		public abstract DbObject Database { get; }

		public abstract IDataConnectionSupport ConnectionSupport { get; }

		IDbObject IDbObject.OwnerObject
		{
			get { return OwnerObject; }
		}

		public abstract string GetObjectId();

		public abstract void Describe(bool force);

		public abstract string GetDdlText(object options);
	}
}
