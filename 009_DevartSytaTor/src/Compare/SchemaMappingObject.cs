namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A source schema compared with a target schema.
	/// </summary>
	public class SchemaMappingObject
	{
		public SchemaMappingObject(string sourceSchema, string targetSchema)
		{
			SourceSchema = sourceSchema;
			TargetSchema = targetSchema;
		}

		public string SourceSchema { get; }

		public string TargetSchema { get; }
	}
}
