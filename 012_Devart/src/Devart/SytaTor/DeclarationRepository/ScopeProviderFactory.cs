using System;

namespace Devart.SytaTor.DeclarationRepository
{
	public class ScopeProviderFactory : IScopeProviderFactory
	{
		public IScopeProvider GetScopeProvider(string name, object settings)
		{
			if (name == nameof(ServerScopeProvider))
				return new ServerScopeProvider((ServerScopeSettings)settings);
			throw new NotSupportedException("Scope provider: " + name + " is not supported.");
		}
	}
}
