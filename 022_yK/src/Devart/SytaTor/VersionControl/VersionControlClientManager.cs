/*
 * Caches one connected client per repository setting and hands it out under a per-entry lock.
 * LeaseClientAsync finds or adds the entry, waits on its semaphore, creates or reconnects the
 * client, and returns a lease whose Dispose releases the semaphore. CloseClientsAsync drops the
 * entry and disposes its client once any holder has let go.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Clients are keyed by kind, server, repository path and local folder; a lease holds the
	/// client's lock, so operations on one repository run one after the other.
	/// </summary>
	internal class VersionControlClientManager : IVersionControlClientManager
	{
		/// <summary>
		/// Keys compare ignoring case, so paths that differ only in letter case share one client.
		/// </summary>
		private readonly Dictionary<string, Entry> clients = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);

		private class Entry
		{
			public IVersionControlClient Client;

			public readonly SemaphoreSlim Lock = new SemaphoreSlim(1, 1);
		}

		private class Lease : ILease<IVersionControlClient>
		{
			private Entry entry;

			public Lease(Entry entry)
			{
				this.entry = entry;
			}

			public IVersionControlClient Value
			{
				get { return entry?.Client ?? throw new ObjectDisposedException(nameof(Lease)); }
			}

			public void Dispose()
			{
				// Swapping in null makes Dispose idempotent: a second call releases nothing, so
				// the semaphore, whose maximum is 1, is never over-released.
				Entry released = Interlocked.Exchange(ref entry, null);
				released?.Lock.Release();
			}
		}

		private static string GetKey(IRepositoryInfo info)
		{
			// A null part joins as empty; e.g. WorkingFolder with no server, path D:\db and folder
			// D:\db gives "WorkingFolder||D:\db|D:\db".
			return info.VersionControl + "|" + info.Server + "|" + info.RepositoryPath + "|" + info.LocalFolder;
		}

		private Entry GetEntry(IRepositoryInfo repositoryInfo)
		{
			lock (clients)
			{
				string key = GetKey(repositoryInfo);
				if (!clients.TryGetValue(key, out Entry entry))
				{
					entry = new Entry();
					clients.Add(key, entry);
				}
				return entry;
			}
		}

		private static async Task EnsureClientAsync(Entry entry, IRepositoryInfo repositoryInfo, bool reconnect, CancellationToken cancellationToken)
		{
			// The cached client is kept unless a reconnect is asked for. If connecting fails, the
			// entry is left with no client, so the next lease tries again.
			if (entry.Client != null && !reconnect)
				return;
			entry.Client?.Dispose();
			entry.Client = null;
			IVersionControlClient client = VersionControlFactory.CreateClient(repositoryInfo);
			try
			{
				await client.ConnectAsync(cancellationToken);
			}
			catch
			{
				client.Dispose();
				throw;
			}
			entry.Client = client;
		}

		public async Task<IVersionControlClient> GetClientAsync(IRepositoryInfo repositoryInfo, bool reconnect, CancellationToken cancellationToken)
		{
			using (ILease<IVersionControlClient> lease = await LeaseClientAsync(repositoryInfo, reconnect, cancellationToken))
				return lease.Value;
		}

		public async Task<ILease<IVersionControlClient>> LeaseClientAsync(IRepositoryInfo repositoryInfo, bool reconnect, CancellationToken cancellationToken)
		{
			Entry entry = GetEntry(repositoryInfo);
			await entry.Lock.WaitAsync(cancellationToken);
			try
			{
				await EnsureClientAsync(entry, repositoryInfo, reconnect, cancellationToken);
			}
			catch
			{
				// No lease exists yet to release the semaphore, so it is released here before
				// rethrowing.
				entry.Lock.Release();
				throw;
			}
			return new Lease(entry);
		}

		public async Task CloseClientsAsync(IRepositoryInfo repositoryInfo)
		{
			Entry entry;
			lock (clients)
			{
				string key = GetKey(repositoryInfo);
				if (!clients.TryGetValue(key, out entry))
					return;
				clients.Remove(key);
			}
			// Waiting here lets a current lease finish before the client is disposed. A lease
			// taken after the removal gets a fresh entry.
			await entry.Lock.WaitAsync();
			try
			{
				entry.Client?.Dispose();
				entry.Client = null;
			}
			finally
			{
				entry.Lock.Release();
			}
		}
	}
}
