/*
 * Turns a table model into a MySQL INSERT stored-procedure script through one
 * MySqlInsertScriptBuilder created in the constructor and reused by every Build call. Build
 * chooses the columns by whether the table has auto-increment columns. It passes them to the
 * parameter, column, value and WHERE templates, and the WHERE template serves the optional
 * returned-row SELECT. Then it renders the script.
 */
using System.Linq;

using Devart.Shell;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql
{
	using Devart.Shell;
	using Devart.SytaTor.DbObjectModels.Controllers.Crud;
	
	/// <summary>
	/// Builds the SQL INSERT statement for <see cref="TableModel"/>
	/// </summary>
	public class InsertScriptBuilder : IScriptBuilder
	{
        private MySqlInsertScriptBuilder _builder;
        private readonly InsertOptions _options;
        
        /// <summary>Constructor</summary>
        /// <param name="container">Global Ioc registry</param>
        /// <param name="options">Insert statement options</param>
		public InsertScriptBuilder(IIocContainer container, InsertOptions options)
		{
			_options = options;
            var schemaObjectNameConverter = container.Resolve<ISchemaObjectNameConverter>();
            _builder = new MySqlInsertScriptBuilder(options, schemaObjectNameConverter, null);
		}

		/// <summary>
		/// Builds the SQL INSERT statement for <see cref="TableModel"/>
		/// </summary>
		public string Build(TableModel tableModel)
		{
			// When every column is auto-increment, no column is left to pass in as a parameter, so
			// a comment line is returned instead.
			if (tableModel.HasOnlyAutoIncrementColumns())
			{
                return $"-- The [{tableModel.Name}] table in the [{tableModel.Database()}] database only contains AUTO INCREMENT columns for INSERT";
			}

		    // Auto-increment columns are left out of the parameters, columns and values, and the
		    // returned row is found by matching them to LAST_INSERT_ID() (identity true). Without
		    // such columns, every column is passed in and matched to its own parameter (identity
		    // false).
		    if (tableModel.HasAutoIncrementColumns())
		    {
                _builder.Table(tableModel).Procedure(tableModel)
                        .Parameters(tableModel.GetColumnsExceptAutoIncrement(_options.ColumnsOrder))
                        .Columns(tableModel.GetColumnsExceptAutoIncrement(_options.ColumnsOrder))
                        .Values(tableModel.GetColumnsExceptAutoIncrement(_options.ColumnsOrder))
		                .Where(tableModel.GetAutoIncrementColumns(_options.ColumnsOrder), true);
		    }
		    else
		    {
		        _builder.Table(tableModel).Procedure(tableModel).Parameters(tableModel.GetColumns(_options.ColumnsOrder))
		            .Columns(tableModel.GetColumns(_options.ColumnsOrder))
		            .Values(tableModel.GetColumns(_options.ColumnsOrder))
		            .Where(tableModel.GetColumns(_options.ColumnsOrder), false);
		    }
			// The returned-row block is enabled only when the options ask for it and the table has
			// at least one column. The default templates comment the block out when the flag is
			// false.
			return _builder.BuildScript(_options.ReturnInsertedRow && tableModel.Columns.Any());
		}
	}
}
