/*
 * Turns a table model into a MySQL SELECT stored-procedure script filtered by primary key, or into
 * a comment line when the table has no key. One MySqlSelectScriptBuilder is created in the
 * constructor, and each Build call reuses it with fresh table, name, parameter, column and WHERE
 * values before rendering.
 */
using System.Linq;

using Devart.Shell;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql
{
	using Devart.Shell;
	using Devart.SytaTor.DbObjectModels.Controllers.Crud;
	
	/// <summary>
	/// Builds the SQL SELECT statement for <see cref="TableModel"/>
	/// </summary>
	public class SelectScriptBuilder : IScriptBuilder
	{
		private readonly MySqlSelectScriptBuilder _builder;
		private readonly SelectOptions _options;
		private readonly IIocContainer _container;

		public SelectScriptBuilder(IIocContainer container, SelectOptions options)
		{
			_container = container;
			_options = options;
            var schemaObjectNameConverter = container.Resolve<ISchemaObjectNameConverter>();
            _builder = new MySqlSelectScriptBuilder(options, schemaObjectNameConverter, null);
		}

		/// <summary>
		/// Builds the SQL SELECT statement for <see cref="TableModel"/>
		/// </summary>
		public string Build(TableModel tableModel)
		{
			// Without a primary key, there would be no parameters and no WHERE terms, so a comment
			// line is returned.
			if (!tableModel.HasPrimaryKey())
			{
                return $"-- The [{tableModel.Name}] table in the [{tableModel.Database()}] database does not contain the PRIMARY KEY for SELECT";
			}

			// Parameters and WHERE take the key columns, and the selected list takes every column.
			// ReturnAllData switches WHERE to the form in which a NULL parameter matches any
			// value.
			_builder.Table(tableModel).Procedure(tableModel).Parameters(tableModel.GetPrimaryKeyColumns(_options.ColumnsOrder))
				.Columns(tableModel.GetColumns(_options.ColumnsOrder))
				.Where(tableModel.GetPrimaryKeyColumns(_options.ColumnsOrder), this._options.ReturnAllData);
			return _builder.ToString();
		}
	}
}
