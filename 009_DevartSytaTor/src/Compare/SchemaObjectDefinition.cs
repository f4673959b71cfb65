namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One object of a schema as a metadata provider reads it: its kind, its name and its DDL.
	/// </summary>
	public class SchemaObjectDefinition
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
	}
}
