using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// A connection to one repository and its working copy (RepositoryInfo.LocalFolder).
	/// </summary>
	public interface IVersionControlClient : IDisposable
	{
		IRepositoryInfo RepositoryInfo { get; }

		Task ConnectAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Makes the working copy's folder and fills it from the repository.
		/// </summary>
		Task InitializeLocalRepositoryAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Brings the working copy up to the repository's latest revision.
		/// </summary>
		Task GetLatestAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Makes the working copy's files writable before they are changed.
		/// </summary>
		Task CheckOutAsync(CancellationToken cancellationToken, IEnumerable<string> paths);

		/// <summary>
		/// Sends the working copy's changed items to the repository; returns the new revision.
		/// </summary>
		Task<string> CheckInAsync(CancellationToken cancellationToken, IList<IRevisionItem> revisionItems, string comment);

		/// <summary>
		/// Drops the working copy's changes that were not checked in.
		/// </summary>
		Task RevertAsync(CancellationToken cancellationToken);

		Task<IList<IRevision>> GetHistoryAsync(CancellationToken cancellationToken, string path);
	}
}
