namespace SourceControlActions
{
	/// <summary>
	/// How the last operation of the source-control document ended.
	/// </summary>
	internal enum OperationResult
	{
		Success,
		Failed,
		Canceled
	}
}
