namespace Devart.SytaTor
{
	/// <summary>
	/// The objects read from each connection's server.
	/// </summary>
	public interface IDbObjectCache
	{
		IDbObjectManager GetManager(IDataConnectionSupport connectionSupport);

		/// <summary>
		/// The names of the databases the connection's server shows, system databases included; read once until reset.
		/// </summary>
		System.Collections.Generic.IEnumerable<string> GetDatabaseNames(IDataConnectionSupport connectionSupport);

		/// <summary>
		/// Forgets the names, so the next call reads them again (databases made or dropped since).
		/// </summary>
		void ResetDatabaseNamesCache(IDataConnectionSupport connectionSupport);
	}
}
