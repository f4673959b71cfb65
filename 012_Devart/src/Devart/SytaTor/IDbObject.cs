namespace Devart.SytaTor
{
	/// <summary>
	/// An object on a server (database, table, view, routine, trigger, event…), with its definition.
	/// </summary>
	public interface IDbObject
	{
		string Name { get; }

		/// <summary>
		/// The database the object lives in.
		/// </summary>
		string Owner { get; }

		string SchemaName { get; }

		/// <summary>
		/// The type name: "Table", "View", "Procedure", "Function", "Trigger", "Event", "Database"…
		/// </summary>
		string ObjectType { get; }

		string FullName { get; }

		/// <summary>
		/// The table of a column, index or trigger; null for objects of a database.
		/// </summary>
		IDbObject OwnerObject { get; }

		IDataConnectionSupport ConnectionSupport { get; }

		/// <summary>
		/// The file the object was read from; null for an object of a live database.
		/// </summary>
		ILocation Location { get; }

		/// <summary>
		/// A key that names the object alone on its server.
		/// </summary>
		string GetObjectId();

		/// <summary>
		/// Reads the object from the server.
		/// </summary>
		void Describe(bool force);

		void Describe(bool force, object options);

		/// <summary>
		/// The names from the object's database down to the object, as the Database Explorer nests them.
		/// </summary>
		string[] GetPath();

		/// <summary>
		/// The object's definition as the server writes it.
		/// </summary>
		string GetDdlText(object options);

		/// <summary>
		/// Copies the object into target (an object of its kind) and returns it; with no target, into a new object.
		/// Changes to the copy leave this object as it is.
		/// </summary>
		IDbObject CloneTo(IDbObject target);
	}
}
