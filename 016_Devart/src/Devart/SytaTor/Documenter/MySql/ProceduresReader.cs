/*
 * Reads the stored procedures of one MySQL database. GetQuery lists the
 * information_schema.routines rows of type PROCEDURE that have a definition in the given schema.
 * Read parses each definition into a procedure model, copies data access, language, dates and SQL
 * mode from the row, and stores the model with SetModel.
 */
using System.Data;
using Devart.ComponentModel;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
	// Class: ProceduresReader
	internal class ProceduresReader : ModelReader
	{
		public static string ClassName = "Procedures";

		// Constructor: ProceduresReader()
		public ProceduresReader()
			: base(ProceduresReader.ClassName)
		{
		}

		// Function: GetQuery
		public override string GetQuery(string location)
		{
			// Unlike the schema filter, the ORDER BY has no collation marker, so routine_name is
			// sorted under the column's own collation.
			return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT p.routine_name
, p.sql_data_access
, p.sql_mode
, p.external_language
, p.created
, p.last_altered
, p.routine_definition
FROM information_schema.routines AS p 
WHERE
  p.routine_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND routine_type = 'PROCEDURE'
  AND routine_definition IS NOT NULL 
ORDER BY
  routine_name;", this.Connection), this.PrepareLocation(location));
		}

		// Procedure: Read
		public override void Read(IDataReader reader)
		{
			string procedureName = reader.GetString(reader.GetOrdinal("routine_name"));
			string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));

			// The definition is parsed under a short name of database plus procedure name, using
			// this row's SQL mode. A null result stops Read through VerifyNotNull.
			MySqlProcedureModel model = (MySqlProcedureModel)base.ParseModel(DbObjectType.Procedure, this.Context.NameConverter.Build(SchemaObjectNameFormat.ShortName, new string[] { this.parentModel.Name, procedureName }), sqlMode);
			Argument.VerifyNotNull(model, string.Format("Could not get a procedure model in the {0}.", "ProceduresReader"));

			// These columns, apart from external_language, must be non-null in every row, otherwise the typed getters throw.
			model.SqlAccess = reader.GetString(reader.GetOrdinal("sql_data_access"));
			model.Language = reader.IsDBNull(reader.GetOrdinal("external_language")) ? null : reader.GetString(reader.GetOrdinal("external_language"));
			model.CreateDate = reader.GetDateTime(reader.GetOrdinal("created"));
			model.ModifyDate = reader.GetDateTime(reader.GetOrdinal("last_altered"));
			model.SqlMode = sqlMode;


			this.SetModel(model);
		}
	}
}
