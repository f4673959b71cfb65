namespace SourceControlOperations
{
	/// <summary>
	/// Operations that can run on a document; None is the last member and means no operation.
	/// </summary>
	internal enum SourceControlOperation
	{
		Refresh,
		GetLatest,
		Commit,
		Undo,
		Revert,
		GetDependencies,
		UpdateDf,
		CleanDf,
		None
	}
}
