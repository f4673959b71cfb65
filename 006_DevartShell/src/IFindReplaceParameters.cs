namespace Devart.Shell
{
	/// <summary>
	/// What to find: the pattern and the options (case-sensitive...).
	/// </summary>
	public interface IFindReplaceParameters
	{
		string Pattern { get; }

		FindReplaceOptions Options { get; }
	}
}
