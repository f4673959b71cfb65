namespace Devart.Shell
{
	/// <summary>
	/// What to find: the pattern and the options (case-sensitive...), and the text a replace puts in its place.
	/// </summary>
	public interface IFindReplaceParameters
	{
		string Pattern { get; }

		FindReplaceOptions Options { get; }

		string ReplaceWith { get; }
	}
}
