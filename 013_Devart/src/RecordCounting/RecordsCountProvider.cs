/*
 * Reports per-table row counts for a MySQL database from INFORMATION_SCHEMA. All counts for the
 * schema are read in one query the first time any table is asked for. After that they are served
 * from the cached dictionary for the life of the provider.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace RecordCounting
{
  /// <exclude />
  internal class RecordsCountProvider : IRecordsCountProvider
  {
    public RecordsCountProvider(DgSettings settings)
    {
      this.settings = settings;
      this.recordsCountDictionary = new Lazy<Dictionary<string, long>>(GetRecordsCount);
    }

    public long GetRecordsCount(DgSettings settings, DgTable table)
    {
      string tableName = table.DbObject.Name;
      // A table missing from the query result gets 0, and so do views, because the query keeps
      // base tables only.
      if (!recordsCountDictionary.Value.ContainsKey(tableName))
        return 0;

      return recordsCountDictionary.Value[tableName];
    }

    private Dictionary<string, long> GetRecordsCount()
    {
      Dictionary<string, long> result = new Dictionary<string, long>();
      // The database name goes through DoubleStringQuote before it is placed inside the quoted
      // literal in the query.
      string schemaName = ServiceManager.GetContainer(this.settings.ConnectionSupport.Provider).Resolve<ISchemaObjectNameConverter>().DoubleStringQuote(this.settings.DatabaseName);

      // IFNULL turns a missing table_rows value into 0, so the parse below never gets a null.
      string query = string.Format(@"
SELECT 
    table_name,
    IFNULL(table_rows,0)
FROM 
    INFORMATION_SCHEMA.TABLES
    WHERE TABLE_SCHEMA = '{0}' AND TABLE_TYPE = 'BASE TABLE';
", schemaName);

      QueryHelper.ExecuteReader(this.settings.ConnectionSupport, query, null, delegate (IDataReader reader)
      {
        while (reader.Read())
        {
          string key = reader.GetString(0);

          // The count column is read as a string and parsed with the invariant culture.
          long val = Convert.ToInt64(reader.GetString(1), System.Globalization.CultureInfo.InvariantCulture);

          // If a table name repeats, the first count read is kept.
          if (!result.ContainsKey(key))
            result.Add(key, val);
        }
      }, (this.settings.DatabaseName));

      return result;
    }

    private DgSettings settings;
    private Lazy<Dictionary<string, long>> recordsCountDictionary;
  }
}
