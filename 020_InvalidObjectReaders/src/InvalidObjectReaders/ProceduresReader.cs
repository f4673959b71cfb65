/*
 * Describes stored procedures. The query lists procedures that have a definition, and each row
 * triggers SHOW CREATE PROCEDURE. Text the language service reports as compiled is converted
 * first, and the parsed procedure model is then added under the database root. Read depends on the
 * database model stored by BeforeFetch. The row's sql_mode decides the ANSI-quotes setting for
 * both the conversion and the parsing.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;

using Constants = Devart.SytaTor.Constants;

namespace InvalidObjectReaders
{
	/// <summary>
	/// MySQL procedures reader for use with server reader.
	/// </summary>
	internal class ProceduresReader : ObjectReaderBase
	{
		#region Private Fields

		
		/// <summary>
		/// Resolved once per reader in the constructor and reused for every row.
		/// </summary>
		private readonly ILanguageService languageService;
		
		private IDbObjectModel databaseModel;

		#endregion

		public static string ProcedureTypeName = "Procedures";

		#region Other methods

		public ProceduresReader()
			: base(ProcedureTypeName)
		{
			languageService = ServiceManager.GetService<ILanguageService>();
		}

		public override string GetQuery(string databaseName)
		{
			return string.Format(
				DescribingQueriesTweaker.EnsureCorrectDescribingCollation(
@"SELECT p.routine_name, p.sql_mode
FROM information_schema.routines AS p 
WHERE
  p.routine_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND routine_type = 'PROCEDURE'
  AND p.ROUTINE_DEFINITION IS NOT NULL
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
			string procedureName = reader.GetString(reader.GetOrdinal("routine_name"));
			string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));
			// The procedure name is qualified with the database name through the name converter
			// before it goes into the statement.
			string query = string.Format(CultureInfo.InvariantCulture, "SHOW CREATE PROCEDURE {0}", Context.NameConverter.Build(SchemaObjectNameFormat.Normal, databaseModel.Name, procedureName));
			string procedureSource = ExecuteShowCreate(databaseModel.Name, query, "Create Procedure");
			string testSource;
			// Compiled text is converted with a script state built from the row's ANSI-quotes
			// setting and the database name; any other text is used as SHOW CREATE returned it.
			if(languageService.IsSourceCompiled(procedureSource, true))
			{
				ISqlScriptState state = ServiceManager.GetContainer(Constants.MySqlProviderId).Resolve<ISqlScriptState>(
				MySqlCommonUtils.IsAnsiQuotesEnabled(sqlMode, null), databaseModel.Name, string.Empty);
				testSource = languageService.GetCompiledSource(procedureSource, state, false, null);
			}
			else
			{
				testSource = procedureSource;
			}

			Argument.VerifyNotNull(testSource, string.Format("Could not get the definition text for the procedure {0} in the {1}.", procedureName, "ProceduresReader"));
			// An empty definition passes the null check above but produces no model.
			if(!string.IsNullOrEmpty(testSource))
			{
#pragma warning disable CS0612 // Type or member is obsolete
				// The procedure is taken as the first Procedure member of the database root, in
				// the repository parsed from its own text.
				IDbObjectModel procedureModel = ParseSource(testSource, databaseModel.Name, sqlMode).GetRootObjects(DbObjectType.Database).FirstOrDefault().Members.GetMembersOfType(DbObjectType.Procedure).FirstOrDefault();
#pragma warning restore CS0612 // Type or member is obsolete
				Argument.VerifyNotNull(procedureModel, string.Format("Could not get a procedure model in the {0}.", "ProceduresReader"));
				FetchSingleObjectResult(procedureModel, null);
			}
		}

		#endregion
	}
}
