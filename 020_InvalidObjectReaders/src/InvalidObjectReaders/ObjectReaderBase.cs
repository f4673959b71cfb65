/*
 * Shared base for the MySQL object readers. It offers server-version checks, quoting of names for
 * query text, and builders for references to objects under the described database. It also
 * provides a parser that turns one object's SQL text into its own repository, a runner for SHOW
 * CREATE statements, and a way to attach a separately parsed model to the database root. The class
 * is the error handler for its own parses: each exception goes to ServiceManager.HandleException
 * and is reported as handled.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Utils;
using Devart.Shell;

using Constants = Devart.SytaTor.Constants;

namespace InvalidObjectReaders
{
	/// <summary>
	/// Base class for all MySQL readers for use with server reader.
	/// </summary>
	internal abstract class ObjectReaderBase : ServerReaderBase, ICategorizedErrorHandler
	{
		#region Constructors

		public ObjectReaderBase(string name)
			: base(name)
		{ }

		#endregion

		#region Protected Methods

		[SpecialName]
		protected bool IsMySql56OrLater()
		{
			// ServerVersionNumber is compared as a plain integer; a server reporting 50529 passes
			// IsMySql5529OrLater but not this check.
			return Context.ServerInfo.ServerVersionNumber >= 50600;
		}

		[SpecialName]
		protected bool IsMySql5529OrLater()
		{
			return Context.ServerInfo.ServerVersionNumber >= 50529;
		}

		[SpecialName]
		protected bool IsMariaDb1005OrLater()
		{
			return Context.ServerInfo.ServerVersionNumber >= 100005;
		}

		protected bool HasCustomServerProperty()
		{
			// True when the model's string property under key 0x0F is non-empty.
			return !string.IsNullOrEmpty(Context.Info.Model.Properties.GetProperty<string>(0x0F, null));
		}

		protected string QuoteName(string name)
		{
			// Used to put database names into the '{0}' literal of the readers' queries.
			return Context.NameConverter.DoubleStringQuote(name);
		}

		protected IDbObjectReference BuildDatabaseReference(string databaseName, string name, DbObjectType objectType, DbObjectReferenceType referenceType = DbObjectReferenceType.None)
		{
			return new DbObjectReference()
			{
				ReferenceType = referenceType,
				Name = name,
				Location = ParentLocation,
				ObjectType = objectType,
				Parent = GetReference(databaseName, DbObjectType.Database, DbObjectReferenceType.None) 
			};
		}

		/// <summary>
		/// The parent chain runs from the object to a TableSource reference named parentName, then
		/// to the database.
		/// </summary>
		protected IDbObjectReference BuildObjectReference(string databaseName, string parentName, string name, DbObjectType objectType, DbObjectReferenceType referenceType)
		{
			return new DbObjectReference()
			{
				ReferenceType = referenceType,
				Name = name,
				Location = ParentLocation,
				Parent = BuildDatabaseReference(databaseName, parentName, DbObjectType.TableSource, DbObjectReferenceType.None),
				ObjectType = objectType
			};
		}

		/// <summary>
		/// Each call builds a new repository. The connection gets a fresh GUID location, an
		/// ANSI-quotes mode taken from sqlMode, and the database as default owner so that
		/// unqualified names resolve to it. Fill then loads the text through the "Script" mapper,
		/// with dependency detection on and errors sent to this class.
		/// </summary>
		protected IObjectRepository ParseSource(string source, string databaseName, string sqlMode)
		{
			IIocContainer container = ServiceManager.GetContainer(Constants.MySqlProviderId);
			IScriptSourceConnection conn = container.Resolve<IScriptSourceConnection>(source,
				new ScriptLocation(Constants.MySqlProviderId, Guid.NewGuid().ToString(), TextSpan.Empty, LocationType.Type));
			conn.ScriptState = container.Resolve<ISqlScriptState>(
				MySqlCommonUtils.IsAnsiQuotesEnabled(sqlMode, null), string.Empty, string.Empty, ServerInfo
			);
			conn.ServerInformation = ServerInfo;
			RepositoryOptions options = new RepositoryOptions(conn)
			{
				DetectDependencies = true,
				ErrorHandler = this
			};
			conn.DefaultOwners.Add(DbObjectType.Database, databaseName);
			IObjectRepository repo = new DbObjectRepository(container, options);
			repo.AddMapper(container.Resolve<IObjectMapper>("Script"));
			repo.Fill();
			return repo;
		}

		/// <summary>
		/// The view and trigger readers' name for ParseSource.
		/// </summary>
		protected IObjectRepository ParseModel(string source, string databaseName, string sqlMode)
		{
			return ParseSource(source, databaseName, sqlMode);
		}

		/// <summary>
		/// Adds a model read from its own text (a separate repository) as a member of the database described: its
		/// place in the tree is set to the database's.
		/// </summary>
		protected void FetchSingleObjectResult(IDbObjectModel model, DbObjectType collectionType)
		{
			IDbObjectModel database = Context.GetRootModel(DbObjectType.Database);
			model.RootUID = database.RootUID;
			model.ParentUID = database.UID;
			model.Parent = GetReference(database.Name, DbObjectType.Database);
			AddModel(model, collectionType);
		}

		protected string ExecuteShowCreate(string databaseName, string query, string columnName)
		{
			string result = null;
			// Only the first row is read; with no rows the method returns null.
			QueryHelper.ExecuteReader(ParentLocation.FindConnectionSupport(), query,
				showCreateReader => {
					if(showCreateReader.Read())
					{
						result = showCreateReader.GetString(showCreateReader.GetOrdinal(columnName));
					}
				}, databaseName);
			return result;
		}
		#endregion

		#region private methods

		bool ICategorizedErrorHandler.ProcessException(Exception e, ErrorCategory p)
		{
			ServiceManager.HandleException(this, e);
			return true;
		}
		#endregion
	}
}
