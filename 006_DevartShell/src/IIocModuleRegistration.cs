/*
 * A hook through which a module adds its registrations to a container builder.
 */
namespace Devart.Shell
{
	public interface IIocModuleRegistration
	{
		void Register(IIocContainerBuilder builder);
	}
}
