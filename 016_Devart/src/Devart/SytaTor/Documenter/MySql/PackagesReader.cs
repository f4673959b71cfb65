/*
 * Reads the packages of one database. GetQuery lists the information_schema.routines rows of type
 * PACKAGE for the schema, with no ordering and no definition filter. Read parses each definition
 * into a package model, copies the creation and change dates and the SQL mode, and passes the
 * model to SetModel.
 */
using System.Data;
using Devart.ComponentModel;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
	// Class: PackagesReader
	internal class PackagesReader : ModelReader
	{
		public static string ClassName = "Packages";

		// Constructor: PackagesReader()
		public PackagesReader()
			: base(PackagesReader.ClassName)
		{
		}

		// Function: GetQuery
		public override string GetQuery(string location)
		{
			return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT
  t.routine_name,
  t.created,
  t.LAST_ALTERED,
  t.SQL_MODE
FROM information_schema.routines AS t
WHERE
  t.ROUTINE_SCHEMA #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND t.routine_type = 'PACKAGE'", this.Connection), this.PrepareLocation(location));
		}

		// Procedure: Read
		public override void Read(IDataReader reader)
		{
			string packageName = reader.GetString(reader.GetOrdinal("routine_name"));
			string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));

			MySqlPackageModel model = (MySqlPackageModel)base.ParseModel(DbObjectType.Package, this.Context.NameConverter.Build(SchemaObjectNameFormat.ShortName, new string[] { this.parentModel.Name, packageName }), sqlMode);
			Argument.VerifyNotNull(model, string.Format("Could not get a package model in the {0}.", "PackageReader"));

			model.CreateDate = reader.GetDateTime(reader.GetOrdinal("CREATED"));
			model.ModifyDate = reader.GetDateTime(reader.GetOrdinal("LAST_ALTERED"));
			model.SqlMode = sqlMode;

			// A package that parsing leaves without a description gets an empty string, so
			// Description is never null once Read stores the model.
			if (model.Description == null)
				model.Description = string.Empty;

			this.SetModel(model);
		}
	}
}
