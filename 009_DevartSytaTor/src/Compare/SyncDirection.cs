namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Which side a synchronization changes: the target made like the source, or the other way round.
	/// </summary>
	public enum SyncDirection
	{
		SourceToTarget,
		TargetToSource
	}
}
