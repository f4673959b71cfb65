using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;

namespace SourceControlActions
{
	/// <summary>
	/// Provides base functionality for handling duplex messages from source control compare tasks. 
	/// </summary>
	internal class DependenciesHandler : SourceControlOperations.SourceControlTask
	{
		private SourceControlOperations.SourceControlLocation target;

		public DependenciesHandler(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext controller)
			: base(model, controller)
		{
		}

		public SourceControlOperations.SourceControlLocation GetTarget()
		{
			return target;
		}

		public void SetTarget(SourceControlOperations.SourceControlLocation value)
		{
			target = value;
		}

		/// <summary>
		/// The dependency build runs on a thread-pool thread; the cancellation token is not passed
		/// on.
		/// </summary>
		protected override Task ExecuteCoreAsync(CancellationToken cancellationToken)
		{
			return Task.Run((Action)BuildTargetDependencies);
		}

		private IDictionary<IDbObject, IList<DependencyInfo>> BuildDependencies(IDependencyBuilder builder, IEnumerable<IDbObject> objects, bool useConnection)
		{
			IDataConnectionSupport connection = SourceControlModel.Link.GetDataConnectionSupport();
			Argument.VerifyNotNull<IDataConnectionSupport>(connection, "connection");
			// The connection is always required for its server information, but it is handed to
			// the builder only when useConnection is true, as for a live database. No other side's
			// objects are searched.
			builder.Initialize(MiscUtils.Collect<string>(SourceControlModel.Link.Database), GroupByObjectType(objects), useConnection ? connection : null, connection.ServerInformation, null, null);
			IDictionary<IDbObject, IList<DependencyInfo>> result = builder.BuildDependencies();
			// Builder warnings go to the error list, and the dependencies are still returned.
			foreach (IError warning in builder.Warnings)
			{
				CommandContext.ErrorProvider.AddError(warning.Category, warning.Description, warning.Moniker, (object)warning.Span);
			}
			return result;
		}

		private IDictionary<string, IList<IDbObject>> GroupByObjectType(IEnumerable<IDbObject> objects)
		{
			// For example, two tables and a view become {"Table": [t1, t2], "View": [v1]}.
			return objects.GroupBy((IDbObject o) => o.ObjectType).ToDictionary((IGrouping<string, IDbObject> g) => g.Key, (IGrouping<string, IDbObject> g) => (IList<IDbObject>)g.ToList());
		}

		private void BuildTargetDependencies()
		{
			// Folder targets use the "Folder" builder without a connection; only the database
			// target reads through the live connection. Each result is stored in its own model
			// slot.
			switch (GetTarget())
			{
			case SourceControlOperations.SourceControlLocation.SourceFolder:
				SourceControlModel.SetModifiedObjectDependencies(BuildDependencies(CommandContext.Container.Resolve<IDependencyBuilder>("Folder"), CommandContext.DiskSourceControlRepository.DbObjects, false));
				break;
			case SourceControlOperations.SourceControlLocation.Database:
				SourceControlModel.SetNewObjectDependencies(BuildDependencies(CommandContext.Container.Resolve<IDependencyBuilder>("Database"), CommandContext.ServerSourceControlRepository.DbObjects, true));
				break;
			case SourceControlOperations.SourceControlLocation.DatabaseFolder:
				SourceControlModel.SetDeletedObjectDependencies(BuildDependencies(CommandContext.Container.Resolve<IDependencyBuilder>("Folder"), CommandContext.LocalRepository.DbObjects, false));
				break;
			default:
				throw new ArgumentException();
			}
		}
	}
}
