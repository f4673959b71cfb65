/*
 * A plain settable record of a snapshot's database, server, server version, date and category.
 */
using System;

namespace Devart.SytaTor.Snapshot
{
	public class SnapshotInfo : ISnapshotInfo
	{
		public string DatabaseName { get; set; }

		public string ServerName { get; set; }

		public string ServerVersion { get; set; }

		public DateTime Date { get; set; }

		public Guid CategoryId { get; set; }
	}
}
