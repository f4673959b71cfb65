/*
 * Holds the shared state of one describe pass: the readers taking part, the models they produce,
 * one root model per object type and the collections merged by type. AddReader points each reader
 * back at this context before adding it. Models, roots and collections are then added as the
 * readers work. BindMembers goes over the model list as it stands when called, so models added
 * afterwards are not linked.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Common.MySql;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// The context of one describe, filled by ServerModelReader.
	/// </summary>
	public class ServerReaderContext : IServerReaderContext
	{
		private readonly List<IServerReader> readers = new List<IServerReader>();
		private readonly List<IDbObjectModel> models = new List<IDbObjectModel>();
		/// <summary>
		/// Holds one root per object type. A later SetRootModel for the same type replaces the
		/// earlier one.
		/// </summary>
		private readonly Dictionary<DbObjectType, IDbObjectModel> roots = new Dictionary<DbObjectType, IDbObjectModel>();
		/// <summary>
		/// Per-type collections merged from all readers, in the order they were added.
		/// </summary>
		private readonly Dictionary<DbObjectType, ListModelCollection> collections = new Dictionary<DbObjectType, ListModelCollection>();

		public ServerReaderContext(IDataConnectionSupport connectionSupport, IDbObjectModel parent, string defaultDatabase, IIocContainer container)
		{
			ConnectionSupport = connectionSupport;
			Parent = parent;
			DefaultDatabase = defaultDatabase;
			Container = container;
		}

		public IDataConnectionSupport ConnectionSupport { get; }

		public IServerInformation ServerInfo
		{
			get { return ConnectionSupport.ServerInformation; }
		}

		public ISchemaObjectNameConverter NameConverter { get; } = new MySqlSchemaObjectNameConverter();

		public IIocContainer Container { get; }

		public IDbObjectModel Parent { get; }

		public string DefaultDatabase { get; }

		public IList<IServerReader> Readers
		{
			get { return readers; }
		}

		public IList<IDbObjectModel> Models
		{
			get { return models; }
		}

		/// <summary>
		/// The database root model's name, else the database described.
		/// </summary>
		public string GetDatabaseName()
		{
			return GetRootModel(DbObjectType.Database)?.Name ?? DefaultDatabase;
		}

		public void AddReader(IServerReader reader)
		{
			reader.Context = this;
			readers.Add(reader);
		}

		public void AddModel(IDbObjectModel model)
		{
			models.Add(model);
		}

		public IDbObjectModel GetRootModel(DbObjectType type)
		{
			IDbObjectModel model;
			if (roots.TryGetValue(type, out model))
			{
				return model;
			}
			// When no root is stored, the describe Parent serves for its own type. For example, a
			// Parent of type Database is the root for Database; any other type gives null.
			return type == Parent?.Type ? Parent : null;
		}

		public void SetRootModel(IDbObjectModel model)
		{
			roots[model.Type] = model;
		}

		/// <summary>
		/// Collections under a key already there are joined.
		/// </summary>
		public void AddCollection(IDictionary<DbObjectType, IDescribeModelCollection> readerCollections)
		{
			foreach (KeyValuePair<DbObjectType, IDescribeModelCollection> entry in readerCollections)
			{
				ListModelCollection collection;
				// Items are copied one by one, so later changes to the reader's own collection are
				// not seen here.
				if (!collections.TryGetValue(entry.Key, out collection))
				{
					collection = new ListModelCollection();
					collections.Add(entry.Key, collection);
				}
				for (int i = 0; i < entry.Value.Count; i++)
				{
					collection.Add(entry.Value.Get(i));
				}
			}
		}

		public void SetCollection(IServerReader reader, IDictionary<DbObjectType, IDescribeModelCollection> readerCollections)
		{
			AddCollection(readerCollections);
		}

		public IDescribeModelCollection GetCollection(IServerReader reader, DbObjectType type)
		{
			ListModelCollection collection;
			return collections.TryGetValue(type, out collection) ? collection : null;
		}

		/// <summary>
		/// Puts each model read under its parent (found by ParentUID) as a member.
		/// </summary>
		internal void BindMembers()
		{
			// Indexes every model read, plus Parent, by UID. A null Parent is dropped. When UIDs
			// repeat, the first model wins, and listed models come before Parent.
			Dictionary<string, IDbObjectModel> byUid = models.Concat(new[] { Parent }).Where(m => m != null).GroupBy(m => m.UID).ToDictionary(g => g.Key, g => g.First());
			foreach (IDbObjectModel model in models)
			{
				IDbObjectModel parent;
				// Skips models without a parent UID, models that name themselves as parent,
				// unknown parents and models already added as members. Because of this, calling
				// again adds no duplicates.
				if (model.ParentUID != null && model.ParentUID != model.UID && byUid.TryGetValue(model.ParentUID, out parent) && !parent.Members.Contains(model))
				{
					parent.AddMember(model);
					// Fills an unresolved parent reference with the model that was found and
					// leaves one that is already set untouched.
					if (model.Parent != null && model.Parent.Object == null)
					{
						model.Parent.Object = parent;
					}
				}
			}
		}

		public DescribeInfo Info { get; } = new DescribeInfo();
	}
}
