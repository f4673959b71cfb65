/*
 * Base class for the MySQL readers that turn information_schema rows into documented object
 * models. BeforeFetch captures the root database model in parentModel, which ParseModel and the
 * subclasses use for names, so it must run before any Read. The capability properties query
 * ServerInfo so subclasses can choose server-specific SQL. ParseModel fetches an object's
 * definition text and parses it, passing this reader as the error handler.
 */
using System;
using System.Data;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;

namespace Devart.SytaTor.Documenter.MySql
{
	// Class: ModelReader
	internal abstract class ModelReader : ServerReaderBase, ICategorizedErrorHandler
	{
		/// <summary>
		/// Root Database model; it stays null until BeforeFetch runs.
		/// </summary>
		protected IDbObjectModel parentModel;

		// Constructor: ModelReader
		public ModelReader(string className)
			: base(className)
		{
		}

		// Function: BeforeFetch
		public override void BeforeFetch()
		{
			base.BeforeFetch();
			parentModel = this.Context.GetRootModel(DbObjectType.Database);
		}

		// Property: IsMariaDbServer
		protected bool IsMariaDbServer
		{
			// Casts ServerInfo to MySqlServerInformation, so server info of any other type throws
			// InvalidCastException.
			get { return ((MySqlServerInformation)this.Context.ServerInfo).ServerType == MySqlServerType.MariaDB; }
		}

		// Property: SupportsDateTimePrecision
		protected bool SupportsDateTimePrecision
		{
			get { return ((IPropertyProvider)this.Context.ServerInfo).IsPropertySupported("SupportsDateTimePrecision"); }
		}

		// Property: SupportsInformationSchema
		protected bool SupportsInformationSchema
		{
			get { return ((IPropertyProvider)this.Context.ServerInfo).IsPropertySupported("SupportsInformationSchema"); }
		}

		// Property: IsMariaDbRoles
		protected bool IsMariaDbRoles
		{
			// True only for a MariaDB server that also supports the DatabaseRole property.
			// IsMySqlRoles applies the same property test to a MySQL server, so at most one of the
			// two is true.
			get { return IsMariaDbServer && ((IPropertyProvider)this.Context.ServerInfo).IsPropertySupported("DatabaseRole"); }
		}

		// Property: IsMySqlRoles
		protected bool IsMySqlRoles
		{
			get { return ((MySqlServerInformation)this.Context.ServerInfo).ServerType == MySqlServerType.MySQL && ((IPropertyProvider)this.Context.ServerInfo).IsPropertySupported("DatabaseRole"); }
		}

		// Property: EventsEnabled
		protected bool EventsEnabled
		{
			get
			{
				// True when the model property stored under key 15 holds a non-empty string. A
				// missing property yields the null default and so gives false.
				return !string.IsNullOrEmpty(this.Context.Info.Model.Properties.GetProperty<string>(15, null));
			}
		}

		// Property: IsSequenceSupported
		protected bool IsSequenceSupported
		{
			get { return ((IPropertyProvider)this.Context.ServerInfo).IsPropertySupported("Sequence"); }
		}

		// Function: PrepareLocation
		protected string PrepareLocation(string location)
		{
			return this.Context.NameConverter.DoubleStringQuote(location);
		}

		// Function: CreateRef
		protected IDbObjectReference CreateRef(string parent, string name, DbObjectType type, DbObjectReferenceType referenceType = DbObjectReferenceType.None)
		{
			return new DbObjectReference()
			{
				ReferenceType = referenceType,
				Name = name,
				Location = this.ParentLocation,
				ObjectType = type,
				Parent = this.GetReference(parent, DbObjectType.Database, DbObjectReferenceType.None),
			};
		}

		// Function: CreateRef
		protected IDbObjectReference CreateRef(string parent, string parentName, string name, DbObjectType type, DbObjectReferenceType referenceType)
		{
			// This call resolves to the overload above and builds a TableSource reference to
			// parentName inside the database named parent. The returned reference for name hangs
			// under that table source.
			IDbObjectReference baseRef = CreateRef(parent, parentName, DbObjectType.TableSource, DbObjectReferenceType.None);
			return new DbObjectReference()
			{
				ReferenceType = referenceType,
				Name = name,
				Location = this.ParentLocation,
				Parent = baseRef,
				ObjectType = type
			};
		}

		// Function: IsUserRole
		protected bool IsUserRole(IDataReader reader)
		{
			// Because of short-circuiting, is_role is read only on MariaDB with roles, and the
			// three account columns only on MySQL with roles, so a query needs to return only the
			// columns for its own server. On MySQL a row counts as a role when it is locked, has
			// an expired password and has an empty authentication string.
			return (IsMariaDbRoles && reader.GetChar(reader.GetOrdinal("is_role")) == 'Y') ||
				   (IsMySqlRoles && reader.GetChar(reader.GetOrdinal("account_locked")) == 'Y' &&
				   reader.GetChar(reader.GetOrdinal("password_expired")) == 'Y' &&
				   string.IsNullOrEmpty(reader.GetString(reader.GetOrdinal("authentication_string"))));
		}

		// Function: ParseModel
		protected IDbObjectModel ParseModel(DbObjectType type, string name, string sqlMode)
		{
			// When sqlMode is null, the SQL mode of the server model is used instead; the server
			// model is the parent of the database model.
			return MySqlCommonUtils.ParseModel<IDbObjectModel>(
				global::MySqlDocumenter.MySqlObjectHelper.GetDefinition(this.ParentLocation.FindConnectionSupport(), type, this.parentModel.Name, name),
				type,
				this.parentModel.Name,
				this.Context.ServerInfo,
				sqlMode ?? ((MySqlServerModel)this.parentModel.Parent.Object).SqlMode,
				this,
				this.ParentLocation
			);
		}

		// Parse errors are reported and handled, so one invalid definition does not stop the read.
		bool ICategorizedErrorHandler.ProcessException(Exception e, ErrorCategory category)
		{
			ServiceManager.HandleException(this, e);
			return true;
		}
	}
}
