using Devart.Shell;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Values picked at random from a column of another table.
	/// </summary>
	public class TableValuesGenerator : QueryValuesGenerator
	{
		public TableValuesGenerator(DatabaseTableValuesGeneratorOptions options)
			: base((Interfaces.IGeneratorOptions)options)
		{
		}

		protected override IDataConnectionSupport ConnectionSupport
		{
			get { return ((DatabaseTableValuesGeneratorOptions)Options).ConnectionSupport; }
		}

		/// <summary>
		/// The source column of every row; a schema-qualified table name gives its own schema.
		/// </summary>
		protected override string GetQuery()
		{
			DatabaseTableValuesGeneratorOptions options = (DatabaseTableValuesGeneratorOptions)Options;
			ISchemaObjectNameConverter converter = ServiceManager.GetContainer(ConnectionSupport.Provider).Resolve<ISchemaObjectNameConverter>();
			string[] table = converter.Split(options.TableName);
			string database = table.Length == 1 ? options.DatabaseName : table[0];
			return string.Format("SELECT {0} FROM {1}", converter.QuoteName(options.ColumnName), converter.Build(SchemaObjectNameFormat.Normal, database, table[table.Length - 1]));
		}
	}
}
