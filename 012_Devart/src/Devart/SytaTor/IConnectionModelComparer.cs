namespace Devart.SytaTor
{
	/// <summary>
	/// Tells whether two connection models stand for the same server, and names that server.
	/// </summary>
	public interface IConnectionModelComparer
	{
		/// <summary>
		/// The server and login of the model ("user@host:port"); connectionSupport, when given, is
		/// the model's open connection.
		/// </summary>
		string GetServerIdentity(IDataConnectionModel model, IDataConnectionSupport connectionSupport);

		bool CompareServer(IDataConnectionModel first, IDataConnectionModel second, string[] ignoredProperties);
	}
}
