using System;

namespace Devart.SytaTor
{
	public static class DataConnectionSupportComparisonExtensions
	{
		/// <summary>
		/// Whether the two reach the same server as the same login: the same server and login (ServerIdentity).
		/// </summary>
		public static bool IsSameConnection(this IDataConnectionSupport connection, IDataConnectionSupport other)
		{
			if (connection == null || other == null)
				return false;
			if (ReferenceEquals(connection, other))
				return true;
			return string.Equals(connection.Provider, other.Provider, StringComparison.Ordinal)
				&& string.Equals(connection.ServerIdentity, other.ServerIdentity, StringComparison.OrdinalIgnoreCase);
		}
	}
}
