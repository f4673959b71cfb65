using System.Threading;
using Devart.Shell;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.Compare.MetadataProviders
{
	/// <summary>
	/// Brings a repository's local folder to the revision a comparison side reads. The clients get the head only, so
	/// another revision is refused.
	/// </summary>
	internal static class VersionControlFetcher
	{
		public static string Fetch(IRepositoryInfo repositoryInfo, string revisionId)
		{
			if (repositoryInfo == null)
				throw new VersionControlException("No repository is chosen.");
			if (!string.IsNullOrEmpty(revisionId))
				throw new VersionControlException(string.Format("Revision {0} of {1} can't be fetched: only the latest revision can.", revisionId, repositoryInfo.Name));
			IVersionControlClientManager manager = ServiceManager.Container.Resolve<IVersionControlClientManager>();
			using (ILease<IVersionControlClient> lease = manager.LeaseClientAsync(repositoryInfo, false, CancellationToken.None).GetAwaiter().GetResult())
				lease.Value.GetLatestAsync(CancellationToken.None).GetAwaiter().GetResult();
			return repositoryInfo.LocalFolder;
		}
	}
}
