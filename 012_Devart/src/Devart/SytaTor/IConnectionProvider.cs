namespace Devart.SytaTor
{
	/// <summary>
	/// An object that belongs to one connection.
	/// </summary>
	public interface IConnectionProvider
	{
		IDataConnectionSupport ConnectionSupport { get; }
	}
}
