using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A MySQL schema comparison: a source database compared with a target database, the one schema mapped to the
	/// other.
	/// </summary>
	public class MySqlSchemaComparison : SchemaComparison, ISchemaMappingProvider
	{
		public MySqlSchemaComparison(IIocContainer container)
			: base(container)
		{
			SchemaMapping = new MySqlSchemaMapping(this);
		}

		public ISchemaMapping SchemaMapping { get; }

		/// <summary>
		/// The mapping given (a wizard's saved state), or else the one of the sides' schemas.
		/// </summary>
		private class MySqlSchemaMapping : ISchemaMapping
		{
			private readonly MySqlSchemaComparison comparison;
			private ISchemaMappingData mappingData;

			public MySqlSchemaMapping(MySqlSchemaComparison comparison)
			{
				this.comparison = comparison;
			}

			public ISchemaMappingData MappingData
			{
				get
				{
					if (mappingData != null)
						return mappingData;
					SchemaMappingData data = new SchemaMappingData();
					if (comparison.SourceProvider?.SchemaName != null && comparison.TargetProvider?.SchemaName != null)
						data.Map(comparison.SourceProvider.SchemaName, comparison.TargetProvider.SchemaName);
					return data;
				}
				set { mappingData = value; }
			}
		}
	}
}
