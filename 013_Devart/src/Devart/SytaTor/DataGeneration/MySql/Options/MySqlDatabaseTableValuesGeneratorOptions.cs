/*
 * Builds the MySQL queries that check whether the source table and the source column named in the
 * options exist. Each query counts rows in information_schema for the database, table and column
 * names. The names are escaped by the provider's name converter and placed inside single-quoted
 * literals.
 */
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;
using System;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlDatabaseTableValuesGeneratorOptions : DatabaseTableValuesGeneratorOptions
	{
		public MySqlDatabaseTableValuesGeneratorOptions()
		{
		}

		public MySqlDatabaseTableValuesGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		/// <summary>
		/// TableName is split by the converter. A single part is used as the table name; otherwise
		/// the second part is. The schema always comes from DatabaseName, so a schema prefix inside
		/// TableName is not used.
		/// </summary>
		protected override string GetTableExistsScript()
		{
			// The converter is resolved from the container of the current connection's provider on
			// every call.
			var schemaObjectNameConverter = ServiceManager.GetContainer(this.ConnectionSupport.Provider).Resolve<ISchemaObjectNameConverter>();
			string[] tableName = schemaObjectNameConverter.Split(TableName);
			string onlyTableName = tableName.Length == 1 ? tableName[0] : tableName[1];
			return string.Format("SELECT count(*) FROM information_schema.tables \r\n" +
				"WHERE table_schema = '{0}' AND table_name = '{1}'", schemaObjectNameConverter.DoubleStringQuote(DatabaseName),
				schemaObjectNameConverter.DoubleStringQuote(onlyTableName));
		}

		/// <summary>
		/// Uses the same name handling as the table query, with the column name added as a third
		/// escaped literal.
		/// </summary>
		protected override string GetColumnExistsScript()
		{
			var schemaObjectNameConverter = ServiceManager.GetContainer(this.ConnectionSupport.Provider).Resolve<ISchemaObjectNameConverter>();
			string[] tableName = schemaObjectNameConverter.Split(TableName);
			string onlyTableName = tableName.Length == 1 ? tableName[0] : tableName[1];
			return string.Format("SELECT count(*) FROM information_schema.columns \r\n" +
				"WHERE table_schema = '{0}' AND table_name = '{1}' AND column_name = '{2}'", 
				schemaObjectNameConverter.DoubleStringQuote(DatabaseName),
				schemaObjectNameConverter.DoubleStringQuote(onlyTableName),
				schemaObjectNameConverter.DoubleStringQuote(ColumnName));
		}
	}
}
