/*
 * Turns a table model into a MySQL DELETE stored-procedure script, or into a one-line SQL comment
 * when the table has no primary key. The constructor resolves the schema name converter from the
 * container and creates one MySqlDeleteScriptCompiler. Each Build call reuses that compiler: it
 * refills the table, procedure name, parameters and WHERE clause, then renders.
 */
using System.Linq;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql
{
	using Devart.Shell;
	using Devart.SytaTor.DbObjectModels.Controllers.Crud;

	/// <summary>
	/// Builds the SQL DELETE statement for <see cref="TableModel"/>
	/// </summary>
	public class DeleteScriptBuilder : IScriptBuilder
	{
		private readonly DeleteOptions _options;
		private readonly IIocContainer _container;

		private readonly MySqlDeleteScriptCompiler _builder;
		
		public DeleteScriptBuilder(IIocContainer container, DeleteOptions options)
		{
			_container = container;
			_options = options;
			var schemaObjectNameConverter = container.Resolve<ISchemaObjectNameConverter>();
			_builder = new MySqlDeleteScriptCompiler(options, schemaObjectNameConverter, null);
		}

		/// <summary>
		/// Builds the SQL DELETE statement for <see cref="TableModel"/>
		/// </summary>
		public string Build(TableModel tableModel)
		{
			// With no primary key, the parameter list and the WHERE clause would both be empty, so
			// a comment line is returned instead of a script.
			if(!tableModel.HasPrimaryKey())
			{
				return $"-- The [{tableModel.Name}] table in the [{tableModel.Database()}] database does not contain the PRIMARY KEY for DELETE";
			}
			
			// The primary key columns, in the order set by the options, become both the procedure
			// parameters and the WHERE terms, so each parameter matches exactly one key column.
			_builder.Table(tableModel).Procedure(tableModel).Parameters(tableModel.GetPrimaryKeyColumns(_options.ColumnsOrder));
			_builder.Where(tableModel.GetPrimaryKeyColumns(_options.ColumnsOrder));
			return _builder.ToString();
		}			
	}
}
