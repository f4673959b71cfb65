using Devart.Shell;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The services source control shares across providers: one version-control client manager,
	/// one repository list and one link store (the source-control service) for the program, the
	/// repository editor and the repository box of a comparison side.
	/// </summary>
	[IocRegistration(Feature = "SourceControl")]
	public class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.RegisterSingletone<VersionControlClientManager, IVersionControlClientManager>();
			builder.RegisterSingletone<VersionControlService, IVersionControlService>();
			builder.Register<RepositoryEditorForm, IRepositoryEditorForm>();
			builder.Register<VersionControlSelector, Devart.SytaTor.Controls.IVersionControlSelector>();
			builder.RegisterSingletone<SourceControlActions.SourceControlService, ISourceControlService>();
		}
	}
}
