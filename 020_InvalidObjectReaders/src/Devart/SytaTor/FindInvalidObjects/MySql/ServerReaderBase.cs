using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DeclarationRepository;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.FindInvalidObjects.MySql
{
    #region Entity model reader

    /// <summary>
    /// Provides an interface to implement custom readers, which can fetch entities from the database.
    /// </summary>
    internal abstract class ServerReaderBase : IServerReader, ICategorizedErrorHandler
    {
        #region Private Fields
        private List<string> dependencies;

        private SortedList<DbObjectType, IDescribeModelCollection> collections;

        private string name;

        private IServerReaderContext context;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerReaderBase"/> class.
        /// </summary>
        /// <param name="name">Name of the reader.</param>
        public ServerReaderBase(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Name of the reader
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            private set
            {
                name = value;
            }
        }

        /// <summary>
        /// Provides a BitSet which DbObject types are loaded.
        /// </summary>
        public virtual BitSet LoadUpMask
        {
            get
            {
                // The base reader claims no loaded types. Derived readers override this to mark
                // which types AfterFetch reports as loaded.
                return DeclarationType.None;
            }
        }

        /// <summary>
        /// Contains a reader context.
        /// </summary>
        public IServerReaderContext Context
        {
            get
            {
                return context;
            }

            set
            {
                context = value;
            }
        }

        /// <summary>
        /// Parent object location.
        /// </summary>
        protected ILocation ParentLocation
        {
            get
            {
                // This requires a Context whose Parent is set. Unlike ServerInfo and Database, it
                // does not guard against null.
                return Context.Parent.Location;
            }
        }

        /// <summary>
        /// Property cache.
        /// </summary>
        protected IPropertiesCache PropertiesCache
        {
            get
            {
                return Context.PropertiesCache;
            }
        }

        /// <summary>
        /// Server info.
        /// </summary>
        public IServerInformation ServerInfo
        {
            get
            {
                return Context?.ServerInfo;
            }
        }

        /// <summary>
        /// Names of the readers this reader depends on.
        /// </summary>
        public IList<string> DependsOn
        {
            get
            {
                // A copy is returned, so callers cannot change the dependency list. With no
                // dependencies the result is empty, never null.
                return dependencies?.ToArray() ?? System.Array.Empty<string>();
            }
        }

        /// <summary>
        /// Returns a database name.
        /// </summary>
        public virtual string Database
        {
            get
            {
                return Context?.GetDatabaseName();
            }
        }

        /// <summary>
        /// By default the query runs once.
        /// </summary>
        private int executionCount = 1;

        /// <summary>
        /// Specifies how many times need to execute the query.
        /// </summary>
        public virtual int ExecutionCount
        {
            get
            {
                return executionCount;
            }

            set
            {
                executionCount = value;
            }
        }

        #region Public Methods
        /// <summary>
        /// Specifies a custom dependence.
        /// </summary>
        /// <param name="reader">name of custom reader</param>
        /// <example>query in reader GoodReader depends on result of query of BadReader.</example>
        public void AddDependency(string reader)
        {
            if (dependencies == null)
            {
                dependencies = new List<string>();
            }

            // Duplicates are not filtered, so adding the same reader twice lists it twice in
            // DependsOn.
            dependencies.Add(reader);
        }

        /// <summary>
        /// Returns SQL query.
        /// </summary>
        /// <param name="serverModelsLimit">server models limit</param>
        public abstract string GetQuery(string serverModelsLimit);

        /// <summary>
        /// Calls before fetch.
        /// </summary>
        public virtual void BeforeFetch()
        {
            // Each fetch starts from a fresh list, so a repeated execution does not republish
            // models from the previous one.
            collections = new SortedList<DbObjectType, IDescribeModelCollection>();
        }

        /// <summary>
        /// Calls after fetch.
        /// </summary>
        public virtual void AfterFetch()
        {
            // Loaded types are recorded even if no rows were read, which marks those types as
            // known to be empty.
            Context.AddLoadedTypes(LoadUpMask);
            Context.AddCollection(collections);
        }

        /// <summary>
        /// Reads a line of the result dataset.
        /// </summary>
        public abstract void Read(IDataReader reader);

        public bool ProcessException(Exception exception, ErrorCategory category)
        {
            // Every error is reported and then marked handled by returning true, so fetching
            // carries on after a failure.
            ServiceManager.HandleException(this, exception);
            return true;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Add model to collection.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="modelType">Type of the model.</param>
        protected void AddModel(IDbObjectModel model, DbObjectType modelType = null)
        {
            // The model is registered in the shared context before grouping, so it is visible to
            // other readers even if grouping fails.
            Context.AddModel(model);

            DbObjectType type = model.Type;

            // The extra type is OR-ed into the model's own type, so models are grouped under the
            // combined type instead of the plain one.
            if (modelType != null)
            {
                type |= modelType;
            }

            IDescribeModelCollection collection;

            // A collection is created lazily per type, so AfterFetch publishes only types that
            // actually produced rows. collections exists only after BeforeFetch, so AddModel must
            // not be called earlier.
            if (collections.TryGetValue(type, out collection) == false)
            {
                collection = new ListModelCollection();
                collections.Add(type, collection);
            }

            collection.Add(model);
        }

        /// <summary>
        /// Gets an db object reference.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="referenceType">Type of the reference.</param>
        /// <param name="location">Location of the reference.</param>
        protected IDbObjectReference CreateReference(string name, DbObjectType objectType, DbObjectReferenceType referenceType, ILocation location)
        {
            var reference = new DbObjectReference()
            {
                ReferenceType = referenceType,
                Name = name,
                Location = location,
                ObjectType = objectType
            };

            // Database-level objects get the current database as parent, so references with the
            // same name in different databases stay distinct. GetReference calls back here with
            // DbObjectType.Database, so that type must not be in DatabaseLevelObjects or the
            // recursion never ends.
            if (DbObjectType.DatabaseLevelObjects.Contains(objectType))
            {
                reference.Parent = GetReference(Context.GetDatabaseName(), DbObjectType.Database);
            }

            return reference;
        }

        /// <summary>
        /// Gets an db object reference.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="referenceType">Type of the reference.</param>
        protected IDbObjectReference GetReference(string name, DbObjectType objectType, DbObjectReferenceType referenceType = default(DbObjectReferenceType))
        {
            return CreateReference(name, objectType, referenceType, ParentLocation);
        }

        /// <summary>
        /// Gets an db object reference.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="referenceType">Type of the reference.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="nameColumnAlias">The name column alias.</param>
        protected IDbObjectReference ReadReference(DbObjectType objectType, DbObjectReferenceType referenceType, IDataReader reader, string nameColumnAlias)
        {
            string name = GetValue<string>(reader, nameColumnAlias);

            // Both NULL and empty names yield no reference, so callers must accept null.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            return GetReference(name, objectType, referenceType);
        }

        /// <summary>
        /// Gets the db object reference.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="referenceType">Type of the reference.</param>
        protected IDbObjectReference AddReference(IDbObjectModel parent, string name, DbObjectType objectType, DbObjectReferenceType referenceType)
        {
            // A reference cannot be bound without a model to own it, so binding fails at once
            // instead of losing the reference.
            if (parent == null)
            {
                throw new BindServerModelsException();
            }

            IDbObjectReference reference = CreateReference(name, objectType, referenceType, parent.Location);
            parent.AddReference(reference);

            return reference;
        }

        /// <summary>
        /// Gets an db object reference.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="referenceType">Type of the reference.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="nameAlias">The name alias.</param>
        protected IDbObjectReference ReadAndAddReference(IDbObjectModel parent, DbObjectType objectType, DbObjectReferenceType referenceType, IDataReader reader, string nameAlias)
        {
            if (parent == null)
            {
                throw new BindServerModelsException();
            }

            // The reference takes ParentLocation from the context, not parent.Location as in
            // AddReference.
            IDbObjectReference reference = ReadReference(objectType, referenceType, reader, nameAlias);

            if (reference != null)
            {
                parent.AddReference(reference);
            }

            return reference;
        }

        /// <summary>
        /// Returns reader data as <typeparamref name="T" />
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="defaultValue">The default value.</param>
        protected static T GetValue<T>(IDataReader reader, string columnName, T defaultValue = default(T))
        {
            var ordinal = reader.GetOrdinal(columnName);

            // SQL NULL returns the caller's default instead of throwing on conversion. A missing
            // column still throws from GetOrdinal.
            if (reader.IsDBNull(ordinal))
            {
                return defaultValue;
            }

            object value = reader.GetValue(ordinal);

            var type = typeof(T);
            var underlyingType = Nullable.GetUnderlyingType(type);

            if (underlyingType != null)
            {
                type = underlyingType;
            }

            // Conversion uses the invariant culture, so string columns parse the same way on any
            // machine locale. Nullable targets are converted to their underlying type, because
            // Convert.ChangeType cannot target Nullable<T> directly.
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets model in cache.
        /// </summary>
        /// <param name="collection">Collection of models.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="parentName">Name of the parent.</param>
        /// <param name="modelName">Name of model.</param>
        /// <param name="position">Position to start the search from; receives the position of the found model.</param>
        /// <param name="match">Condition the model must meet.</param>
        protected static IDbObjectModel FindModel(IDescribeModelCollection collection, string schemaName, string parentName, string modelName, ref int position, Predicate<IDbObjectModel> match)
        {
            IDbObjectModel result = null;

            try
            {
                // The scan starts at the caller's position and moves forward only. When the caller
                // keeps the returned position and the collection is ordered like the query rows,
                // consecutive lookups need not rescan from zero. On a miss, position is left
                // unchanged.
                for (int index = position; index < collection.Count; index++)
                {
                    var model = collection.Get<int>(index);

                    if (match(model))
                    {
                        // The found index is written back only on success, so the next search can
                        // resume from this model.
                        position = index;
                        result = model;

                        break;
                    }
                }

                return result;
            }
            finally
            {
                // Tracing happens in finally, so a miss is logged even when an exception leaves
                // the loop. The exception itself still propagates.
                if (result == null)
                {
                    TraceModelNotFound(collection, schemaName, parentName, modelName, position);
                }
            }
        }

        /// <summary>
        /// Gets model in cache.
        /// </summary>
        /// <param name="collection">Collection of models.</param>
        /// <param name="name">Name of model.</param>
        /// <param name="position">Position to start the search from.</param>
        protected static IDbObjectModel FindModelByName(IDescribeModelCollection collection, string name, ref int position)
        {
            return FindModelByName(collection, name, false, ref position);
        }

        /// <summary>
        /// Returns a target model for reference by name.
        /// </summary>
        /// <param name="collection">Collection of models.</param>
        /// <param name="name">Name of reference.</param>
        /// <param name="ignoreCase">Whether the name comparison ignores case.</param>
        /// <param name="position">Position to start the search from.</param>
        protected static IDbObjectModel FindModelByName(IDescribeModelCollection collection, string name, bool ignoreCase, ref int position)
        {
            return FindModel(collection, null, null, name, ref position, model =>
            {
                Argument.VerifyNotNull(model, nameof(model));
                // Ordinal comparison means culture never affects the match. With ignoreCase only
                // casing is folded.
                return string.Equals(model.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
            });
        }

        /// <summary>
        /// Returns a target model for reference by name.
        /// </summary>
        /// <param name="collection">Collection of models.</param>
        /// <param name="parentName">Name of reference parent.</param>
        /// <param name="name">Name of reference.</param>
        /// <param name="position">Position to start the search from.</param>
        protected static IDbObjectModel FindModelByParent(IDescribeModelCollection collection, string parentName, string name, ref int position)
        {
            // Comparison is ordinal and case-sensitive on both names. A model with a null Parent
            // makes Argument.VerifyNotNull throw instead of being skipped.
            return FindModel(collection, null, parentName, name, ref position, model => Argument.VerifyNotNull(model, nameof(model)).Name == name && Argument.VerifyNotNull(model.Parent, nameof(model.Parent)).Name == parentName);
        }

        /// <summary>
        /// Gets model in cache.
        /// </summary>
        /// <param name="collection">Collection of models.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="parentName">Name of the parent.</param>
        /// <param name="modelName">Name of model.</param>
        /// <param name="position">Position to start the search from.</param>
        protected static IDbObjectModel FindModelBySchema(IDescribeModelCollection collection, string schemaName, string parentName, string modelName, ref int position)
        {
            // Unlike the other finders, this predicate does not verify Parent and Parent.Parent
            // first. A model without both levels of ancestry throws NullReferenceException instead
            // of failing the match.
            return FindModel(collection, schemaName, parentName, modelName, ref position, model => model.Name == modelName && model.Parent.Name == parentName && model.Parent.Parent.Name == schemaName);
        }

        /// <summary>
        /// Outputs exception key not found.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="parentName">Name of the parent.</param>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="failedPosition">The failed position.</param>
        private static void TraceModelNotFound(IDescribeModelCollection collection, string schemaName, string parentName, string modelName, int failedPosition)
        {
            // The collection may be null here when the lookup failed on a null collection, so its
            // count and item are read with the null-conditional operator.
            Tracer.WriteException(new KeyNotFoundException(string.Format(
                 "key: {0}.{1}, schema:{2} collection.Count: {3}, previous parent {4}",
                 parentName, modelName, schemaName, collection?.Count, collection != null && failedPosition >= 0 && failedPosition < collection.Count ? (object)collection.Get<int>(failedPosition)?.UID : null)));
        }
        #endregion
    }
    #endregion
}
