/*
 * Registers FindReplaceController as the single shared IFindReplaceController in the service
 * container.
 */
using Devart.Shell;

namespace Devart.SytaTor.Shell
{
	[IocRegistration]
	class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			ServiceManager.Container.RegisterSingletone<FindReplaceController, IFindReplaceController>();
		}
	}
}
