/*
 * Base for version control clients. It holds the required repository settings and a connection
 * flag and leaves every operation to subclasses. TestConnectionAsync connects only while that flag
 * is false.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.VersionControl
{
	public abstract class VersionControlClientBase : IVersionControlClient
	{
		protected VersionControlClientBase(IRepositoryInfo repositoryInfo)
		{
			// A null repository is rejected here, so subclasses can rely on RepositoryInfo being
			// set.
			RepositoryInfo = repositoryInfo ?? throw new ArgumentNullException(nameof(repositoryInfo));
		}

		public IRepositoryInfo RepositoryInfo { get; }

		/// <summary>
		/// Only subclasses set this; the base never sets it to true, and Dispose clears it.
		/// </summary>
		public bool IsConnected { get; protected set; }

		public abstract Task ConnectAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Connects when not connected yet; a repository that can't be reached throws
		/// VersionControlException.
		/// </summary>
		public virtual async Task TestConnectionAsync(CancellationToken cancellationToken)
		{
			if (!IsConnected)
				await ConnectAsync(cancellationToken);
		}

		public abstract Task InitializeLocalRepositoryAsync(CancellationToken cancellationToken);

		public abstract Task GetLatestAsync(CancellationToken cancellationToken);

		public abstract Task CheckOutAsync(CancellationToken cancellationToken, IEnumerable<string> paths);

		public abstract Task<string> CheckInAsync(CancellationToken cancellationToken, IList<IRevisionItem> revisionItems, string comment);

		public abstract Task RevertAsync(CancellationToken cancellationToken);

		public abstract Task<IList<IRevision>> GetHistoryAsync(CancellationToken cancellationToken, string path);

		public virtual void Dispose()
		{
			// Once the flag is cleared, a later TestConnectionAsync on this object calls
			// ConnectAsync again.
			IsConnected = false;
		}
	}
}
