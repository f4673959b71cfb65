namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a comparison side reads from. The other names are the spellings the callers use for the
	/// same kinds.
	/// </summary>
	public enum StorageTypes
	{
		None = 0,
		Database = 1,
		Snapshot = 2,
		ScriptsFolder = 3,
		SourceControl = 4,
		Project = 5,
		Backup = 6,
		VersionedSnapshot = 7,
		Datasource = 8,
		Xml = 9,
		Csv = 10,
		History = 11,
		PreStaging = 12,
		StatefulStaging = 13,

		DatabaseConnection = Database,
		Connection = Database,
		ActiveDatabase = Database,
		DatabaseSchema = Database,
		DbSchema = Database,
		ScriptFolder = ScriptsFolder,
		MySqlScriptsFolder = ScriptsFolder,
		Folder = ScriptsFolder,
		Scripts = ScriptsFolder,
		ScriptFile = ScriptsFolder,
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
