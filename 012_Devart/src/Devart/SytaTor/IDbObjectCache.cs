namespace Devart.SytaTor
{
	/// <summary>
	/// The objects read from each connection's server.
	/// </summary>
	public interface IDbObjectCache
	{
		IDbObjectManager GetManager(IDataConnectionSupport connectionSupport);

		/// <summary>
		/// The names of the databases the connection's server shows, system databases included.
		/// </summary>
		System.Collections.Generic.IEnumerable<string> GetDatabaseNames(IDataConnectionSupport connectionSupport);
	}
}
