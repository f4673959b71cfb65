namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Chooses the readers for one describe: the server model, the root models and the readers.
	/// </summary>
	public interface IServerReaderProvider
	{
		IDbObjectModel GetServerModel(ILocation location);

		void PrepareReaders(IDataConnectionSupport connectionSupport, IServerReaderContext context);

		void FillReaders(IServerReaderContext context);
	}
}
