using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Keeps one connected client per repository for the whole program.
	/// </summary>
	public interface IVersionControlClientManager
	{
		/// <summary>
		/// The repository's client, connected; made when there is none yet (or when reconnect is asked).
		/// </summary>
		Task<IVersionControlClient> GetClientAsync(IRepositoryInfo repositoryInfo, bool reconnect, CancellationToken cancellationToken);

		/// <summary>
		/// Lends the repository's client for one operation; no other operation gets it until the
		/// lease is disposed.
		/// </summary>
		Task<ILease<IVersionControlClient>> LeaseClientAsync(IRepositoryInfo repositoryInfo, bool reconnect, CancellationToken cancellationToken);

		/// <summary>
		/// Closes and forgets the repository's client.
		/// </summary>
		Task CloseClientsAsync(IRepositoryInfo repositoryInfo);
	}
}
