namespace Devart.Shell
{
	/// <summary>
	/// The shell's find and replace: the text looked for, and the search in the control the user works in.
	/// </summary>
	public interface IFindReplaceController
	{
		string Pattern { get; set; }

		FindReplaceOptions Options { get; set; }

		/// <summary>
		/// Shows the Find and Replace window.
		/// </summary>
		void ShowFindReplace();

		/// <summary>
		/// Finds the next match of Pattern in the searchable control that has the focus; false when there is none.
		/// </summary>
		bool FindNext();
	}
}
