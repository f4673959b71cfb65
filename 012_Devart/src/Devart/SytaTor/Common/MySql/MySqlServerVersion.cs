using System;
using System.Linq;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A server version scripts are written for, where no server is asked (a scripts folder, a repository): the product
	/// and its version. Two are equal when both are.
	/// </summary>
	public class MySqlServerVersion
	{
		/// <summary>
		/// The versions offered for a side with no server, oldest first.
		/// </summary>
		public static readonly MySqlServerVersion[] KnownVersions =
			new[] { "5.0", "5.1", "5.5", "5.6", "5.7", "8.0", "8.4" }.Select(v => new MySqlServerVersion(new Version(v), MySqlServerType.MySql))
			.Concat(new[] { "10.0", "10.1", "10.2", "10.3", "10.4", "10.5", "10.6", "10.11", "11.4" }.Select(v => new MySqlServerVersion(new Version(v), MySqlServerType.MariaDB)))
			.ToArray();

		public MySqlServerVersion(Version value, MySqlServerType serverType)
		{
			Value = value;
			ServerType = serverType;
		}

		public Version Value { get; }

		public MySqlServerType ServerType { get; }

		public override bool Equals(object obj)
		{
			MySqlServerVersion other = obj as MySqlServerVersion;
			return other != null && other.ServerType == ServerType && Equals(other.Value, Value);
		}

		public override int GetHashCode()
		{
			return (Value?.GetHashCode() ?? 0) ^ (int)ServerType;
		}

		public override string ToString()
		{
			return (ServerType == MySqlServerType.MariaDB ? "MariaDB " : "MySQL ") + Value;
		}
	}
}
