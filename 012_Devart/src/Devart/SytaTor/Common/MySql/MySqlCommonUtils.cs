using System;
using System.Linq;

namespace Devart.SytaTor.Common.MySql
{
	public static class MySqlCommonUtils
	{
		/// <summary>
		/// True when the sql_mode (a comma-separated list) holds ANSI_QUOTES, or ANSI which includes it; with no mode given,
		/// the server's own sql_mode is asked.
		/// </summary>
		public static bool IsAnsiQuotesEnabled(string sqlMode, IServerInformation serverInformation = null)
		{
			string mode = sqlMode ?? serverInformation?.GetProperty("SqlMode") as string ?? string.Empty;
			return mode.Split(',').Select(m => m.Trim()).Any(m => string.Equals(m, "ANSI_QUOTES", StringComparison.OrdinalIgnoreCase) || string.Equals(m, "ANSI", StringComparison.OrdinalIgnoreCase));
		}
	}
}
