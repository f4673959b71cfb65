using Devart.Shell;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The declaration repository of the connected servers, its scope providers, resolver and the script generator.
	/// </summary>
	[IocRegistration]
	public class DeclarationRepositoryIocRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.RegisterSingletone<ServerDeclarationRepository, IDeclarationRepository>();
			builder.RegisterSingletone<ScopeProviderFactory, IScopeProviderFactory>();
			builder.Register<DeclarationResolver, IDeclarationResolver>();
			builder.RegisterSingletone<SqlScriptGenerator, ISqlScriptGenerator>();
		}
	}
}
