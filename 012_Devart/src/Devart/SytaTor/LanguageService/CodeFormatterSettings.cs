using Devart.Shell;

namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// What a formatting needs to know: the server type's services and the server.
	/// </summary>
	public class CodeFormatterSettings
	{
		public CodeFormatterSettings(IIocContainer container, IServerInformation serverInformation)
		{
			Container = container;
			ServerInformation = serverInformation;
		}

		public IIocContainer Container { get; }

		public IServerInformation ServerInformation { get; }
	}
}
