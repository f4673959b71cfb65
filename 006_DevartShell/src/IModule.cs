namespace Devart.Shell
{
	/// <summary>
	/// A module the shell attaches by itself, without the integration object: Attach when the shell has loaded the
	/// modules, Detach when it closes.
	/// </summary>
	public interface IModule
	{
		void Attach();

		void Detach();
	}
}
