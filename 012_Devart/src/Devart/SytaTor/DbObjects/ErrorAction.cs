namespace Devart.SytaTor.DbObjects
{
	public enum ErrorAction
	{
		Abort,
		Retry,
		Ignore
	}
}
