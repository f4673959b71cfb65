namespace Devart.Shell.Studio
{
	/// <summary>
	/// What the studio restores of the last session at its start: nothing, the projects, or the projects and documents.
	/// </summary>
	public enum RestoredScope
	{
		None,
		Projects,
		All
	}
}
