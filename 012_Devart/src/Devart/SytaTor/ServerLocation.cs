namespace Devart.SytaTor
{
	/// <summary>
	/// The location of models read from a server through one connection.
	/// </summary>
	public class ServerLocation : ILocation
	{
		public ServerLocation(IDataConnectionSupport connectionSupport)
		{
			ConnectionSupport = connectionSupport;
		}

		public IDataConnectionSupport ConnectionSupport { get; }
	}
}
