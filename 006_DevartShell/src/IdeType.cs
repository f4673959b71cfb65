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
		VsIde = VsPackage,
		Visual_Studio = VsPackage,
		/// <summary>
		/// The studio that hosts the tools (the comparison's menu entries): the standalone shell.
		/// </summary>
		DevartStudio = Standalone,
		SSMS = Ssms,
		/// <summary>
		/// The studio's own window, as the listeners name it: the same as Standalone.
		/// </summary>
		FullShell = Standalone,
		/// <summary>
		/// Integrated into another program's shell: option pages of their own are not shown there.
		/// </summary>
		ShellIntegrated,
		VisualStudio2012,
		VisualStudio2013,
		SqlServerManagementStudio = Ssms,
		VisualStudioF1Help = VsPackage,
		/// <summary>
		/// The standalone Eclipse-based shell.
		/// </summary>
		EclipseStandalone
	}
}
