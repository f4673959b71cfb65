using Devart.Shell;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The services source control shares across providers: one version-control client manager for
	/// the program.
	/// </summary>
	[IocRegistration(Feature = "SourceControl")]
	public class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.RegisterSingletone<VersionControlClientManager, IVersionControlClientManager>();
		}
	}
}
