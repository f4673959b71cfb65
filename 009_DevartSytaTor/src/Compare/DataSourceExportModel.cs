namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What the export dialog writes: its source (a connection's database, a snapshot file or a scripts folder), its
	/// destination (a scripts folder or a snapshot file) and how. SourcePath is the path of the source chosen.
	/// </summary>
	public class DataSourceExportModel
	{
		public StorageTypes SourceType { get; set; }

		public IDataConnectionSupport Connection { get; set; }

		public string Database { get; set; }

		public string SourceSnapshotPath { get; set; }

		public string SourceFolderPath { get; set; }

		public string SourcePath
		{
			get { return SourceType == StorageTypes.Snapshot ? SourceSnapshotPath : SourceFolderPath; }
		}

		public StorageTypes DestinationType { get; set; }

		public string DestinationPath { get; set; }

		public bool DecryptObjects { get; set; }

		public bool IncludeData { get; set; }

		public bool CompressSnapshot { get; set; }
	}
}
