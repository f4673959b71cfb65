namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a comparison side reads from. The other names are the spellings the callers use for the
	/// same kinds.
	/// </summary>
	[System.Flags]
	public enum StorageTypes
	{
		None = 0,
		Database = 1,
		Snapshot = 2,
		ScriptsFolder = 4,
		SourceControl = 8,
		Project = 16,
		Backup = 32,
		VersionedSnapshot = 64,
		Datasource = 128,
		Xml = 256,
		Csv = 512,
		History = 1024,
		PreStaging = 2048,
		StatefulStaging = 4096,
		// A single script file, which the comparison wizards list apart from a scripts folder.
		ScriptFile = 8192,

		DatabaseConnection = Database,
		Connection = Database,
		ActiveDatabase = Database,
		DatabaseSchema = Database,
		DbSchema = Database,
		ScriptFolder = ScriptsFolder,
		MySqlScriptsFolder = ScriptsFolder,
		Folder = ScriptsFolder,
		Scripts = ScriptsFolder,
		FileStorage = Snapshot,
		File = Snapshot,
		DataFile = Snapshot,
		SourceControlRepository = SourceControl,
		DBProject = Project,
		DatasourceObject = Datasource,
		XMLFiles = Xml,
		CSVFiles = Csv,
	}
}
