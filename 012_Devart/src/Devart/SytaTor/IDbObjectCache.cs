namespace Devart.SytaTor
{
	/// <summary>
	/// The objects read from each connection's server.
	/// </summary>
	public interface IDbObjectCache
	{
		IDbObjectManager GetManager(IDataConnectionSupport connectionSupport);
	}
}
