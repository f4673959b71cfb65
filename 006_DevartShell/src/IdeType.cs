namespace Devart.Shell
{
	/// <summary>
	/// The host the shell runs in.
	/// </summary>
	public enum IdeType
	{
		Standalone,
		VsPackage,
		Ssms
	}
}
