/*
 * Answers feature and property questions about a MySQL or MariaDB server from three sources, in
 * this order: overrides set through SetProperty, values read from the server, and built-in
 * defaults. The connection constructor reads a few server variables and the map from collation to
 * charset once. SetVersion turns the version text into a number that every version test compares
 * against. ServerType comes from an override when one is set, and otherwise from the version
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A MySQL or MariaDB server's information, read once from an open connection (version, variables,
	/// collations); feature flags follow from the product and version. SetProperty overrides a value
	/// (a comparison against a chosen version sets "ServerVersion" and "MySqlServerType").
	/// </summary>
	public class MySqlServerInformation : IServerInformation
	{
		/// <summary>
		/// Compared without regard to case by IsSystemDatabase.
		/// </summary>
		private static readonly string[] SystemDatabases = { "information_schema", "mysql", "performance_schema", "sys" };

		/// <summary>
		/// Overrides win over server values in GetProperty; IsPropertySupported and ServerType use
		/// one only when it has their type (bool or MySqlServerType).
		/// </summary>
		private readonly Dictionary<string, object> overrides = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, string> variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, string> charsetByCollation = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private string serverVersion = string.Empty;
		/// <summary>
		/// Encoded by SetVersion, and 0 when the version is unknown.
		/// </summary>
		private int serverVersionNumber;

		public MySqlServerInformation()
		{
		}

		public MySqlServerInformation(string serverVersion, MySqlServerType serverType)
		{
			// Builds information without a server: the version goes through SetVersion and the
			// type into the overrides. No variables or collations are known, so their defaults
			// apply.
			SetProperty("ServerVersion", serverVersion);
			SetProperty("MySqlServerType", serverType);
		}

		/// <summary>
		/// Reads the server's variables and collations through the open connection.
		/// </summary>
		public MySqlServerInformation(IDbConnection connection)
		{
			using (IDbCommand command = connection.CreateCommand())
			{
				// Only these variables are read, so any variable a property needs must be added to
				// this list; a NULL value is stored as empty text.
				command.CommandText = "SHOW VARIABLES WHERE Variable_name IN ('version', 'version_comment', 'lower_case_table_names', 'sql_mode', 'default_authentication_plugin', 'collation_server')";
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						variables[reader.GetString(0)] = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
					}
				}
				// The first reader is disposed before this query runs on the same command.
				// Collations without a character set are left out.
				command.CommandText = "SELECT COLLATION_NAME, CHARACTER_SET_NAME FROM information_schema.COLLATIONS WHERE CHARACTER_SET_NAME IS NOT NULL";
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						charsetByCollation[reader.GetString(0)] = reader.GetString(1);
					}
				}
			}
			string version;
			variables.TryGetValue("version", out version);
			// A server that returns no version leaves the version empty and the number 0, so every
			// version test below is false.
			SetVersion(version);
		}

		public string ServerVersion
		{
			get { return serverVersion; }
		}

		public int ServerVersionNumber
		{
			get { return serverVersionNumber; }
		}

		public MySqlServerType ServerType
		{
			get
			{
				object value;
				if (overrides.TryGetValue("MySqlServerType", out value) && value is MySqlServerType)
				{
					return (MySqlServerType)value;
				}
				string comment;
				variables.TryGetValue("version_comment", out comment);
				// MariaDB says so in its version ("10.11.6-MariaDB") or in the version comment.
				return (serverVersion.IndexOf("MariaDB", StringComparison.OrdinalIgnoreCase) >= 0
					|| (comment ?? string.Empty).IndexOf("MariaDB", StringComparison.OrdinalIgnoreCase) >= 0) ? MySqlServerType.MariaDB : MySqlServerType.MySql;
			}
		}

		/// <summary>
		/// lower_case_table_names = 0 keeps names as written and compares them case-sensitively.
		/// </summary>
		public bool IsDatabaseNameCaseSensitive
		{
			// A missing variable counts as 0; any other value, such as 1 or 2, makes names compare
			// without regard to case.
			get { return GetVariable("lower_case_table_names", "0") == "0"; }
		}

		public bool IsPropertySupported(string name)
		{
			object value;
			// A bool override answers any flag, known or not; an override of another type is
			// ignored here.
			if (overrides.TryGetValue(name, out value) && value is bool)
			{
				return (bool)value;
			}
			bool maria = ServerType == MySqlServerType.MariaDB;
			// v is the encoded version: 8.0.16 gives 80016, so CheckConstraint holds on MySQL from
			// 8.0.16, and 10.2.1 gives 100201 for MariaDB.
			int v = serverVersionNumber;
			switch (name)
			{
				case "SupportsInformationSchema":
				case "SupportsSourceControlLink":
				case "View":
				case "Procedure":
				case "Function":
					return v >= 50000;
				case "Trigger":
					return v >= 50002;
				case "Event":
				case "SupportsTriggerPrivilege":
				case "SupportsPartitioning":
					return v >= 50100;
				case "Udf":
				case "SupportsBulkInsert":
				case "SupportsBitLiteralSyntax":
				case "SupportsGrantOptionsMaxUserConnections":
					return v >= 50000;
				case "SupportsAuthenticationPlugins":
					return v >= 50507;
				case "Sequence":
				case "Package":
				case "PackageBody":
				case "SupportsSystemTimePeriod":
					// Features that only MariaDB has are false for MySQL, whatever its version.
					return maria && v >= 100300;
				case "SupportsApplicationTimePeriod":
					return maria && v >= 100400;
				case "SupportsDeleteHistoryPrivileges":
					return maria && v >= 100305;
				case "SupportsMariaEngine":
				case "SupportsPersistedColumnClause":
					return maria;
				case "DatabaseRole":
					// Where both products support a feature, each has its own threshold; roles,
					// for example, start at MariaDB 10.0.5 (100005) and at MySQL 8.0 (80000).
					return maria ? v >= 100005 : v >= 80000;
				case "SupportsDefaultRole":
					return maria ? v >= 100100 : v >= 80000;
				case "SupportsMultipleDefaultRoles":
					return !maria && v >= 80000;
				case "SupportsSrid":
					return maria ? v >= 100100 : v >= 80000;
				case "SupportsComputeExpressionFromIS":
				case "SupportsComputedColumns":
					return maria ? v >= 100200 : v >= 50700;
				case "CheckConstraint":
					return maria ? v >= 100201 : v >= 80016;
				case "SupportsPasswordExpired":
					// MariaDB's users are read with their account lock (global_priv), never with password_expired.
					return !maria && v >= 50706;
				case "SupportAccountLocking":
					return maria ? v >= 100402 : v >= 50706;
				case "SupportsDateTimePrecision":
					return maria ? v >= 50300 : v >= 50604;
				case "SupportsCurrentTimestampDefaultValue":
					return maria ? v >= 100000 : v >= 50605;
				case "AnsiQuotes":
					// Reads SqlMode through GetProperty, so an override of SqlMode counts as well
					// as the server's sql_mode.
					return (Convert.ToString(GetProperty("SqlMode"), CultureInfo.InvariantCulture) ?? string.Empty).IndexOf("ANSI_QUOTES", StringComparison.OrdinalIgnoreCase) >= 0;
				default:
					// MySQL has no schemas inside a database: "DefaultSchema", "SupportsSchemaName" and
					// any flag not known here are unsupported.
					return false;
			}
		}

		public object GetProperty(string name)
		{
			object value;
			// Any override is returned as stored, whatever its type.
			if (overrides.TryGetValue(name, out value))
			{
				return value;
			}
			switch (name)
			{
				case "MySqlServerType":
				case "ServerType":
					// Both names give ServerType, which itself takes a MySqlServerType override
					// into account.
					return ServerType;
				case "SqlMode":
					return GetVariable("sql_mode", string.Empty);
				case "DefaultAuthenticationPlugin":
					// mysql_native_password is returned when the server did not send the variable.
					return GetVariable("default_authentication_plugin", "mysql_native_password");
				case "Collations":
					// Builds a new list sorted without regard to case on each call; the list is
					// empty when nothing was read from a server.
					return charsetByCollation.Keys.OrderBy(c => c, StringComparer.OrdinalIgnoreCase).ToList();
				case "ServerVersion":
					return serverVersion;
				case "Delimiter":
					// What scripts switch to around routine, trigger and event bodies.
					return "$$";
				case "ServerNameAndVersion":
					return (ServerType == MySqlServerType.MariaDB ? "MariaDB " : "MySQL ") + serverVersion;
				default:
					return null;
			}
		}

		public object GetProperty(string name, object argument)
		{
			string text = argument as string;
			switch (name)
			{
				// The lookahead needs _ or the end of the text after utf8mb3: utf8mb3_general_ci
				// gives utf8_general_ci, utf8mb3 gives utf8, and utf8mb4_bin is unchanged.
				case "Utf8Collation":
					// information_schema names utf8 collations utf8mb3_… on newer servers; they are written
					// utf8_… as scripts spell them.
					return string.IsNullOrEmpty(text) ? text : Regex.Replace(text, "^utf8mb3(?=_|$)", "utf8", RegexOptions.IgnoreCase);
				case "CharsetByCollation":
					if (string.IsNullOrEmpty(text))
					{
						return null;
					}
					string charset;
					// A known collation maps to its charset, with utf8mb3 spelled utf8.
					if (charsetByCollation.TryGetValue(text, out charset))
					{
						return GetProperty("Utf8Collation", charset);
					}
					// An unknown collation falls back to the text before the first underscore, so
					// latin1_swedish_ci gives latin1. Text with no underscore, or with one at the
					// start, is returned whole, and this fallback does not rewrite utf8mb3.
					int separator = text.IndexOf('_');
					return separator > 0 ? text.Substring(0, separator) : text;
				case "IsSystemDatabase":
					// An argument that is not a string gives false.
					return text != null && SystemDatabases.Contains(text, StringComparer.OrdinalIgnoreCase);
				default:
					// Other names ignore the argument.
					return GetProperty(name);
			}
		}

		public void SetProperty(string name, object value)
		{
			// The version is never stored as an override but goes to SetVersion, so ServerVersion
			// and ServerVersionNumber always change together.
			if (string.Equals(name, "ServerVersion", StringComparison.OrdinalIgnoreCase))
			{
				SetVersion(Convert.ToString(value, CultureInfo.InvariantCulture));
				return;
			}
			// A later call with the same name, in any letter case, replaces the value.
			overrides[name] = value;
		}

		private string GetVariable(string name, string defaultValue)
		{
			string value;
			return variables.TryGetValue(name, out value) ? value : defaultValue;
		}

		private void SetVersion(string version)
		{
			serverVersion = version ?? string.Empty;
			// Example: 10.11.6-MariaDB gives 101106 and 5.7 gives 50700; text that does not start
			// with digits.digits gives 0.
			Match match = Regex.Match(serverVersion, @"^(\d+)\.(\d+)(?:\.(\d+))?");
			serverVersionNumber = !match.Success ? 0
				: int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) * 10000
				+ int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) * 100
				+ (match.Groups[3].Success ? int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture) : 0);
		}
	}
}
