using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Devart.Shell;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Holds the models its mappers read. With DetectDependencies, each reference not yet tied to a model is looked up by
	/// kind and name: database-level objects in their database (the reference's parent, else the default database), the
	/// server's functions among the built-in models. A reference found gets its model in Object; one not found is marked
	/// Unresolved, and a later repository holding the target may still resolve it.
	/// </summary>
	public class DbObjectRepository : IObjectRepository
	{
		private static readonly DbObjectType[] ResolvedKinds = { DbObjectType.Table, DbObjectType.View, DbObjectType.Procedure, DbObjectType.Function, DbObjectType.Event, DbObjectType.Trigger };

		private readonly List<IObjectMapper> mappers = new List<IObjectMapper>();
		private readonly List<IDbObjectModel> roots = new List<IDbObjectModel>();
		private readonly List<IDbObjectModel> builtIns = new List<IDbObjectModel>();

		public DbObjectRepository(RepositoryOptions options)
			: this(ServiceManager.GetContainer(), options)
		{
		}

		public DbObjectRepository(IIocContainer container, RepositoryOptions options)
		{
			Container = container;
			Options = options;
		}

		public IIocContainer Container { get; }

		public RepositoryOptions Options { get; }

		public void AddMapper(IObjectMapper mapper)
		{
			mappers.Add(mapper);
		}

		public void Fill(IDbObjectModel parent = null)
		{
			foreach (IObjectMapper mapper in mappers)
			{
				try
				{
					IList<IDbObjectModel> models = mapper.Load(parent, Options) ?? new List<IDbObjectModel>();
					(mapper is IBuiltInMapper ? builtIns : roots).AddRange(models);
				}
				catch (Exception exception) when (Options.ErrorHandler != null && !(exception is OperationCanceledException))
				{
					if (!Options.ErrorHandler.ProcessException(exception, ErrorCategory.Error))
						throw;
				}
			}
			if (Options.DetectDependencies)
				ResolveReferences();
		}

		public IList<IDbObjectModel> GetRootObjects(DbObjectType type)
		{
			return roots.Where(m => m.Type == type).ToList();
		}

		private void ResolveReferences()
		{
			foreach (IDbObjectModel model in roots.SelectMany(Descendants).ToList())
			{
				foreach (IDbObjectReference reference in model.References)
				{
					if (reference.Object != null || reference.ReferenceType == DbObjectReferenceType.Definition || !ResolvedKinds.Any(k => reference.ObjectType.Contains(k)))
						continue;
					IDbObjectModel target = Find(reference);
					if (target != null)
					{
						reference.Object = target;
						if (reference.ReferenceType == DbObjectReferenceType.Unresolved)
							reference.ReferenceType = DbObjectReferenceType.Normal;
					}
					else
					{
						reference.ReferenceType = DbObjectReferenceType.Unresolved;
					}
				}
			}
		}

		private IDbObjectModel Find(IDbObjectReference reference)
		{
			string database = reference.Parent != null && reference.Parent.ObjectType == DbObjectType.Database ? reference.Parent.Name : DefaultDatabase;
			IServerInformation info = Options.Connection?.ServerInformation;
			StringComparison databaseComparison = info != null && info.IsDatabaseNameCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			IDbObjectModel databaseModel = roots.FirstOrDefault(r => r.Type == DbObjectType.Database && string.Equals(r.Name, database, databaseComparison));
			if (databaseModel != null)
			{
				// Tables and views follow the database's case rule; routines and events are named in any case.
				IDbObjectModel found = databaseModel.Members.FirstOrDefault(m => reference.ObjectType.Contains(m.Type) && string.Equals(m.Name, reference.Name,
					m.Type == DbObjectType.Table || m.Type == DbObjectType.View ? databaseComparison : StringComparison.OrdinalIgnoreCase));
				if (found != null)
					return found;
			}
			else if (ExistsOnServer(database, reference))
			{
				return new ExternalObjectModel(reference);
			}
			if (reference.Parent == null || reference.Parent.ObjectType != DbObjectType.Database)
				return builtIns.FirstOrDefault(m => reference.ObjectType.Contains(m.Type) && string.Equals(m.Name, reference.Name, StringComparison.OrdinalIgnoreCase));
			return null;
		}

		private readonly Dictionary<string, bool> serverObjects = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// An object of a database this repository did not read (another database, information_schema) is looked up on
		/// the server the repository's models were read from.
		/// </summary>
		private bool ExistsOnServer(string database, IDbObjectReference reference)
		{
			IDataConnectionSupport connectionSupport = (Options.Connection as ServerSourceConnection)?.ConnectionSupport;
			if (connectionSupport == null || string.IsNullOrEmpty(database))
				return false;
			bool routine = reference.ObjectType.Contains(DbObjectType.Function) || reference.ObjectType.Contains(DbObjectType.Procedure);
			string key = (routine ? "R|" : "T|") + database + "|" + reference.Name;
			bool exists;
			if (serverObjects.TryGetValue(key, out exists))
				return exists;
			using (System.Data.IDbCommand command = connectionSupport.CreateCommand())
			{
				command.CommandText = routine
					? "SELECT COUNT(*) FROM information_schema.routines WHERE routine_schema = @database AND routine_name = @name"
					: "SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = @database AND table_name = @name";
				AddParameter(command, "@database", database);
				AddParameter(command, "@name", reference.Name);
				exists = Convert.ToInt64(command.ExecuteScalar()) > 0;
			}
			serverObjects[key] = exists;
			return exists;
		}

		private static void AddParameter(System.Data.IDbCommand command, string name, string value)
		{
			System.Data.IDbDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = value;
			command.Parameters.Add(parameter);
		}

		/// <summary>
		/// An object that exists on the server outside the databases read: only its name is known.
		/// </summary>
		private sealed class ExternalObjectModel : DbObjectModels.DbObjectModel
		{
			private readonly DbObjectType type;

			public ExternalObjectModel(IDbObjectReference reference)
				: base(new DbObjectModels.ObjectModelName(null, reference.Name), null)
			{
				type = reference.ObjectType;
				Parent = reference.Parent;
			}

			public override DbObjectType Type
			{
				get { return type; }
			}
		}

		private string DefaultDatabase
		{
			get
			{
				string database = null;
				Options.Connection?.DefaultOwners.TryGetValue(DbObjectType.Database, out database);
				return database;
			}
		}

		private static IEnumerable<IDbObjectModel> Descendants(IDbObjectModel model)
		{
			yield return model;
			foreach (IDbObjectModel member in model.Members)
			{
				foreach (IDbObjectModel descendant in Descendants(member))
					yield return descendant;
			}
		}

		public IServerObjectMapper Mapper
		{
			get { return mappers.OfType<IServerObjectMapper>().FirstOrDefault(); }
			set
			{
				mappers.RemoveAll(m => m is IServerObjectMapper);
				if (value != null)
					mappers.Add(value);
			}
		}

		public Task FillAsync(IProgress progress)
		{
			return Task.Run(() => Fill());
		}

		public Task LoadUpAsync(IEnumerable<ModelLoadUpInfo> models, IProgress progress)
		{
			List<ModelLoadUpInfo> list = models.ToList();
			// The load-up is the caller's step in progress: it starts here and finishes once the models are read.
			return Task.Run(() =>
			{
				progress?.StartProgress(string.Empty);
				foreach (ModelLoadUpInfo info in list)
				{
					progress?.CancellationToken.ThrowIfCancellationRequested();
					Fill(info.Model);
				}
				progress?.FinishProgress();
			});
		}

		/// <summary>
		/// Lets go of the models read.
		/// </summary>
		public void Dispose()
		{
			roots.Clear();
			builtIns.Clear();
		}
	}
}
