namespace Devart.Shell
{
	/// <summary>
	/// The matches a find-all collects.
	/// </summary>
	public interface ISearchResultSet
	{
		void Add(ISearchResult result);
	}
}
