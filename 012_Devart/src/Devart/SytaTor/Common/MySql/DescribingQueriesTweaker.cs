using System.Text.RegularExpressions;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Fits the describing queries to the server: information_schema text columns are compared in one
	/// utf8 collation, so a connection collation that differs gives no "Illegal mix of collations".
	/// </summary>
	public static class DescribingQueriesTweaker
	{
		private static readonly Regex CollationBlock = new Regex(@"#if\(collation\)#(.*?)#endif#", RegexOptions.Singleline);

		/// <summary>
		/// Replaces each "#if(collation)# … #endif#" block with its text, "#collation#" set to the
		/// server's utf8 collation; with no server information the blocks are dropped.
		/// </summary>
		public static string EnsureCorrectDescribingCollation(string query, IServerInformation serverInformation)
		{
			string collation = GetDescribingCollation(serverInformation);
			return CollationBlock.Replace(query, match => collation == null ? string.Empty : match.Groups[1].Value.Replace("#collation#", collation));
		}

		/// <summary>
		/// As above, after each "#if(key)# … #endif#" block of another key is kept when the key is given, dropped when not.
		/// </summary>
		public static string EnsureCorrectDescribingCollation(string query, System.Collections.Generic.IDictionary<string, object> keys, IServerInformation serverInformation)
		{
			string kept = Regex.Replace(query, @"#if\((?!collation\))(\w+)\)#(.*?)#endif#", match => keys != null && keys.ContainsKey(match.Groups[1].Value) ? match.Groups[2].Value : string.Empty, RegexOptions.Singleline);
			return EnsureCorrectDescribingCollation(kept, serverInformation);
		}

		/// <summary>
		/// The collation of information_schema's utf8 columns: utf8mb3_general_ci where utf8 became an
		/// alias of utf8mb3 (MariaDB 10.6, MySQL 8.0.30), utf8_general_ci before.
		/// </summary>
		public static string GetDescribingCollation(IServerInformation serverInformation)
		{
			if (serverInformation == null || serverInformation.ServerVersionNumber <= 0)
			{
				return null;
			}
			bool mariaDb = serverInformation.GetProperty("MySqlServerType") is MySqlServerType type && type == MySqlServerType.MariaDB;
			int utf8mb3Version = mariaDb ? 100600 : 80030;
			return serverInformation.ServerVersionNumber >= utf8mb3Version ? "utf8mb3_general_ci" : "utf8_general_ci";
		}
	}
}
