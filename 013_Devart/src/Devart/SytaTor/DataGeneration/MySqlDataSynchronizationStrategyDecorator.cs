/*
 * Adds MySQL-specific delete handling to a wrapped data synchronization strategy. For
 * system-versioned tables, a delete of the history rows is scripted and logged before the base
 * delete runs. Such tables are also always force-deleted. Table names are fully qualified and
 * always quoted. Every delete statement is terminated with a semicolon.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.MySql;
using Devart.Shell;
using DgTable = Devart.SytaTor.DataGeneration.DgTable;

namespace Devart.SytaTor.DataGeneration
{
    public class MySqlDataSynchronizationStrategyDecorator : DataSynchronizationStrategyDecorator
    {
        public MySqlDataSynchronizationStrategyDecorator(IDataSynchronizationStrategy strategy, IEnumerable<DgTable> tables, IDmlGenerator dmlGenerator) : base(strategy, tables, dmlGenerator) { }

        /// <summary>
        /// Only a DbObject that is a system-versioned MySqlTable triggers the extra history delete,
        /// and it is emitted before the ordinary delete.
        /// </summary>
        protected override void DeleteData(DgTable table)
        {
            MySqlTable mySqlTable = table.DbObject as MySqlTable;
            if (mySqlTable != null && mySqlTable.IsSystemVersioned)
            {
                PrintWithoutWhereClauseWithHistoryWarning(table);
            }
            base.DeleteData(table);
        }

        protected override bool IsForceDeleteTable(DgTable table)
        {
            // A system-versioned table is force-deleted without consulting the base rule, because
            // the || short-circuits.
            return ((MySqlTable)(DbTable)table).IsSystemVersioned || base.IsForceDeleteTable(table);
        }

        protected override string ValidateTableName(DgTable table, ISchemaObjectNameConverter nameConverter)
        {
            return nameConverter.Validate(table.FullName, ValidateOptions.DefaultQualification, QuoteKind.AlwaysQuote, null);
        }

        protected override string ProcessDeleteStatement(string deleteStatement)
        {
            // The semicolon is appended after the base processing, so both statement paths end
            // with it.
            return base.ProcessDeleteStatement(deleteStatement) + ";";
        }

        private void PrintWithoutWhereClauseWithHistoryWarning(DgTable table)
        {
            ServiceManager.Output.OutputString("General", string.Format(DataGeneratorSR.OutputMessageDeleteFromTable, table.FullName), false);
            base.ScriptBuilder.ProcessComment(string.Format(MySqlDataGeneratorSR.DeleteHistoryDataCommentStatement, table.FullName), true);
            // An empty column list gives no key columns to filter on, so the generated statement
            // removes all history rows.
            string deleteStatement = dmlGenerator.GenerateDelete(new DmlParameters(table.FullName) { DeleteHistory = true }, new DmlColumnInfo[0]);
            base.ScriptBuilder.ProcessCustomStatement(ProcessDeleteStatement(deleteStatement), GetProviderSpecificOptions());
        }
    }
}
