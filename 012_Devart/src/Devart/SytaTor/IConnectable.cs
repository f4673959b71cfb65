namespace Devart.SytaTor
{
	/// <summary>
	/// A document on a connection: the connection and the database it works in.
	/// </summary>
	public interface IConnectable
	{
		IDataConnectionSupport ConnectionSupport { get; }

		string DatabaseName { get; }
	}
}
