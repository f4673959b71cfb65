namespace SourceControlOperations
{
	/// <summary>
	/// Where a task reads or writes; None is the last member.
	/// </summary>
	internal enum SourceControlLocation
	{
		Database,
		DatabaseFolder,
		SourceFolder,
		None
	}
}
