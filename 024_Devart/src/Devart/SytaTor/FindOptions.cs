namespace Devart.SytaTor
{
	/// <summary>
	/// How the search text is matched.
	/// </summary>
	public class FindOptions
	{
		public bool MatchCase { get; set; }

		public bool MatchWholeWord { get; set; }

		/// <summary>
		/// '*' and '?' in the text stand for any characters and one character.
		/// </summary>
		public bool UseWildCards { get; set; }

		/// <summary>
		/// When false, text inside comments of an object's script does not match.
		/// </summary>
		public bool SearchInComments { get; set; }

		/// <summary>
		/// When true, the owner list does not narrow the search.
		/// </summary>
		public bool CheckAllOwners { get; set; }

		/// <summary>
		/// Results are wanted as text (a command line's output) rather than for the search window.
		/// </summary>
		public bool OutputAsText { get; set; }
	}
}
