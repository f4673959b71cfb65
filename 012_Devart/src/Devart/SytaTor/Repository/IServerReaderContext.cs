using System.Collections.Generic;
using Devart.Shell;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// What the readers of one describe share: the connection and server, the object described
	/// (Parent), the root models, every model read, and the collections readers hand on to the
	/// readers that depend on them.
	/// </summary>
	public interface IServerReaderContext
	{
		IDataConnectionSupport ConnectionSupport { get; }

		IServerInformation ServerInfo { get; }

		ISchemaObjectNameConverter NameConverter { get; }

		IIocContainer Container { get; }

		/// <summary>
		/// The model described: the server model, or a table or view to describe alone.
		/// </summary>
		IDbObjectModel Parent { get; }

		string DefaultDatabase { get; }

		string GetDatabaseName();

		void AddReader(IServerReader reader);

		void AddModel(IDbObjectModel model);

		IDbObjectModel GetRootModel(DbObjectType type);

		void SetRootModel(IDbObjectModel model);

		void AddCollection(IDictionary<DbObjectType, IDescribeModelCollection> collections);

		void SetCollection(IServerReader reader, IDictionary<DbObjectType, IDescribeModelCollection> collections);

		/// <summary>
		/// The models read so far under the key (a kind, or kinds joined with |); null when none.
		/// </summary>
		IDescribeModelCollection GetCollection(IServerReader reader, DbObjectType type);

		/// <summary>
		/// The describe these readers take part in.
		/// </summary>
		DescribeInfo Info { get; }
	}
}
