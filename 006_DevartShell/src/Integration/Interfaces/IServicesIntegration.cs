/*
 * Contract for registering a service by implementation type or by an existing instance.
 */
namespace Devart.Shell.Integration.Interfaces
{
	public interface IServicesIntegration
	{
		void RegisterService<TInterface, TService>();

		void RegisterService<TInterface>(object instance);
	}
}
