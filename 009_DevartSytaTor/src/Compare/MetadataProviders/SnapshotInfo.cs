namespace Devart.SytaTor.Compare.MetadataProviders
{
	/// <summary>
	/// What a snapshot file tells of where it was taken: the server, its version and the database.
	/// </summary>
	public class SnapshotInfo
	{
		public string ServerName { get; set; }

		public string ServerVersion { get; set; }

		public string DatabaseName { get; set; }
	}
}
