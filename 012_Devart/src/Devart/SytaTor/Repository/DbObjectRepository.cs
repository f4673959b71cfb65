using System;
using System.Collections.Generic;
using System.Linq;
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
					IList<IDbObjectModel> models = mapper.Load(this, Options, parent) ?? new List<IDbObjectModel>();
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
			if (reference.Parent == null || reference.Parent.ObjectType != DbObjectType.Database)
				return builtIns.FirstOrDefault(m => reference.ObjectType.Contains(m.Type) && string.Equals(m.Name, reference.Name, StringComparison.OrdinalIgnoreCase));
			return null;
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
	}
}
