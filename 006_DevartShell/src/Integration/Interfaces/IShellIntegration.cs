namespace Devart.Shell.Integration.Interfaces
{
	/// <summary>
	/// What the shell hands a module when it attaches it.
	/// </summary>
	public interface IShellIntegration
	{
		ICommandsIntegration Commands { get; }

		IServicesIntegration Services { get; }
	}
}
