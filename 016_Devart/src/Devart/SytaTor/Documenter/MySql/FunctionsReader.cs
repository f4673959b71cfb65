/*
 * Reads the stored functions of one MySQL database. GetQuery lists the information_schema.routines
 * rows of type FUNCTION that have a definition in the given schema, sorted by name. Read turns
 * each row into a function model through the inherited ParseModel, copies data access, language,
 * dates and SQL mode from the row, and hands the model to SetModel.
 */
using System.Data;
using Devart.ComponentModel;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
	// Class: FunctionsReader
	internal class FunctionsReader : ModelReader
	{
		public static string ClassName = "Functions";

		// Constructor: FunctionsReader()
		public FunctionsReader()
			: base(FunctionsReader.ClassName)
		{
		}

		// Function: GetQuery
		public override string GetQuery(string location)
		{
			return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT f.routine_name
, f.sql_data_access
, f.sql_mode
, f.external_language
, f.created
, f.last_altered
, f.routine_definition
  FROM information_schema.routines AS f 
  WHERE f.routine_schema #if(collation)#COLLATE #collation# #endif# = '{0}' AND routine_type = 'FUNCTION' AND routine_definition IS NOT NULL
  ORDER BY routine_name #if(collation)#COLLATE #collation# #endif#;", this.Connection), this.PrepareLocation(location));
		}

		// Procedure: Read
		public override void Read(IDataReader reader)
		{
			string functionName = reader.GetString(reader.GetOrdinal("routine_name"));
			string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));

			// The definition is parsed under a short name of database plus function name. The cast
			// requires ParseModel to return a MySqlFunctionModel for DbObjectType.Function; a null
			// result passes the cast and is caught by VerifyNotNull.
			MySqlFunctionModel model = (MySqlFunctionModel)base.ParseModel(DbObjectType.Function, this.Context.NameConverter.Build(SchemaObjectNameFormat.ShortName, new string[] { this.parentModel.Name, functionName }), sqlMode);
			Argument.VerifyNotNull(model, string.Format("Could not get a function model in the {0}.", "FunctionsReader"));

			model.SqlAccess = reader.GetString(reader.GetOrdinal("sql_data_access"));
			// external_language may be NULL; in that case Language is set to null instead of being
			// read.
			model.Language = reader.IsDBNull(reader.GetOrdinal("external_language")) ? null : reader.GetString(reader.GetOrdinal("external_language"));
			model.CreateDate = reader.GetDateTime(reader.GetOrdinal("created"));
			model.ModifyDate = reader.GetDateTime(reader.GetOrdinal("last_altered"));
			model.SqlMode = sqlMode;


			this.SetModel(model);
		}
	}
}
