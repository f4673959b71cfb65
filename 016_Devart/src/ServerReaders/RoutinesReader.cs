/*
 * Reads the procedures or functions of the given schema, as chosen by routineType, and adds one
 * MySqlProcedureModel or MySqlFunctionModel per row directly under the root database model. It
 * keeps no search position, because nothing is looked up by name: the parent is always the
 * context's database root.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;

namespace ServerReaders
{
	/// <summary>
	/// The database's procedures or functions (information_schema.routines) with their access, security,
	/// language, dates, comment, definer and, for a function, its return type.
	/// </summary>
	internal class RoutinesReader : ServerReaderBase
	{
		private readonly DbObjectType routineType;

		public RoutinesReader(DbObjectType routineType)
			: base(routineType == DbObjectType.Function ? "Functions" : "Procedures")
		{
			this.routineType = routineType;
		}

		public override string GetQuery(string database)
		{
			// string.Format runs after the collation step and fills {0} with FUNCTION for a
			// Function routineType and with PROCEDURE for any other value.
			return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT r.routine_name, r.sql_data_access, r.security_type, r.is_deterministic, r.external_language, r.sql_mode, r.created, r.last_altered, r.routine_comment, r.definer
FROM information_schema.routines r
WHERE r.routine_schema #if(collation)#COLLATE #collation# #endif#= @database AND r.routine_type = '{0}'
ORDER BY r.routine_name", ServerInfo), routineType == DbObjectType.Function ? "FUNCTION" : "PROCEDURE");
		}

		public override void Read(IDataReader reader)
		{
			IDbObjectModel database = Context.GetRootModel(DbObjectType.Database);
			ObjectModelName name = new ObjectModelName(Context.NameConverter, GetValue<string>(reader, "routine_name"));
			// The same test picks the model class, so the rows the query returns and the model
			// type created always agree.
			MySqlStoredRoutineModel routine = routineType == DbObjectType.Function
				? (MySqlStoredRoutineModel)new MySqlFunctionModel(name, ParentLocation)
				: new MySqlProcedureModel(name, ParentLocation);
			routine.SqlAccess = GetValue<string>(reader, "sql_data_access");
			routine.Security = GetValue<string>(reader, "security_type");
			// is_deterministic holds YES or NO; any value other than YES gives false.
			routine.IsDeterministic = GetValue<string>(reader, "is_deterministic") == "YES";
			routine.Language = GetValue<string>(reader, "external_language");
			routine.SqlMode = GetValue<string>(reader, "sql_mode");
			routine.CreateDate = GetValue<System.DateTime>(reader, "created");
			routine.ModifyDate = GetValue<System.DateTime>(reader, "last_altered");
			routine.Comment = GetValue<string>(reader, "routine_comment");
			routine.Owner = ReadReference(DbObjectType.User, DbObjectReferenceType.Default, reader, "definer");
			// Both the root and the parent are the database, because routines sit directly under
			// the schema.
			routine.RootUID = database.UID;
			routine.ParentUID = database.UID;
			routine.Parent = GetReference(database.Name, DbObjectType.Database, DbObjectReferenceType.Default);
			AddModel(routine);
		}
	}
}
