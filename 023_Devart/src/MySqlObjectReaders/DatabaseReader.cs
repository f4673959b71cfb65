/*
 * Reads the schemata row for the requested database and turns it into the root database model for
 * the rest of the fetch. GetQuery stores the requested name and Read checks the returned name
 * against it, so GetQuery must run before Read. On a match the model becomes the context's root
 * model under the server model.
 */
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Utils;
using System;
using System.Data;

namespace MySqlObjectReaders
{
  internal class DatabaseReader : DatabaseObjectReaderBase
  {
    /// <summary>
    /// Set by GetQuery and compared in RegisterDatabaseModel, so it links the query to the rows it
    /// returns.
    /// </summary>
    private string requestedDatabase;

    public DatabaseReader()
      : base("Database")
    {
    }

    public override string GetQuery(string database)
    {
      this.requestedDatabase = database;
      // The template goes through EnsureCorrectDescribingCollation before string.Format puts the
      // DoubleStringQuote form of the name into '{0}'.
      return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  schema_name, default_character_set_name, default_collation_name\r\nFROM information_schema.schemata\r\nWHERE\r\n  schema_name #if(collation)#COLLATE #collation# #endif# = '{0}'", this.ServerInfo), (object) this.Context.NameConverter.DoubleStringQuote(database));
    }

    public override void Read(IDataReader reader)
    {
      MySqlDatabaseModel databaseModel = new MySqlDatabaseModel(new ObjectModelName(this.Context.NameConverter), this.ParentLocation, this.ServerInfo);
      // LoadUpMask is set to Schema for this model's members.
      databaseModel.Members.LoadUpMask = DbObjectType.Schema;
      databaseModel.Name = reader.GetString(reader.GetOrdinal("schema_name"));
      databaseModel.CharacterSet = reader.GetString(reader.GetOrdinal("default_character_set_name"));
      databaseModel.Collation = reader.GetString(reader.GetOrdinal("default_collation_name"));
      this.RegisterDatabaseModel(databaseModel);
    }

    private void RegisterDatabaseModel(IDbObjectModel c)
    {
      // The ignoreCase flag is the inverse of IsDatabaseNameCaseSensitive. For example, "Sales"
      // against "sales" passes on a case-insensitive server and throws on a case-sensitive one.
      if (string.Compare(c.Name, this.requestedDatabase, !this.ServerInfo.IsDatabaseNameCaseSensitive) != 0)
        throw new InvalidOperationException("Database name " + c.Name + " is not equal to link's database " + this.requestedDatabase + ".");
      // The model is registered as the context's root before AddModel. Its UIDs come from the
      // server root model cached in BeforeFetch.
      this.Context.SetRootModel(c);
      c.RootUID = c.ParentUID = this.rootServerModel.UID;
      c.Parent = (IDbObjectReference) new DbObjectReference()
      {
        ObjectType = (DbObjectType.Server)
      };
      this.AddModel(c);
    }
  }
}
