/*
 * Produces the MySQL update procedure script for one table, or returns an SQL comment when the
 * table cannot be updated through its primary key. It wraps the Internal builder, which is created
 * once without an error provider, and feeds it column sets taken from the table in the order the
 * options give.
 */
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.Shell;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql
{
    public class UpdateScriptBuilder : IScriptBuilder
    {
        private UpdateOptions _options;
        private IIocContainer _serviceProvider;
        private Internal.UpdateScriptBuilder _builder;

        public UpdateScriptBuilder(IIocContainer container, UpdateOptions options)
        {
            _serviceProvider = container;
            _options = options;
            _builder = new Internal.UpdateScriptBuilder(options, container.Resolve<ISchemaObjectNameConverter>());
        }

        /// <summary>
        /// Builds the Update Script for the specified table model.
        /// </summary>
        /// <param name="tableModel">The table model.</param>
        /// <returns>The Update Script.</returns>
        public string Build(TableModel tableModel)
        {
            // Check if the table contains the primary key
            if (!tableModel.HasPrimaryKey())
            {
                // Without a primary key there is nothing to match on in the where template, so a
                // comment naming the table and database is returned instead of a script.
                return "-- The [" + tableModel.Name + "] table in the [" + tableModel.Database() +
                       "] database does not contain the PRIMARY KEY for UPDATE";
            }

            // Check that the table contains not only the columns from the PK
            if (tableModel.HasOnlyPrimaryKeyColumns())
            {
                // A table made only of key columns would leave the assignments list empty.
                return "-- The [" + tableModel.Name + "] table in the [" + tableModel.Database() +
                       "] database only contains PRIMARY KEY columns for UPDATE";
            }

            // Parameters cover every column, assignments and columns leave out the keys, and where
            // uses only the keys. For example, a table with key id and column name gets both as
            // parameters, name in assignments, and id in where. ReturnUpdatedRow becomes the
            // select attribute.
            return _builder.WithTable(tableModel)
                .AddProcedureName(tableModel)
                .AddParameters(tableModel.GetColumns(_options.ColumnsOrder))
                .AddAssignements(tableModel.GetColumnsExceptPrimaryKeys(_options.ColumnsOrder))
                .AddColumns(tableModel.GetColumnsExceptPrimaryKeys(_options.ColumnsOrder))
                .AddWhere(tableModel.GetPrimaryKeyColumns(_options.ColumnsOrder))
                .Build(_options.ReturnUpdatedRow);
        }
    }
}
