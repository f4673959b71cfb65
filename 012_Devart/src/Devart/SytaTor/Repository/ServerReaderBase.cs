using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Devart.SytaTor.DbObjectModels;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Base of the server readers: one query; each row turned into models that are registered with
	/// the context and grouped by kind into collections handed to the context after the fetch, where
	/// the readers that depend on this one find their parents.
	/// </summary>
	public abstract class ServerReaderBase : IServerReader
	{
		private List<string> dependencies;
		private SortedList<DbObjectType, IDescribeModelCollection> collections;

		protected ServerReaderBase(string name)
		{
			Name = name;
		}

		public string Name { get; }

		public IServerReaderContext Context { get; set; }

		/// <summary>
		/// A copy: the list changes only through AddDependency.
		/// </summary>
		public IList<string> DependsOn
		{
			get { return dependencies?.ToArray() ?? new string[0]; }
		}

		public virtual int ExecutionCount { get; set; } = 1;

		public IServerInformation ServerInfo
		{
			get { return Context?.ServerInfo; }
		}

		public virtual string Database
		{
			get { return Context?.GetDatabaseName(); }
		}

		protected ILocation ParentLocation
		{
			get { return Context.Parent.Location; }
		}

		public abstract string GetQuery(string database);

		public abstract void Read(IDataReader reader);

		public void AddDependency(string readerName)
		{
			if (dependencies == null)
			{
				dependencies = new List<string>();
			}
			dependencies.Add(readerName);
		}

		/// <summary>
		/// Starts a fresh grouping, so a repeated execution does not hand on the previous one's models.
		/// </summary>
		public virtual void BeforeFetch()
		{
			collections = new SortedList<DbObjectType, IDescribeModelCollection>();
		}

		public virtual void AfterFetch()
		{
			Context.AddCollection(collections);
		}

		/// <summary>
		/// Registers the model with the context and groups it under its kind, joined with collectionType
		/// when given (columns of tables: Column | Table).
		/// </summary>
		protected void AddModel(IDbObjectModel model, DbObjectType collectionType = null)
		{
			Context.AddModel(model);
			DbObjectType key = model.Type | collectionType;
			IDescribeModelCollection collection;
			if (!collections.TryGetValue(key, out collection))
			{
				collection = new ListModelCollection();
				collections.Add(key, collection);
			}
			collection.Add(model);
		}

		/// <summary>
		/// A reference by name; a database-level object's reference gets the current database as its parent.
		/// </summary>
		protected IDbObjectReference CreateReference(string name, DbObjectType objectType, DbObjectReferenceType referenceType, ILocation location)
		{
			DbObjectReference reference = new DbObjectReference { ReferenceType = referenceType, Name = name, Location = location, ObjectType = objectType };
			if (DbObjectType.DatabaseLevelObjects.Contains(objectType))
			{
				reference.Parent = GetReference(Context.GetDatabaseName(), DbObjectType.Database);
			}
			return reference;
		}

		protected IDbObjectReference GetReference(string name, DbObjectType objectType, DbObjectReferenceType referenceType = default(DbObjectReferenceType))
		{
			return CreateReference(name, objectType, referenceType, ParentLocation);
		}

		/// <summary>
		/// A reference to the object named in the column; null when the column is NULL or empty.
		/// </summary>
		protected IDbObjectReference ReadReference(DbObjectType objectType, DbObjectReferenceType referenceType, IDataReader reader, string column)
		{
			string name = GetValue<string>(reader, column);
			return string.IsNullOrEmpty(name) ? null : GetReference(name, objectType, referenceType);
		}

		protected IDbObjectReference AddReference(IDbObjectModel model, string name, DbObjectType objectType, DbObjectReferenceType referenceType)
		{
			if (model == null)
			{
				throw new BindServerModelsException();
			}
			IDbObjectReference reference = CreateReference(name, objectType, referenceType, model.Location);
			model.AddReference(reference);
			return reference;
		}

		protected IDbObjectReference ReadAndAddReference(IDbObjectModel model, DbObjectType objectType, DbObjectReferenceType referenceType, IDataReader reader, string column)
		{
			if (model == null)
			{
				throw new BindServerModelsException();
			}
			IDbObjectReference reference = ReadReference(objectType, referenceType, reader, column);
			if (reference != null)
			{
				model.AddReference(reference);
			}
			return reference;
		}

		/// <summary>
		/// The column's value as T (invariant culture); defaultValue for NULL.
		/// </summary>
		protected static T GetValue<T>(IDataReader reader, string column, T defaultValue = default(T))
		{
			int ordinal = reader.GetOrdinal(column);
			if (reader.IsDBNull(ordinal))
			{
				return defaultValue;
			}
			Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			return (T)Convert.ChangeType(reader.GetValue(ordinal), type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Scans forward from position; a match moves position to it, so rows sorted like the
		/// collection are found without starting over. A miss leaves position as it was.
		/// </summary>
		protected static IDbObjectModel FindModel(IDescribeModelCollection collection, ref int position, Predicate<IDbObjectModel> match)
		{
			if (collection == null)
			{
				return null;
			}
			for (int index = position; index < collection.Count; index++)
			{
				IDbObjectModel model = collection.Get(index);
				if (match(model))
				{
					position = index;
					return model;
				}
			}
			return null;
		}

		protected static IDbObjectModel FindModelByName(IDescribeModelCollection collection, string name, ref int position)
		{
			return FindModelByName(collection, name, false, ref position);
		}

		protected static IDbObjectModel FindModelByName(IDescribeModelCollection collection, string name, bool ignoreCase, ref int position)
		{
			StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			return FindModel(collection, ref position, model => string.Equals(model.Name, name, comparison));
		}

		protected static IDbObjectModel FindModelByParent(IDescribeModelCollection collection, string parentName, string name, ref int position)
		{
			return FindModel(collection, ref position, model => model.Name == name && model.Parent != null && model.Parent.Name == parentName);
		}

		protected static IDbObjectModel FindModelBySchema(IDescribeModelCollection collection, string schemaName, string parentName, string name, ref int position)
		{
			return FindModel(collection, ref position, model => model.Name == name && model.Parent?.Name == parentName && model.Parent?.Parent?.Name == schemaName);
		}
	}
}
