using System.Collections.Generic;

namespace Devart.SytaTor.Compare.MetadataProviders
{
	/// <summary>
	/// A comparison side read from a snapshot file: the file and what it tells of the server it was taken from. The
	/// engine reads no snapshot format yet, so a kind of snapshot derives from this class to read its objects.
	/// </summary>
	public abstract class SnapshotMetadataProvider : IMetadataProvider
	{
		protected SnapshotMetadataProvider(string snapshotPath)
		{
			SnapshotPath = snapshotPath;
			SnapshotInfo = new SnapshotInfo();
		}

		public string SnapshotPath { get; }

		public SnapshotInfo SnapshotInfo { get; }

		public StorageTypes Type
		{
			get { return StorageTypes.Snapshot; }
		}

		public string SchemaName
		{
			get { return SnapshotInfo.DatabaseName; }
		}

		public abstract IServerInformation ServerInformation { get; }

		public bool IsOpen { get; private set; }

		public void Open()
		{
			IsOpen = true;
		}

		public void Close()
		{
			IsOpen = false;
		}

		public abstract IList<SchemaObjectDefinition> GetObjects();
	}
}
