/*
 * Every operation on this client throws a VersionControlException that names the repository's
 * version-control type. Construction succeeds, and only the calls fail.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Stand-in for the clients of the server-based systems (TFS and Azure DevOps, Vault, DBVC):
	/// their client libraries can't be had here, so every operation refuses with
	/// VersionControlException.
	/// </summary>
	internal class UnavailableVersionControlClient : VersionControlClientBase
	{
		public UnavailableVersionControlClient(IRepositoryInfo repositoryInfo)
			: base(repositoryInfo)
		{
		}

		private VersionControlException Refuse()
		{
			// The name comes from GetVersionControlTypeDisplayName, so a TFSOnline repository
			// gives "The Azure DevOps Services client is not available."
			return new VersionControlException("The " + VersionControlUtils.GetVersionControlTypeDisplayName(RepositoryInfo.VersionControl) + " client is not available.");
		}

		public override Task ConnectAsync(CancellationToken cancellationToken)
		{
			// These methods are not async, so the exception is thrown straight at the call instead
			// of being stored in a faulted Task. Callers see it before any await.
			throw Refuse();
		}

		public override Task InitializeLocalRepositoryAsync(CancellationToken cancellationToken)
		{
			throw Refuse();
		}

		public override Task GetLatestAsync(CancellationToken cancellationToken)
		{
			throw Refuse();
		}

		public override Task CheckOutAsync(CancellationToken cancellationToken, IEnumerable<string> paths)
		{
			throw Refuse();
		}

		public override Task<string> CheckInAsync(CancellationToken cancellationToken, IList<IRevisionItem> revisionItems, string comment)
		{
			throw Refuse();
		}

		public override Task RevertAsync(CancellationToken cancellationToken)
		{
			throw Refuse();
		}

		public override Task<IList<IRevision>> GetHistoryAsync(CancellationToken cancellationToken, string path)
		{
			throw Refuse();
		}
	}
}
