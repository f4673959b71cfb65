namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Picks how the script a synchronization wrote is opened, by the kind of synchronization.
	/// </summary>
	public interface ISynchronizationFileOpenFactory
	{
		ISynchronizationFileOpenStrategy CreateFileOpenStrategy(SynchronizeType type);
	}
}
