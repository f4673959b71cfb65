namespace Devart.SytaTor.Progress
{
	/// <summary>
	/// Work that reports to the progress it is given.
	/// </summary>
	public interface IProgressNotifier
	{
		IProgress Progress { get; set; }
	}
}
