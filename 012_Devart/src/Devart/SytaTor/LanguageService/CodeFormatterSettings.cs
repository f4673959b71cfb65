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

		public CodeFormatterSettings(IIocContainer container)
			: this(container, null)
		{
		}

		public IIocContainer Container { get; }

		/// <summary>
		/// Double quotes enclose names (ANSI_QUOTES), not strings.
		/// </summary>
		public bool AnsiQuotes { get; set; }

		public IServerInformation ServerInformation { get; }
	}
}
