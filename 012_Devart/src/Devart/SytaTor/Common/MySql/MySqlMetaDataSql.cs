/*
 * Builds the SQL text that lists a database's tables, views, columns, sequences, packages,
 * routines, triggers, events and loadable functions. Every information_schema query carries the
 * Collate fragment on its schema and name comparisons, and goes through Tweak with the server
 * information before it is returned. The SHOW and mysql.func queries skip Tweak. Callers fill the
 * placeholders and read the name from the first column.
 */
namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The queries that list a database's objects. In each, {0} is the database as a string literal's
	/// content (quotes doubled) where information_schema is used, or a quoted identifier for SHOW; the
	/// columns query takes the table in {1}. The object name comes first in each row.
	/// </summary>
	public static class MySqlMetaDataSql
	{
		/// <summary>
		/// A fragment in #if(collation)# … #endif# form with a #collation# slot, written after
		/// every schema or name column that a query compares; the finished text then passes through
		/// Tweak.
		/// </summary>
		private const string Collate = " #if(collation)#COLLATE #collation# #endif#";

		public static bool UseSchemaInformation(IServerInformation serverInformation)
		{
			// Null server information, or a server without information_schema, selects the SHOW
			// form of the tables query.
			return serverInformation != null && serverInformation.IsPropertySupported("SupportsInformationSchema");
		}

		public static string GetTablesSqlText(MetaDataQueryType queryType, IServerInformation serverInformation, bool useSchemaInformation)
		{
			if (!useSchemaInformation)
			{
				// SHOW FULL TABLES returns the table name first and its Table_type second, so
				// excluding VIEW keeps the tables; here {0} must be a quoted identifier.
				return "SHOW FULL TABLES FROM {0} WHERE Table_type <> 'VIEW'";
			}
			// TEMPORARY and SYSTEM VERSIONED are table types that MariaDB reports; listing them
			// keeps such tables next to base tables.
			return Tweak("SELECT t.table_name AS TABLE_NAME FROM information_schema.tables AS t WHERE t.table_schema" + Collate + " = '{0}' AND t.table_type IN ('BASE TABLE', 'TEMPORARY', 'SYSTEM VERSIONED') ORDER BY t.table_name", serverInformation);
		}

		public static string GetViewsSqlText(MetaDataQueryType queryType, IServerInformation serverInformation)
		{
			return Tweak("SELECT v.table_name AS TABLE_NAME FROM information_schema.views AS v WHERE v.table_schema" + Collate + " = '{0}' ORDER BY v.table_name", serverInformation);
		}

		public static string GetColumnsSqlText(MetaDataQueryType queryType, IServerInformation serverInformation, bool withDefaults, bool withComments, bool withPrivileges)
		{
			// Both the schema and the table comparisons get the collation fragment; rows come in
			// ordinal_position order, which is the table's column order.
			return Tweak("SELECT c.column_name FROM information_schema.columns AS c WHERE c.table_schema" + Collate + " = '{0}' AND c.table_name" + Collate + " = '{1}' ORDER BY c.ordinal_position", serverInformation);
		}

		public static string GetSequenceSqlText(MetaDataQueryType queryType, IServerInformation serverInformation)
		{
			// Sequences are stored in information_schema.tables with table_type SEQUENCE, so they
			// are told apart from tables by their type.
			return Tweak("SELECT t.table_name FROM information_schema.tables AS t WHERE t.table_schema" + Collate + " = '{0}' AND t.table_type = 'SEQUENCE' ORDER BY t.table_name", serverInformation);
		}

		public static string GetPackageSqlText(MetaDataQueryType queryType, IServerInformation serverInformation)
		{
			return Tweak("SELECT r.routine_name FROM information_schema.routines AS r WHERE r.routine_schema" + Collate + " = '{0}' AND r.routine_type = 'PACKAGE' ORDER BY r.routine_name", serverInformation);
		}

		public static string GetRoutinesSqlText(MetaDataQueryType queryType, IServerInformation serverInformation, bool procedures)
		{
			// true lists procedures and false lists functions; the keyword is fixed text, never
			// taken from input.
			return Tweak("SELECT r.routine_name FROM information_schema.routines AS r WHERE r.routine_schema" + Collate + " = '{0}' AND r.routine_type = '" + (procedures ? "PROCEDURE" : "FUNCTION") + "' ORDER BY r.routine_name", serverInformation);
		}

		public static string GetTriggersSqlText(MetaDataQueryType queryType, IServerInformation serverInformation)
		{
			return Tweak("SELECT t.trigger_name FROM information_schema.triggers AS t WHERE t.trigger_schema" + Collate + " = '{0}' ORDER BY t.trigger_name", serverInformation);
		}

		public static string GetEventsSqlText(MetaDataQueryType queryType, IServerInformation serverInformation)
		{
			return Tweak("SELECT e.event_name FROM information_schema.events AS e WHERE e.event_schema" + Collate + " = '{0}' ORDER BY e.event_name", serverInformation);
		}

		/// <summary>
		/// User-defined functions loaded from libraries: they belong to no database.
		/// </summary>
		public static string GetUdfsSqlText(MetaDataQueryType queryType)
		{
			// Takes no placeholder and skips Tweak, because it names neither a database nor a
			// collated comparison.
			return "SELECT f.name FROM mysql.func AS f ORDER BY f.name";
		}

		private static string Tweak(string query, IServerInformation serverInformation)
		{
			return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(query, serverInformation);
		}
	}
}
