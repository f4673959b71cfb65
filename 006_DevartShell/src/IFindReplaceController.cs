namespace Devart.Shell
{
	/// <summary>
	/// The shell's find and replace: the text looked for, and the search in the control the user works in.
	/// </summary>
	public interface IFindReplaceController
	{
		string Pattern { get; set; }

		FindReplaceOptions Options { get; set; }

		string ReplaceWith { get; set; }

		/// <summary>
		/// The searchable control the search goes to: the one the user works in, else the one of the document active
		/// last; null with none.
		/// </summary>
		ISearchable Target { get; }

		/// <summary>
		/// Shows the Find and Replace window.
		/// </summary>
		void ShowFindReplace();

		/// <summary>
		/// Finds the next match of Pattern in Target; false when there is none.
		/// </summary>
		bool FindNext();

		/// <summary>
		/// Adds every match of Pattern in Target to results; false when there is none.
		/// </summary>
		bool FindAll(ISearchResultSet results);
	}
}
