/*
 * Lists the stored procedures of one database and rebuilds each one from its SHOW CREATE PROCEDURE
 * text. Each procedure is parsed with the sql_mode stored on its own row, and the same mode is
 * saved on the model. Every model is placed under the root database model that BeforeFetch cached
 * in the base class.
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
  internal class ProcedureReader : DatabaseObjectReaderBase
  {
    public ProcedureReader()
      : base("Procedure")
    {
    }

    /// <summary>
    /// The routine_type filter separates procedures from functions in the same view. The alias
    /// procedure_name is the column Read looks up.
    /// </summary>
    public override string GetQuery(string database) => string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  p.routine_name as procedure_name, p.sql_mode\r\nFROM information_schema.routines AS p \r\nWHERE\r\n  p.routine_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n  AND routine_type = 'PROCEDURE'", this.ServerInfo), (object) this.Context.NameConverter.DoubleStringQuote(database));

    public override void Read(IDataReader reader)
    {
      string str = reader.GetString(reader.GetOrdinal("procedure_name"));
      string key = reader.GetString(reader.GetOrdinal("sql_mode"));
      // The procedure name goes through NameConverter.Validate before it is placed into the
      // statement.
      string qs = string.Format("SHOW CREATE PROCEDURE {0}", (object) this.Context.NameConverter.Validate(str, (ValidateOptions) 40, (IServerInformation) null));
      // Index 2 returns the third column of the first result row as the text to parse.
      MySqlProcedureModel mySqlProcedureModel = this.ParseCreateStatement<MySqlProcedureModel>(qs, 2, DbObjectType.Procedure, key);
      Argument.VerifyNotNull<MySqlProcedureModel>(mySqlProcedureModel, "model");
      mySqlProcedureModel.SqlMode = key;
      mySqlProcedureModel.Parent = this.GetReference(this.rootDatabaseModel.Name, DbObjectType.Database, DbObjectReferenceType.Normal);
      // Root and parent UIDs are both the database UID, matching the Parent reference.
      mySqlProcedureModel.RootUID = mySqlProcedureModel.ParentUID = this.rootDatabaseModel.UID;
      this.AddModel((IDbObjectModel) mySqlProcedureModel);
    }
  }
}
