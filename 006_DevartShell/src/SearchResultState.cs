namespace Devart.Shell
{
	/// <summary>
	/// Whether a find-all match still stands where it was found.
	/// </summary>
	public enum SearchResultState
	{
		/// <summary>
		/// The match is where it was found.
		/// </summary>
		Actual,

		/// <summary>
		/// The text changed since: the match may have moved or gone.
		/// </summary>
		Outdated
	}
}
