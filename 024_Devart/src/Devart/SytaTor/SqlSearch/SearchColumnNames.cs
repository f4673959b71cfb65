/*
 * Defines eight string constants for the search result columns, including database, schema, name,
 * object type, where a match was found and the match count. Being const, their values are compiled
 * into every assembly that references them.
 */
namespace Devart.SytaTor.SqlSearch
{
	public class SearchColumnNames
	{
		public const string Database = "SqlSearchColumnDatabase";
		public const string Databases = "SqlSearchColumnDatabases";
		public const string Schema = "SqlSearchColumnSchema";
		public const string OwnerName = "SqlSearchOwnerName";
		public const string Name = "SqlSearchColumnName";
		public const string ObjectType = "SqlSearchColumnObjectType";
		public const string FoundIn = "SqlSearchColumnFoundIn";
		public const string MatchesCount = "SqlSearchColumnMatchesCount";
	}
}
