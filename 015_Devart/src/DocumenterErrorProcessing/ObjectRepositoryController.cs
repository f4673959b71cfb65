/*
 * Builds an object repository over a data connection, fills it, and returns either the first
 * server model or one object found inside it and then loaded through the repository. Both describe
 * methods pass the caller's error handler into the repository options and check cancellation
 * through the progress token. Each call creates a new repository in the shared field, and Dispose
 * releases the one held there.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.Shell.Common;

namespace DocumenterErrorProcessing
{
	internal sealed class ObjectRepositoryController : IDisposable
	{
		private readonly IIocContainer container;

		private IObjectRepository objectRepository;

		private readonly IDataConnectionSupport connection;

		public ObjectRepositoryController(IIocContainer container, IDataConnectionSupport connection)
		{
			if (connection == null)
			{
				throw new InvalidOperationException("The connection is not specified.");
			}
			this.container = container;
			this.connection = connection;
		}

		public IDataConnectionSupport Connection => this.connection;

		public async Task<IDbObjectModel> DescribeServerAsync(IProgress progress, ICategorizedErrorHandler errorHandler)
		{
			objectRepository = CreateRepository(errorHandler);
			try
			{
				await objectRepository.FillAsync(progress);
			}
			catch (Exception ex) when (ex is OperationCanceledException && ex.InnerException is DbException)
			{
				throw ex.InnerException;
			}
			// This check runs after the fill, so a cancellation requested during it stops the
			// method before root objects are read.
			CancellationToken cancellationToken = progress.CancellationToken;
			cancellationToken.ThrowIfCancellationRequested();
			IList<IDbObjectModel> rootObjects = objectRepository.GetRootObjects(DbObjectType.Server);
			IDbObjectModel serverModel;
			// No server root object means the fill found no server model; when there are several,
			// the first is used.
			if (rootObjects.Count == 0)
			{
				throw new MessageException(DocumenterSR.ErrorServerModelNotFound);
			}
			serverModel = Enumerable.First(rootObjects);
			return serverModel;
		}

		public async Task<IDbObjectModel> DescribeAsync(IDocModel rootObject, IProgress progress, ICategorizedErrorHandler errorHandler)
		{
			Tracer.WriteInfoLine("ObjectRepositoryController.DescribeAsync started");
			CancellationToken cancellationToken = progress.CancellationToken;
			cancellationToken.ThrowIfCancellationRequested();
			objectRepository = CreateRepository(errorHandler);
			// No progress is passed here, so only the later load-up reports progress.
			await objectRepository.FillAsync(null);
			IDbObjectModel objectModel = FindObjectModel(rootObject);
			if (objectModel == null)
			{
				throw new MessageException(string.Format(DocumenterSR.ErrorDatabaseModelNotFound, rootObject.Name));
			}
			// Only the matched object is loaded up, and cancellation is checked again afterwards.
			await objectRepository.LoadUpAsync(new ModelLoadUpInfo[1]
			{
				new ModelLoadUpInfo(objectModel)
			}, progress);
			cancellationToken = progress.CancellationToken;
			cancellationToken.ThrowIfCancellationRequested();
			return objectModel;
		}

		public void Dispose()
		{
			objectRepository?.Dispose();
		}

		private IObjectRepository CreateRepository(ICategorizedErrorHandler errorHandler)
		{
			// The same named server source connection feeds both the repository options and the
			// mapper.
			IDbObjectSourceConnection sourceConnection = this.container.Resolve<IDbObjectSourceConnection>("Server", new object[] { Connection, string.Empty });
			RepositoryOptions options = new RepositoryOptions(sourceConnection)
			{
				ErrorHandler = errorHandler,
				DetectDependencies = true
			};
			IObjectRepository repository = this.container.Resolve<IObjectRepository>(options);
			IServerObjectMapper objectMapper = this.container.Resolve<IServerObjectMapper>(sourceConnection);
			// The mapper reads through the reader provider registered as
			// "DocumenterReaderProvider".
			objectMapper.ReaderProvider = this.container.Resolve<IServerReaderProvider>("DocumenterReaderProvider", Array.Empty<object>());
			repository.AddMapper(objectMapper);
			return repository;
		}

		private IDbObjectModel FindObjectModel(IDocModel docModel)
		{
			IDbObjectModel val = Enumerable.FirstOrDefault(objectRepository.GetRootObjects(DbObjectType.Server));
			if (val == null)
			{
				return null;
			}
			// Only server members of the type named by the model's ObjectType are searched, and
			// the first match wins.
			IList<IDbObjectModel> membersOfType = val.Members.GetMembersOfType(DbObjectType.FromString(docModel.ObjectType));
			for (int i = 0; i < membersOfType.Count; i++)
			{
				if (ObjectRepositoryController.IsMatch(membersOfType[i], docModel))
				{
					return membersOfType[i];
				}
			}
			return null;
		}

		private static bool IsMatch(IDbObjectModel target, IDocModel docModel)
		{
			// An equal UID matches at once. Otherwise names are compared, using ValidName when set
			// and Name when not; e.g. a differing UID, a null ValidName and Name "Orders" match a
			// model named "Orders".
			if (!object.Equals(target.UID, docModel.Id))
			{
				if (target.ValidName != null)
				{
					return target.ValidName == docModel.Name;
				}
				return target.Name == docModel.Name;
			}
			return true;
		}
	}
}
