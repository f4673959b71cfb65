using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;

namespace SourceControlActions
{
	/// <summary>
	/// Provides base functionality for handling duplex messages from source control commands.
	/// </summary>
	internal class CheckInHandler : SourceControlOperations.SourceControlTask
	{
		private IList<IRevisionItem> revisionItems;

		private string comment;

		public CheckInHandler(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext controller)
			: base(model, controller)
		{
		}

		public IList<IRevisionItem> GetRevisionItems()
		{
			return revisionItems;
		}

		public void SetRevisionItems(IList<IRevisionItem> value)
		{
			revisionItems = value;
		}

		public string GetComment()
		{
			return comment;
		}

		public void SetComment(string value)
		{
			comment = value;
		}

		/// <summary>
		/// Cancellation is checked before the client is leased and again after check-in, but not
		/// between the two calls.
		/// </summary>
		protected override async Task ExecuteCoreAsync(CancellationToken cancellationToken)
		{
			IVersionControlClientManager manager = ServiceManager.Container.Resolve<IVersionControlClientManager>();
			cancellationToken.ThrowIfCancellationRequested();
			using (ILease<IVersionControlClient> lease = await manager.LeaseClientAsync(SourceControlModel.Link.RepositoryInfo, false, cancellationToken))
			{
				// TFS check-ins carry work-item associations only when the model holds a
				// "TfsAssociatedTasks" entry. All other cases use the plain check-in.
				if (lease.Value.RepositoryInfo.VersionControl == VersionControlType.Tfs && SourceControlModel.kk5().ContainsKey("TfsAssociatedTasks"))
				{
					// The entry must be a Dictionary<int, WorkItemAssociation>, or the cast
					// throws.
					await ((ITfsClient)lease.Value).CheckInAsync(cancellationToken, GetRevisionItems(), GetComment(), (Dictionary<int, WorkItemAssociation>)SourceControlModel.kk5()["TfsAssociatedTasks"]);
				}
				else
				{
					await lease.Value.CheckInAsync(cancellationToken, GetRevisionItems(), GetComment());
				}
			}
			cancellationToken.ThrowIfCancellationRequested();
		}
	}
}
