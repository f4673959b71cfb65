/*
 * Reads package bodies: GetQuery lists the routines of type PACKAGE BODY in the schema, and Read
 * parses each one into a package body model and then links it to its package. BeforeFetch takes
 * the package collection from the context into parentCache. parentPosition carries the search
 * position from one row to the next.
 */
using System;
using System.Data;
using Devart.ComponentModel;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Documenter.MySql
{
	// Class: PackageBodiesReader
	internal class PackageBodiesReader : ModelReader
	{
		public static string ClassName = "PackagesBodies";

		private IDescribeModelCollection parentCache;
		/// <summary>
		/// Search position into parentCache. It is kept across Read calls and passed by ref to
		/// Reader.FindByParent.
		/// </summary>
		private int parentPosition;

		// Constructor: PackageBodiesReader()
		public PackageBodiesReader()
			: base(PackageBodiesReader.ClassName)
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
  AND t.routine_type = 'PACKAGE BODY'", this.Connection), this.PrepareLocation(location));
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			this.parentCache = this.Context.GetCollection(this, DbObjectType.Package);
		}

		// Procedure: Read
		public override void Read(IDataReader reader)
		{
			string packageBodyName = reader.GetString(reader.GetOrdinal("routine_name"));
			string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));

			MySqlPackageBodyModel model = (MySqlPackageBodyModel)base.ParseModel(DbObjectType.PackageBody, this.Context.NameConverter.Build(SchemaObjectNameFormat.ShortName, new string[] { this.parentModel.Name, packageBodyName }), sqlMode);
			Argument.VerifyNotNull(model, string.Format("Could not get a packagebody model in the {0}.", "PackageBodyReader"));

			model.CreateDate = reader.GetDateTime(reader.GetOrdinal("CREATED"));
			model.ModifyDate = reader.GetDateTime(reader.GetOrdinal("LAST_ALTERED"));
			model.SqlMode = sqlMode;

			// Here the local parentModel is the matching package, if there is one, while
			// this.parentModel is still the database model. When nothing matches, the body is
			// stored with no owner.
			MySqlPackageModel parentModel = Reader.FindByParent(this.parentCache, this.parentModel.Name, packageBodyName, ref this.parentPosition) as MySqlPackageModel;
			if (parentModel != null)
			{
				// The body's owner is a Package reference whose Object is the found package. The
				// reciprocal reference below has type PackageBodyPackage and points back to this
				// body.
				model.Owner = this.CreateRef(parentModel.Name, DbObjectType.Package, DbObjectReferenceType.None);
				model.Owner.Object = parentModel;

				//add reciprocal ref
				parentModel.AddReference(new DbObjectReference()
				{
					ReferenceType = DbObjectReferenceType.PackageBodyPackage,
					Object = model,
					ObjectType = DbObjectType.PackageBody,
				});
			}
			this.SetModel(model);
		}
	}
}
