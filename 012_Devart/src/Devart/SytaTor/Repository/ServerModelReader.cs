using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Describes a database through a reader provider: prepares the roots, runs each reader's query
	/// after the readers it depends on, and puts the models read under their parents.
	/// </summary>
	public class ServerModelReader
	{
		private readonly IServerReaderProvider readerProvider;

		public ServerModelReader(IServerReaderProvider readerProvider)
		{
			this.readerProvider = readerProvider;
		}

		/// <summary>
		/// Reads the database's objects under a new server model; the database model is the context's
		/// root model of kind Database. Errors of the provider (a failed login) go to the caller.
		/// </summary>
		public ServerReaderContext Read(IDataConnectionSupport connectionSupport, string database, IIocContainer container = null)
		{
			connectionSupport.Open();
			ILocation location = new ServerLocation(connectionSupport);
			return Read(connectionSupport, readerProvider.GetServerModel(location), database, container);
		}

		/// <summary>
		/// Reads what the provider reads for the model given (a database of a server read before): the
		/// models read become its members.
		/// </summary>
		public ServerReaderContext Read(IDataConnectionSupport connectionSupport, IDbObjectModel parent, string database, IIocContainer container = null)
		{
			connectionSupport.Open();
			ServerReaderContext context = new ServerReaderContext(connectionSupport, parent, database, container ?? ServiceManager.Container);
			readerProvider.PrepareReaders(connectionSupport, context);
			readerProvider.FillReaders(context);
			foreach (IServerReader reader in Order(context.Readers))
			{
				// A reading in the background (a documentation project's) and another on the same connection wait for
				// each other's query, as the connection takes one at a time.
				connectionSupport.LockConnection();
				try
				{
					Run(connectionSupport, context, reader);
				}
				finally
				{
					connectionSupport.UnlockConnection();
				}
			}
			context.BindMembers();
			return context;
		}

		private static void Run(IDataConnectionSupport connectionSupport, ServerReaderContext context, IServerReader reader)
		{
			reader.Context = context;
			for (int execution = 0; execution < reader.ExecutionCount; execution++)
			{
				string query = reader.GetQuery(context.GetDatabaseName());
				if (string.IsNullOrEmpty(query))
				{
					continue;
				}
				reader.BeforeFetch();
				// The rows are read to the end before the reader sees them: a reader may run queries of its own on the
				// connection (SHOW CREATE), which takes one open result at a time.
				DataTable rows = new DataTable();
				using (IDbCommand command = connectionSupport.CreateCommand())
				{
					command.CommandText = query;
					// A query that names @database takes the database read as a parameter.
					if (query.Contains("@database"))
					{
						IDbDataParameter parameter = command.CreateParameter();
						parameter.ParameterName = "@database";
						parameter.Value = context.GetDatabaseName();
						command.Parameters.Add(parameter);
					}
					using (IDataReader dataReader = command.ExecuteReader())
					{
						rows.BeginLoadData();
						rows.Load(dataReader);
					}
				}
				using (IDataReader dataReader = new BufferedRowsReader(rows))
				{
					while (dataReader.Read())
					{
						reader.Read(dataReader);
					}
				}
				reader.AfterFetch();
			}
		}

		/// <summary>
		/// Readers in the order added, each moved after the readers it depends on; a dependency on a
		/// reader not added is ignored, a cycle is an error.
		/// </summary>
		private static IList<IServerReader> Order(IList<IServerReader> readers)
		{
			List<IServerReader> ordered = new List<IServerReader>();
			HashSet<IServerReader> visiting = new HashSet<IServerReader>();
			Action<IServerReader> visit = null;
			visit = reader =>
			{
				if (ordered.Contains(reader))
				{
					return;
				}
				if (!visiting.Add(reader))
				{
					throw new InvalidOperationException("The readers depend on each other in a cycle: " + reader.Name);
				}
				foreach (string dependency in reader.DependsOn)
				{
					foreach (IServerReader required in readers.Where(r => r.Name == dependency))
					{
						visit(required);
					}
				}
				ordered.Add(reader);
			};
			foreach (IServerReader reader in readers)
			{
				visit(reader);
			}
			return ordered;
		}
	}
}
