namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// The base of the program's server objects: an object knows its owner object and its database.
	/// </summary>
	public abstract class DbObject : IDbObject, IConnectionProvider
	{
		public abstract string Name { get; }

		public abstract string Owner { get; }

		public abstract string SchemaName { get; }

		public abstract string ObjectType { get; }

		public abstract string FullName { get; }

		public abstract DbObject OwnerObject { get; }

		/// <summary>
		/// The database the object lives in; set by a reader that reads the objects with their database (the
		/// source-control repository).
		/// </summary>
		public abstract IDatabase Database { get; set; }

		public abstract IDataConnectionSupport ConnectionSupport { get; }

		IDbObject IDbObject.OwnerObject
		{
			get { return OwnerObject; }
		}

		/// <summary>
		/// Null: the object is read from a live database.
		/// </summary>
		public virtual ILocation Location
		{
			get { return null; }
		}

		public abstract string GetObjectId();

		public abstract void Describe(bool force);

		public void Describe(bool force, object options)
		{
			Describe(force);
		}

		public string[] GetPath()
		{
			var path = new System.Collections.Generic.List<string>();
			for (DbObject current = this; current != null && current.ObjectType != "Database"; current = current.OwnerObject)
				path.Insert(0, current.Name);
			path.Insert(0, Owner);
			return path.ToArray();
		}

		public abstract string GetDdlText(object options);

		/// <summary>
		/// The name after its schema's (Owner), where it has one.
		/// </summary>
		public string GetNameWithSchema()
		{
			return string.IsNullOrEmpty(Owner) ? Name : Owner + "." + Name;
		}

		public abstract IDbObject CloneTo(IDbObject target);
	}
}
