/*
 * Reads the connection's current @@sql_mode into the server root model's SqlMode. SequenceReader
 * reads that property as the parsing mode for sequences.
 */
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using System.Data;

namespace MySqlObjectReaders
{
  internal class SqlModeReader : DatabaseObjectReaderBase
  {
    public SqlModeReader()
      : base("SqlMode")
    {
    }

    public override string GetQuery(string database) => "SELECT @@sql_mode AS sql_mode";

    /// <summary>
    /// The root server model is cast to MySqlServerModel and comes from BeforeFetch in the base
    /// class.
    /// </summary>
    public override void Read(IDataReader reader) => ((MySqlServerModel) this.rootServerModel).SqlMode = reader.GetString(reader.GetOrdinal("sql_mode"));
  }
}
