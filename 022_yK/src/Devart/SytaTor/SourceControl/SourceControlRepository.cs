/*
 * Abstract base that reads the database objects behind an IObjectRepository for one named
 * database. Subclasses supply the actual read in GetDbObjects. Fill clears the per-instance text
 * cache and fills the repository. It then stores what GetDbObjects returns, disposing the
 * repository afterwards even if the read fails. With no database name, Fill stores an empty list
 * and touches nothing else. Dispose empties the stored list and disposes the repository and the
 * text cache.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.ScriptSupport;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.ComponentModel;

namespace Devart.SytaTor.SourceControl
{
    public abstract class SourceControlRepository : ISourceControlRepository, IDisposable
	{
		private IList<IDbObject> _dbObjects;
		protected readonly Devart.Shell.IIocContainer container;
		protected readonly ISchemaObjectNameConverter nameConverter;
		protected readonly IDbObjectTransformer dbObjectTransformer;
		protected readonly ISystemObjectChecker systemObjectChecker;
		private IObjectRepository _repository;
		private IServerInformation _serverInformation;
		private readonly string _databaseName;

		public SourceControlRepository(IObjectRepository repository, IServerInformation serverInformation, IDatabase database, Devart.Shell.IIocContainer container)
		{
			Repository = repository;
			ServerInformation = serverInformation;
			// A null database gives a null name, which makes Fill produce an empty list.
			_databaseName = database?.Name;
			this.container = container;
			// Resolved once at construction and shared with subclasses through the protected
			// fields.
			nameConverter = container.Resolve<ISchemaObjectNameConverter>();
			dbObjectTransformer = container.Resolve<IDbObjectTransformer>();
			systemObjectChecker = container.Resolve<ISystemObjectChecker>();	
		}

		/// <summary>
		/// Null until Fill has run.
		/// </summary>
		public IEnumerable<IDbObject> DbObjects
		{
			get { return _dbObjects; }
		}

		protected IObjectRepository Repository
		{
			get
			{
				return _repository;
			}
			set
			{
				_repository = value;
			}
		}

		protected IServerInformation ServerInformation
		{
			get
			{
				return _serverInformation;
			}
			set
			{
				_serverInformation = value;
			}
		}

		protected string DatabaseName
		{
			get { return _databaseName; }
		}

		/// <summary>
		/// One cache per instance. It is cleared at the start of every Fill.
		/// </summary>
		private readonly ITextCache _textCache = new TextCache(ServiceManager.Shell.ProductInfo);

		protected abstract IList<IDbObject> GetDbObjects(ITextCache textCache);

		public void Fill(IProgress progress = null)
		{
			_textCache.Clear();

			if (string.IsNullOrEmpty(DatabaseName))
			{
				Tracer.WriteInfoLine(@"Source Control ComparisonUtils.GetDbObjects can not be started. DatabaseName is null.");
				_dbObjects = new List<IDbObject>();
				return;
			}

			// This call sits outside the try, so if it throws, the finally block below does not
			// dispose the repository.
			Repository.Fill(progress);

			try
			{
				Tracer.WriteInfoLine(@"Source Control ComparisonUtils.GetDbObjects is started");

				_dbObjects = GetDbObjects(_textCache);

				Tracer.WriteInfoLine(@"Source Control ComparisonUtils.GetDbObjects is done");
			}
			finally
			{
				// Runs whether GetDbObjects succeeds or throws. Dispose calls Dispose on the same
				// repository again.
				Repository.Dispose();
			}
		}

		public void Dispose()
		{
			// Clears the list in place, so a sequence obtained earlier from DbObjects becomes
			// empty too.
			_dbObjects?.Clear();
			Repository?.Dispose();
			_textCache.Dispose();
		}
	}
}
