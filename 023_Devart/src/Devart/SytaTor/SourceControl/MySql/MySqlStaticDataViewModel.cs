/*
 * Lists the current database's tables for the static data view, each with its primary key
 * constraint name if it has one, by querying information_schema.
 */
using System.Collections.Generic;
using System.Threading;

using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.Utils;

namespace Devart.SytaTor.SourceControl.MySql
{
  internal class MySqlStaticDataViewModel : LinkStaticDataViewModel
  {
    #region overriden

    protected override IEnumerable<StaticDataTableItem> GetTables(CancellationToken cancellationToken)
    {
      Argument.VerifyNotNull(Database, "Database");

      var result = new List<StaticDataTableItem>();

      // The LEFT JOIN keeps tables without a primary key, whose CONSTRAINT_NAME comes back NULL
      // and leaves Key null. The schema name is escaped and inlined into the quoted literal.
      QueryHelper.ExecuteReader(Database.ConnectionSupport, string.Format(@"
SELECT 
  t.TABLE_NAME,
  tc.CONSTRAINT_NAME
FROM information_schema.TABLES t LEFT JOIN information_schema.TABLE_CONSTRAINTS tc
ON  t.TABLE_NAME = tc.TABLE_NAME AND t.TABLE_SCHEMA = tc.TABLE_SCHEMA  AND tc.CONSTRAINT_TYPE = 'PRIMARY KEY'
WHERE t.TABLE_SCHEMA = '{0}'
ORDER BY t.TABLE_NAME
", EscapeStringLiteral(Database.Name)), null, reader =>
      {
        while (reader.Read())
        {
          // Checked on each row, so a cancel throws mid-read and no partial list is returned.
          cancellationToken.ThrowIfCancellationRequested();
          result.Add(new StaticDataTableItem
          {
            Name = reader.GetString(reader.GetOrdinal("TABLE_NAME")),
            Key = reader.IsDBNull(reader.GetOrdinal("CONSTRAINT_NAME")) ? null : reader.GetString(reader.GetOrdinal("CONSTRAINT_NAME"))
          });
        }
      }, Database.Name);

      return result;
    }

    #endregion

    /// <summary>
    /// Doubles backslashes and turns each single quote into two, so a name like a'b becomes a''b
    /// inside the literal; null stays null.
    /// </summary>
    private static string EscapeStringLiteral(string value)
    {
      return value?.Replace("\\", "\\\\").Replace("'", "''");
    }
  }
}
