namespace Devart.Shell
{
	/// <summary>
	/// The host the shell runs in.
	/// </summary>
	public enum IdeType
	{
		Standalone,
		VsPackage,
		Ssms,
		/// <summary>
		/// The studio's own window: the same as Standalone.
		/// </summary>
		Normal = Standalone,
		VisualStudio = VsPackage,
		/// <summary>
		/// The studio that hosts the tools (the comparison's menu entries): the standalone shell.
		/// </summary>
		DevartStudio = Standalone,
		SSMS = Ssms
	}
}
