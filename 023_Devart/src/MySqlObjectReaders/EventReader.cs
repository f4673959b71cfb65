/*
 * Lists the events of one database whose definition is not null. For each one, it fetches SHOW
 * CREATE EVENT and parses it into an event model under the SQL mode reported for that event. Each
 * model is placed under the root database model cached by the base class in BeforeFetch.
 */
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using System.Data;

namespace MySqlObjectReaders
{
  internal class EventReader : DatabaseObjectReaderBase
  {
    public EventReader()
      : base("Event")
    {
    }

    /// <summary>
    /// Rows whose EVENT_DEFINITION is null are filtered out, so no SHOW CREATE EVENT is issued for
    /// them.
    /// </summary>
    public override string GetQuery(string database) => string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  e.event_name, e.sql_mode\r\nFROM information_schema.events e\r\nWHERE\r\n  e.event_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n  AND e.EVENT_DEFINITION IS NOT NULL", this.ServerInfo), (object) this.Context.NameConverter.DoubleStringQuote(database));

    public override void Read(IDataReader reader)
    {
      string str = reader.GetString(reader.GetOrdinal("event_name"));
      string key = reader.GetString(reader.GetOrdinal("sql_mode"));
      // The event name goes through NameConverter.Validate before it is placed into the statement.
      string qs = string.Format("SHOW CREATE EVENT {0}", (object) this.Context.NameConverter.Validate(str, (ValidateOptions) 40, (IServerInformation) null));
      // Index 3 makes ReadCreateStatement return the fourth column of the first result row as the
      // statement text. The function, procedure and trigger readers use index 2 instead.
      MySqlEventModel mySqlEventModel = this.ParseCreateStatement<MySqlEventModel>(qs, 3, DbObjectType.Event, key);
      Argument.VerifyNotNull<MySqlEventModel>(mySqlEventModel, "model");
      // The row's sql_mode is used both for parsing and as the model's SqlMode, so a round trip
      // keeps the mode the event was stored with.
      mySqlEventModel.SqlMode = key;
      mySqlEventModel.Parent = this.GetReference(this.rootDatabaseModel.Name, DbObjectType.Database, DbObjectReferenceType.Normal);
      // Root and parent UIDs both point at the database model, which matches the Parent reference
      // set just above.
      mySqlEventModel.RootUID = mySqlEventModel.ParentUID = this.rootDatabaseModel.UID;
      this.AddModel((IDbObjectModel) mySqlEventModel);
    }
  }
}
