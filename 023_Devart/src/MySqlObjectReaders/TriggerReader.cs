using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using System.Data;

namespace MySqlObjectReaders
{
  /// <summary>
  /// Reads triggers by name and SQL mode, then rebuilds each one from SHOW CREATE TRIGGER.
  /// </summary>
  internal class TriggerReader : DatabaseObjectReaderBase
  {
    public TriggerReader()
      : base("Trigger")
    {
    }

    /// <summary>
    /// Triggers with no visible action statement are skipped, since no create statement could be
    /// read for them.
    /// </summary>
    public override string GetQuery(string database) => string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  t.trigger_name,\r\n  t.sql_mode\r\nFROM information_schema.triggers t\r\nWHERE\r\n  t.trigger_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n    AND t.ACTION_STATEMENT IS NOT NULL", this.ServerInfo), (object) this.Context.NameConverter.DoubleStringQuote(database));

    public override void Read(IDataReader reader)
    {
      string str = reader.GetString(reader.GetOrdinal("trigger_name"));
      string key = reader.GetString(reader.GetOrdinal("sql_mode"));
      string qs = string.Format("SHOW CREATE TRIGGER {0}", (object) this.Context.NameConverter.Validate(str, (ValidateOptions) 40, (IServerInformation) null));
      // Index 2 is the column of the SHOW CREATE TRIGGER result passed to the parser.
      MySqlTriggerModel mySqlTriggerModel = this.ParseCreateStatement<MySqlTriggerModel>(qs, 2, DbObjectType.Trigger, key);
      // Throws when no create statement was returned or it did not parse.
      Argument.VerifyNotNull<MySqlTriggerModel>(mySqlTriggerModel, "model");
      // Keeps the trigger's own stored mode.
      mySqlTriggerModel.SqlMode = key;
      mySqlTriggerModel.Parent = this.GetReference(this.rootDatabaseModel.Name, DbObjectType.Database, DbObjectReferenceType.Normal);
      mySqlTriggerModel.RootUID = mySqlTriggerModel.ParentUID = this.rootDatabaseModel.UID;
      this.AddModel((IDbObjectModel) mySqlTriggerModel);
    }
  }
}
