using System.Collections.Generic;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// One database of a server, read through its connection (registered as the "Server" source).
	/// </summary>
	public class ServerSourceConnection : IDbObjectSourceConnection
	{
		public ServerSourceConnection(IDataConnectionSupport connectionSupport, string database)
		{
			ConnectionSupport = connectionSupport;
			Database = database;
		}

		public IDataConnectionSupport ConnectionSupport { get; }

		public string Database { get; }

		public IDictionary<DbObjectType, string> DefaultOwners { get; } = new Dictionary<DbObjectType, string>();

		public IServerInformation ServerInformation
		{
			get { return serverInformation ?? ConnectionSupport?.ServerInformation; }
			set { serverInformation = value; }
		}

		private IServerInformation serverInformation;
	}
}
