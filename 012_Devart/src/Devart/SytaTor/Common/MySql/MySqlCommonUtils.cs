using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Readings of server settings the MySQL readers share.
	/// </summary>
	public static class MySqlCommonUtils
	{
		/// <summary>
		/// Whether the sql_mode (comma-separated) makes double quotes quote names: ANSI_QUOTES, or ANSI which includes it.
		/// The name converter is the caller's; the mode alone decides.
		/// </summary>
		public static bool IsAnsiQuotesEnabled(string sqlMode, ISchemaObjectNameConverter converter = null)
		{
			if (string.IsNullOrEmpty(sqlMode))
				return false;
			return sqlMode.Split(',').Select(m => m.Trim()).Any(m => string.Equals(m, "ANSI_QUOTES", StringComparison.OrdinalIgnoreCase) || string.Equals(m, "ANSI", StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The version number of a server's version text: "10.11.6-MariaDB-0+deb12u1" gives "10.11.6"; text without one is returned as it is.
		/// </summary>
		public static string GetServerVersionString(string version)
		{
			Match match = Regex.Match(version ?? string.Empty, @"^\s*(\d+(?:\.\d+)*)");
			return match.Success ? match.Groups[1].Value : version;
		}
	}
}
