namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Where a synchronization script goes: run on the target, saved to a file, or opened in an
	/// editor. The other names are the spellings the callers use for the same choices.
	/// </summary>
	public enum SynchronizeType
	{
		NoSynchronization = 0,
		ExecuteAgainstServer = 1,
		SaveToFile = 2,
		OpenScriptInEditor = 3,
		Commit = 4,
		ForeignToStaging = 5,
		StagingToTarget = 6,

		ExecuteToDatabase = ExecuteAgainstServer,
		ToDatabase = ExecuteAgainstServer,
		SynchronizeDatabase = ExecuteAgainstServer,
		Synchronize = ExecuteAgainstServer,
		Database = ExecuteAgainstServer,
		Live = ExecuteAgainstServer,
		Update = ExecuteAgainstServer,
		Single = ExecuteAgainstServer,
		File = SaveToFile,
		SaveScript = SaveToFile,
		Script = SaveToFile,
		Edit = SaveToFile,
		DatabaseToDdl = SaveToFile,
		Snapshot = SaveToFile,
		OpenScript = OpenScriptInEditor,
		Editor = OpenScriptInEditor,
		GenerateScript = OpenScriptInEditor,
		ComparisonResultSynchronization = OpenScriptInEditor,
	}
}
