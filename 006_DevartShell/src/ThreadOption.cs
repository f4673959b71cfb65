/*
 * The threads a call can run on; Publisher is another name for PublisherThread.
 */
namespace Devart.Shell
{
	public enum ThreadOption
	{
		PublisherThread,
		UIThread,
		BackgroundThread,
		Publisher = PublisherThread
	}
}
