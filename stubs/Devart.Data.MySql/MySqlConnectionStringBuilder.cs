// Stand-in for Devart.Data.MySql.MySqlConnectionStringBuilder (the maker's MySQL provider is not
// served): reads the provider's keys (Host, Port, User Id, Password, Database) and their synonyms.
using System;
using System.Data.Common;
using System.Globalization;

namespace Devart.Data.MySql
{
	public class MySqlConnectionStringBuilder : DbConnectionStringBuilder
	{
		private static readonly string[] HostKeys = { "Host", "Server", "Data Source", "DataSource", "Address", "Addr", "Network Address" };
		private static readonly string[] PortKeys = { "Port" };
		private static readonly string[] UserKeys = { "User Id", "UserId", "User", "Uid", "User Name", "Username" };
		private static readonly string[] PasswordKeys = { "Password", "Pwd" };
		private static readonly string[] DatabaseKeys = { "Database", "Initial Catalog" };

		public MySqlConnectionStringBuilder()
		{
		}

		public MySqlConnectionStringBuilder(string connectionString)
		{
			ConnectionString = connectionString ?? string.Empty;
		}

		public string Host
		{
			get { return Find(HostKeys) ?? string.Empty; }
			set { Put(HostKeys, value); }
		}

		public int Port
		{
			get
			{
				int port;
				return int.TryParse(Find(PortKeys), NumberStyles.Integer, CultureInfo.InvariantCulture, out port) ? port : 3306;
			}
			set { Put(PortKeys, value.ToString(CultureInfo.InvariantCulture)); }
		}

		public string UserId
		{
			get { return Find(UserKeys) ?? string.Empty; }
			set { Put(UserKeys, value); }
		}

		public string Password
		{
			get { return Find(PasswordKeys) ?? string.Empty; }
			set { Put(PasswordKeys, value); }
		}

		public string Database
		{
			get { return Find(DatabaseKeys) ?? string.Empty; }
			set { Put(DatabaseKeys, value); }
		}

		/// <summary>
		/// The string MySqlConnector accepts: the keys it knows are kept, the maker's own keys it
		/// does not know (Unicode, Direct…) are left out. Zero dates are read (as MySqlDateTime), a
		/// TINYINT(1) as the number it holds, and an @name no parameter names is the server's user variable.
		/// </summary>
		internal string ToConnectorString()
		{
			MySqlConnector.MySqlConnectionStringBuilder target = new MySqlConnector.MySqlConnectionStringBuilder { AllowZeroDateTime = true, TreatTinyAsBoolean = false, AllowUserVariables = true };
			foreach (string key in Keys)
			{
				try
				{
					target[key] = this[key];
				}
				catch (ArgumentException)
				{
				}
			}
			return target.ConnectionString;
		}

		private string Find(string[] keys)
		{
			foreach (string key in keys)
			{
				object value;
				if (TryGetValue(key, out value) && value != null)
				{
					return Convert.ToString(value, CultureInfo.InvariantCulture);
				}
			}
			return null;
		}

		private void Put(string[] keys, string value)
		{
			foreach (string key in keys)
			{
				Remove(key);
			}
			this[keys[0]] = value;
		}
	}
}
