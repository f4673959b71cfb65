namespace Devart.SytaTor.DeclarationRepository
{
	public interface IScopeProviderFactory
	{
		/// <summary>
		/// The provider of the given name ("ServerScopeProvider") made with its settings.
		/// </summary>
		IScopeProvider GetScopeProvider(string name, object settings);
	}
}
