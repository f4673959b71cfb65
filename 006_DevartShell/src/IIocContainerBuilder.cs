namespace Devart.Shell
{
	/// <summary>
	/// Registers implementations in the shell's container: Register makes a new instance for each resolve, RegisterSingletone one shared instance.
	/// </summary>
	public interface IIocContainerBuilder
	{
		void Register<TImplementation, TService>() where TImplementation : TService;

		void Register<TImplementation, TService>(string name) where TImplementation : TService;

		void RegisterSingletone<TImplementation, TService>() where TImplementation : TService;

		void RegisterSingletone<TImplementation, TService>(string name) where TImplementation : TService;

		void RegisterInstance<TService>(TService instance);
	}
}
