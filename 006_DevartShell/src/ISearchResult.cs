namespace Devart.Shell
{
	/// <summary>
	/// One match of a find-all: the document it is in.
	/// </summary>
	public interface ISearchResult
	{
		string Moniker { get; }
	}
}
