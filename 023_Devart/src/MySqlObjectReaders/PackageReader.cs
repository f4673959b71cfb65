/*
 * Reads packages of one database from information_schema.ROUTINES and parses each SHOW CREATE
 * PACKAGE result into a package model. The package uses the SQL mode stored on its own row. The
 * model goes under the root database model from BeforeFetch. The package body reader later looks
 * these models up by name to link bodies to them.
 */
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using System.Data;

namespace MySqlObjectReaders
{
  internal class PackageReader : DatabaseObjectReaderBase
  {
    public PackageReader()
      : base("Package")
    {
    }

    /// <summary>
    /// ROUTINE_TYPE = 'PACKAGE' excludes 'PACKAGE BODY' rows, which the body reader handles.
    /// </summary>
    public override string GetQuery(string database) => string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  r.ROUTINE_NAME,\r\n  r.SQL_MODE\r\nFROM information_schema.ROUTINES r\r\nWHERE\r\n  ROUTINE_TYPE = 'PACKAGE'\r\n  AND r.ROUTINE_SCHEMA #if(collation)#COLLATE #collation# #endif# = '{0}'", this.ServerInfo), (object) this.Context.NameConverter.DoubleStringQuote(database));

    public override void Read(IDataReader reader)
    {
      string str = reader.GetString(reader.GetOrdinal("ROUTINE_NAME"));
      string key = reader.GetString(reader.GetOrdinal("SQL_MODE"));
      // The name goes through NameConverter.Validate before it is placed into the statement text.
      string qs = string.Format("SHOW CREATE PACKAGE {0}", (object) this.Context.NameConverter.Validate(str, (ValidateOptions) 40, (IServerInformation) null));
      // Index 2 takes the third column of the first result row as the CREATE text.
      MySqlPackageModel mySqlPackageModel = this.ParseCreateStatement<MySqlPackageModel>(qs, 2, DbObjectType.Package, key);
      Argument.VerifyNotNull<MySqlPackageModel>(mySqlPackageModel, "model");
      mySqlPackageModel.SqlMode = key;
      mySqlPackageModel.Parent = this.GetReference(this.rootDatabaseModel.Name, DbObjectType.Database, DbObjectReferenceType.Normal);
      // Root and parent UIDs are both the database UID, in line with the Parent reference above.
      mySqlPackageModel.RootUID = mySqlPackageModel.ParentUID = this.rootDatabaseModel.UID;
      this.AddModel((IDbObjectModel) mySqlPackageModel);
    }
  }
}
