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

		public string Moniker
		{
			get { return null; }
		}

		public Devart.Shell.TextSpan TextSpan
		{
			get { return Devart.Shell.TextSpan.Empty; }
		}
	}
}
