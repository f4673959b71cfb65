using System.Text.RegularExpressions;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One object of a schema as a metadata provider reads it: its kind, its name and its DDL. A table's columns are
	/// such objects too, of the kind "Column", each with its line of the table's DDL.
	/// </summary>
	public class SchemaObjectDefinition : IDbTable, IDbColumn
	{
		private static readonly Regex ColumnName = new Regex(@"^`((?:[^`]|``)*)`");
		private DbColumnCollection columns;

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
		/// A table's columns, read from the lines of its DDL that begin with a quoted name (SHOW CREATE TABLE); the
		/// column mapping dialog pairs them.
		/// </summary>
		public IDbColumnCollection Columns
		{
			get
			{
				if (columns == null)
				{
					columns = new DbColumnCollection();
					int open = ObjectType == "Table" && Text != null ? Text.IndexOf("(\n", System.StringComparison.Ordinal) : -1;
					int close = open < 0 ? -1 : Text.LastIndexOf("\n)", System.StringComparison.Ordinal);
					foreach (string line in close > open ? Text.Substring(open + 2, close - open - 2).Split('\n') : new string[0])
					{
						string definition = line.Trim().TrimEnd(',');
						Match name = ColumnName.Match(definition);
						if (name.Success)
							columns.Add(new SchemaObjectDefinition("Column", name.Groups[1].Value.Replace("``", "`"), definition, definition) { SchemaName = SchemaName });
					}
				}
				return columns;
			}
		}

		System.Collections.Generic.IList<IDbObject> IDbTable.Triggers
		{
			get { return new IDbObject[0]; }
		}

		/// <summary>
		/// A definition does not change: its copy is a new definition alike.
		/// </summary>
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
