/*
 * Describes the stored functions of a database. The query lists functions that have a definition,
 * and each row leads to SHOW CREATE FUNCTION. If the language service reports the text as
 * compiled, it first goes through GetCompiledSource. The text is then parsed under the row's
 * sql_mode, and the function model is added under the database. BeforeFetch stores the database
 * model that Read uses, so it must run first.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;

using Constants = Devart.SytaTor.Constants;

namespace InvalidObjectReaders
{
	/// <summary>
	/// MySQL functions reader for use with server reader.
	/// </summary>
	internal class FunctionsReader : ObjectReaderBase
	{
		#region Private Fields

		
		/// <summary>
		/// Obtained once in the constructor; it decides whether fetched text needs
		/// GetCompiledSource before parsing.
		/// </summary>
		private readonly ILanguageService languageService;

		private IDbObjectModel databaseModel;
		
		#endregion

		public static string FunctionTypeName = "Functions";

		#region Other Methods

		public FunctionsReader()
			: base(FunctionTypeName)
		{
			languageService = ServiceManager.GetService<ILanguageService>();
		}

		public override string GetQuery(string databaseName)
		{
			return string.Format(
				DescribingQueriesTweaker.EnsureCorrectDescribingCollation(
@"SELECT f.routine_name, f.sql_mode
FROM information_schema.routines AS f 
WHERE
  f.routine_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND routine_type = 'FUNCTION'
  AND f.ROUTINE_DEFINITION IS NOT NULL
ORDER BY
  routine_name;", ServerInfo), QuoteName(databaseName));
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			databaseModel = Context.GetRootModel(DbObjectType.Database);
		}

		public override void Read(IDataReader reader)
		{
			string functionName = reader.GetString(reader.GetOrdinal("routine_name"));
			string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));
			string query = string.Format(CultureInfo.InvariantCulture, "SHOW CREATE FUNCTION {0}", Context.NameConverter.Build(SchemaObjectNameFormat.Normal, databaseModel.Name, functionName));
			string functionSource = ExecuteShowCreate(databaseModel.Name, query, "Create Function");
			string testSource;
			// Text the language service reports as compiled is converted using a script state
			// built from the row's ANSI-quotes setting and the database name; other text is parsed
			// as returned.
			if(languageService.IsSourceCompiled(functionSource, true))
			{
				ISqlScriptState state = ServiceManager.GetContainer(Constants.MySqlProviderId).Resolve<ISqlScriptState>(
				MySqlCommonUtils.IsAnsiQuotesEnabled(sqlMode, null), databaseModel.Name, string.Empty);
				testSource = languageService.GetCompiledSource(functionSource, state, false, null);
			}
			else
			{
				testSource = functionSource;
			}

			// A null text throws here; an empty text passes this check but is skipped below, so no
			// model is added for it.
			Argument.VerifyNotNull(testSource, string.Format("Could not get the definition text for the function {0} in the {1}.", functionName, "FunctionsReader"));
			if(!string.IsNullOrEmpty(testSource))
			{
#pragma warning disable CS0612 // Type or member is obsolete
				IDbObjectModel functionModel = ParseSource(testSource, databaseModel.Name, sqlMode).GetRootObjects(DbObjectType.Database).FirstOrDefault().Members.GetMembersOfType(DbObjectType.Function).FirstOrDefault();
#pragma warning restore CS0612 // Type or member is obsolete
				Argument.VerifyNotNull(functionModel, string.Format("Could not get a function model in the {0}.", "FunctionsReader"));
				// The model comes from its own repository and is re-parented under the described
				// database before being added.
				FetchSingleObjectResult(functionModel, null);
			}
		}
		#endregion
	}
}
