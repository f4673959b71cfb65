using System;

namespace Devart.SytaTor.Snapshot
{
	/// <summary>
	/// What a snapshot file says of the database it was taken from.
	/// </summary>
	public interface ISnapshotInfo
	{
		string DatabaseName { get; }

		string ServerName { get; }

		string ServerVersion { get; }

		DateTime Date { get; }

		Guid CategoryId { get; }
	}
}
