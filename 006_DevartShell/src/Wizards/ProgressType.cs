namespace Devart.Shell.Wizards
{
	/// <summary>
	/// How a wizard's progress bar runs: by the percentage reported, or as a marquee while the length is unknown.
	/// </summary>
	public enum ProgressType
	{
		Plain,
		Marquee
	}
}
