namespace Devart.Shell
{
	/// <summary>
	/// A control the find window searches in: the target it hands the search to (itself or a child), the next one to
	/// go on with, and how many items it holds.
	/// </summary>
	public interface ITextSearchProvider
	{
		int ItemCount { get; }

		ITextSearchProvider NextTarget { get; }

		ITextSearchProvider SearchTarget { get; }
	}
}
