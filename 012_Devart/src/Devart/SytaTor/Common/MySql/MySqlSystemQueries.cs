namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Queries of the server's own settings for servers that have no SHOW GLOBAL VARIABLES form the
	/// readers take (5.1 to 5.6): name and value, as SHOW VARIABLES gives them.
	/// </summary>
	public static class MySqlSystemQueries
	{
		public static string SelectSystemVariables()
		{
			return "SELECT VARIABLE_NAME, VARIABLE_VALUE FROM information_schema.GLOBAL_VARIABLES;";
		}
	}
}
