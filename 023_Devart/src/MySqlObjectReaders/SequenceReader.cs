/*
 * Lists sequences of one database through information_schema.tables and parses each SHOW CREATE
 * SEQUENCE result into a model under the root database. The query returns no per-object SQL mode.
 * Parsing uses the SqlMode held on the server root model instead.
 */
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using System.Data;

namespace MySqlObjectReaders
{
  internal class SequenceReader : DatabaseObjectReaderBase
  {
    public SequenceReader()
      : base("Sequence")
    {
    }

    /// <summary>
    /// Sequences are taken from rows whose table_type is 'SEQUENCE'. Only table_name is selected.
    /// </summary>
    public override string GetQuery(string database) => string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  t.table_name\r\nFROM information_schema.tables t\r\nWHERE\r\n  table_type = 'SEQUENCE'\r\n  AND t.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'", this.ServerInfo), (object) this.Context.NameConverter.DoubleStringQuote(database));

    public override void Read(IDataReader reader)
    {
      string str = reader.GetString(reader.GetOrdinal("table_name"));
      // Uses whatever SqlMode the server model holds when this row is read. That is the value
      // SqlModeReader stores there.
      string key = ((MySqlServerModel) this.rootServerModel).SqlMode;
      string qs = string.Format("SHOW CREATE SEQUENCE {0}", (object) this.Context.NameConverter.Validate(str, (ValidateOptions) 40, (IServerInformation) null));
      // Index 1 takes the second column of the first result row. The model is parsed as the
      // general IDbObjectModel type.
      IDbObjectModel dbObjectModel = this.ParseCreateStatement<IDbObjectModel>(qs, 1, DbObjectType.Sequence, key);
      Argument.VerifyNotNull<IDbObjectModel>(dbObjectModel, "model");
      dbObjectModel.Parent = this.GetReference(this.rootDatabaseModel.Name, DbObjectType.Database, DbObjectReferenceType.Normal);
      dbObjectModel.RootUID = dbObjectModel.ParentUID = this.rootDatabaseModel.UID;
      this.AddModel(dbObjectModel);
    }
  }
}
