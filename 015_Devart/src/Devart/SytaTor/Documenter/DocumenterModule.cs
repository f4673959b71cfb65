using Devart.Shell;

namespace Devart.SytaTor.Documenter
{
	/// <summary>
	/// A provider's documenter module: the documenter of that server type (its services, its .ddoc document factory and
	/// its command-line verb come with the provider's export module).
	/// </summary>
	public abstract class DocumenterModule : ModuleBase
	{
		protected DocumenterModule(string providerId)
		{
			ProviderId = providerId;
		}

		/// <summary>
		/// The provider id (Constants.MySqlProviderId): it picks the container of the provider's services.
		/// </summary>
		public string ProviderId { get; }
	}
}
