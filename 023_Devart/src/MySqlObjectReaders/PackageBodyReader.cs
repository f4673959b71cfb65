/*
 * Reads package bodies of one database, parses each SHOW CREATE PACKAGE BODY result, and links
 * each body to its package model when one is found. BeforeFetch fetches the package collection
 * once. Read searches that collection by database and routine name. Matched pairs point at each
 * other, and unmatched bodies are still added, without an owner.
 */
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using System.Data;

namespace MySqlObjectReaders
{
  internal class PackageBodyReader : DatabaseObjectReaderBase
  {
    /// <summary>
    /// Package models collected for this reader; fetched in BeforeFetch after the base root models
    /// are set.
    /// </summary>
    private IDescribeModelCollection packages;

    public PackageBodyReader()
      : base("PackageBody")
    {
    }

    public override string GetQuery(string database) => string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  r.ROUTINE_NAME,\r\n  r.SQL_MODE\r\nFROM information_schema.ROUTINES r\r\nWHERE\r\n  ROUTINE_TYPE = 'PACKAGE BODY'\r\n  AND r.ROUTINE_SCHEMA #if(collation)#COLLATE #collation# #endif# = '{0}'", this.ServerInfo), (object) this.Context.NameConverter.DoubleStringQuote(database));

    public override void BeforeFetch()
    {
      base.BeforeFetch();
      this.packages = this.Context.GetCollection((IServerReader) this, DbObjectType.Package);
    }

    public override void Read(IDataReader reader)
    {
      string str = reader.GetString(reader.GetOrdinal("ROUTINE_NAME"));
      string key = reader.GetString(reader.GetOrdinal("SQL_MODE"));
      // The routine name goes through NameConverter.Validate before it is placed into the SHOW
      // statement.
      string qs = string.Format("SHOW CREATE PACKAGE BODY {0}", (object) this.Context.NameConverter.Validate(str, (ValidateOptions) 40, (IServerInformation) null));
      MySqlPackageBodyModel packageBodyModel = this.ParseCreateStatement<MySqlPackageBodyModel>(qs, 2, DbObjectType.PackageBody, key);
      Argument.VerifyNotNull<MySqlPackageBodyModel>(packageBodyModel, "bodyModel");
      packageBodyModel.SqlMode = key;
      packageBodyModel.Parent = this.GetReference(this.rootDatabaseModel.Name, DbObjectType.Database, DbObjectReferenceType.Normal);
      packageBodyModel.RootUID = packageBodyModel.ParentUID = this.rootDatabaseModel.UID;
      // Passed by ref to FindModelByParent, starting at 0 for each row.
      int linkedObjectsUID = 0;
      // The lookup key is the database name plus the body's routine name. A package and its body
      // share that name, so a match pairs them.
      if (FindModelByParent(this.packages, this.rootDatabaseModel.Name, str, ref linkedObjectsUID) is MySqlPackageModel model)
      {
        // The link goes both ways: the body's Owner references the package model, and the
        // package's Body.Object holds the body.
        packageBodyModel.Owner = this.GetReference(model.Name, DbObjectType.Package, DbObjectReferenceType.Normal);
        packageBodyModel.Owner.Object = (IDbObjectModel) model;
        model.Body.Object = (IDbObjectModel) packageBodyModel;
      }
      this.AddModel((IDbObjectModel) packageBodyModel);
    }
  }
}
