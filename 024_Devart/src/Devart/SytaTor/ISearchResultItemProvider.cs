namespace Devart.SytaTor
{
	/// <summary>
	/// A server type's captions for the search result columns, and which result properties it shows.
	/// </summary>
	public interface ISearchResultItemProvider
	{
		string GetPropertyDisplayName(string name);

		bool IsBindableProperty(string name);

		string DatabasesCaptionText { get; }
	}
}
