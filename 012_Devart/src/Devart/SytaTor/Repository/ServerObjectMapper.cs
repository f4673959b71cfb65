using System.Collections.Generic;
using Devart.Shell;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Reads the source's database through ServerModelReader; the database model is the root returned.
	/// </summary>
	public class ServerObjectMapper : IServerObjectMapper
	{
		private readonly ServerSourceConnection connection;
		private readonly IIocContainer container;

		public ServerObjectMapper(IDbObjectSourceConnection connection)
		{
			this.connection = (ServerSourceConnection)connection;
			container = ServiceManager.GetContainer();
		}

		public IServerReaderProvider ReaderProvider { get; set; }

		public IList<IDbObjectModel> Load(IDbObjectModel parent, RepositoryOptions options, IProgress progress = null)
		{
			ServerReaderContext context = new ServerModelReader(ReaderProvider).Read(connection.ConnectionSupport, connection.Database, container);
			IDbObjectModel database = context.GetRootModel(DbObjectType.Database);
			return database == null ? new List<IDbObjectModel>() : new List<IDbObjectModel> { database };
		}
	}
}
