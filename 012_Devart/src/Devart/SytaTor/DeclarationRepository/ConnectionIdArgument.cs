namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The provider and scope moniker a resolver is made for.
	/// </summary>
	public class ConnectionIdArgument
	{
		public ConnectionIdArgument(string providerId, string scopeMoniker)
		{
			ProviderId = providerId;
			ScopeMoniker = scopeMoniker;
		}

		public string ProviderId { get; }

		public string ScopeMoniker { get; }
	}
}
