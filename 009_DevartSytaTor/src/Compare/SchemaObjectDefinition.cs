using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One object of a schema as a metadata provider reads it: its kind, its name and its DDL.
	/// </summary>
	public class SchemaObjectDefinition : IDbTable
	{
		public SchemaObjectDefinition(string objectType, string name, string text, string definition)
		{
			ObjectType = objectType;
			Name = name;
			Text = text;
			Definition = definition;
		}

		public string ObjectType { get; }

		public string Name { get; }

		/// <summary>
		/// The DDL that creates the object, as the storage gives it.
		/// </summary>
		public string Text { get; }

		/// <summary>
		/// The DDL with what does not make two objects differ taken out (the schema's name, a
		/// definer, a table's next auto-increment value): two objects are equal when these are.
		/// </summary>
		public string Definition { get; }

		string IDbObject.Owner
		{
			get { return null; }
		}

		/// <summary>
		/// The schema the object was read from, where the side knows it.
		/// </summary>
		public string SchemaName { get; set; }

		public string FullName
		{
			get { return string.IsNullOrEmpty(SchemaName) ? Name : SchemaName + "." + Name; }
		}

		IDbObject IDbObject.OwnerObject
		{
			get { return null; }
		}

		IDataConnectionSupport IDbObject.ConnectionSupport
		{
			get { return null; }
		}

		/// <summary>
		/// Where the object's text is (a project's file); null for objects read from a server.
		/// </summary>
		public ILocation Location
		{
			get { return null; }
		}

		string IDbObject.GetObjectId()
		{
			return ObjectType + "." + FullName;
		}

		void IDbObject.Describe(bool force)
		{
		}

		void IDbObject.Describe(bool force, object options)
		{
		}

		string[] IDbObject.GetPath()
		{
			return new[] { SchemaName, ObjectType, Name };
		}

		string IDbObject.GetDdlText(object options)
		{
			return Text;
		}

		/// <summary>
		/// A definition does not change: its copy is a new definition alike.
		/// </summary>
		/// <summary>
		/// A definition is compared as a whole: the objects mapping dialog lists it without its columns.
		/// </summary>
		IDbColumnCollection IDbColumnsContainer.Columns
		{
			get { return new DbColumnCollection(); }
		}

		System.Collections.Generic.IList<IDbObject> IDbTable.Triggers
		{
			get { return new IDbObject[0]; }
		}

		IDbObject IDbObject.CloneTo(IDbObject target)
		{
			if (target != null)
			{
				throw new System.NotSupportedException("A definition is copied into a new definition only.");
			}
			return new SchemaObjectDefinition(ObjectType, Name, Text, Definition) { SchemaName = SchemaName };
		}
	}
}
