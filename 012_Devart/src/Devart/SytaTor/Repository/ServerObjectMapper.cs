using System.Collections.Generic;
using System.Linq;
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
			if (parent != null)
			{
				// A model loaded up (a database of the server read before): its objects join it.
				new ServerModelReader(ReaderProvider).Read(connection.ConnectionSupport, parent, parent.Type == DbObjectType.Database ? parent.Name : connection.Database, container);
				return new List<IDbObjectModel> { parent };
			}
			ServerReaderContext context = new ServerModelReader(ReaderProvider).Read(connection.ConnectionSupport, connection.Database, container);
			IDbObjectModel database = context.GetRootModel(DbObjectType.Database);
			List<IDbObjectModel> roots = database == null ? new List<IDbObjectModel>() : new List<IDbObjectModel> { database };
			// A provider that reads the server itself (its databases as its members) gives the server too.
			if (context.Parent.Members.Count > 0 && context.Parent.Members.Any(m => m != database))
			{
				roots.Add(context.Parent);
			}
			return roots;
		}
	}
}
