namespace Devart.SytaTor
{
	/// <summary>
	/// How a run ended.
	/// </summary>
	public enum ExecutionStatus
	{
		Succeed,
		Error,
		Cancel,
		Warning,
		Disconnect
	}
}
