using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// What is known of each connection's server: the names of its databases, kept until reset.
	/// </summary>
	public interface IDbObjectCache
	{
		/// <summary>
		/// The databases of the connection's server, system databases included.
		/// </summary>
		IEnumerable<string> GetDatabaseNames(IDataConnectionSupport connectionSupport);

		/// <summary>
		/// Forgets the names, so the next call reads them again (databases made or dropped since show).
		/// </summary>
		void ResetDatabaseNamesCache(IDataConnectionSupport connectionSupport);
	}
}
