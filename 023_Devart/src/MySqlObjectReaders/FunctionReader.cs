/*
 * Lists stored functions of one database from information_schema.routines and parses each one's
 * SHOW CREATE FUNCTION text into a function model. Each function uses the SQL mode stored with its
 * own row. Each model is attached to the root database model that BeforeFetch cached.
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
  internal class FunctionReader : DatabaseObjectReaderBase
  {
    public FunctionReader()
      : base("Function")
    {
    }

    /// <summary>
    /// The routine_type filter keeps procedures out. The alias function_name is the column name
    /// Read looks up.
    /// </summary>
    public override string GetQuery(string database) => string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  p.routine_name as function_name, p.sql_mode\r\nFROM information_schema.routines AS p \r\nWHERE\r\n  p.routine_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n  AND routine_type = 'FUNCTION'", this.ServerInfo), (object) this.Context.NameConverter.DoubleStringQuote(database));

    public override void Read(IDataReader reader)
    {
      string str = reader.GetString(reader.GetOrdinal("function_name"));
      string key = reader.GetString(reader.GetOrdinal("sql_mode"));
      // The function name goes through NameConverter.Validate before it is put into the SHOW
      // statement.
      string qs = string.Format("SHOW CREATE FUNCTION {0}", (object) this.Context.NameConverter.Validate(str, (ValidateOptions) 40, (IServerInformation) null));
      // Index 2 takes the third column of the first SHOW CREATE FUNCTION row as the text to parse.
      MySqlFunctionModel mySqlFunctionModel = this.ParseCreateStatement<MySqlFunctionModel>(qs, 2, DbObjectType.Function, key);
      Argument.VerifyNotNull<MySqlFunctionModel>(mySqlFunctionModel, "model");
      mySqlFunctionModel.SqlMode = key;
      mySqlFunctionModel.Parent = this.GetReference(this.rootDatabaseModel.Name, DbObjectType.Database, DbObjectReferenceType.Normal);
      // Root and parent UIDs are both the database UID, which matches the Parent reference.
      mySqlFunctionModel.RootUID = mySqlFunctionModel.ParentUID = this.rootDatabaseModel.UID;
      this.AddModel((IDbObjectModel) mySqlFunctionModel);
    }
  }
}
