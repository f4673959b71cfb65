using System.Collections.Generic;
using Devart.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.Copilot.Data
{
	/// <summary>
	/// Provides the shared context required to create Copilot chat tools.
	/// </summary>
	public sealed class CopilotContext
	{
		readonly IIocContainer _container;
		readonly UserModel _user;
		readonly CopilotSessionMetadataModel _metadata;

		/// <summary>
		/// Initializes a new instance of the <see cref="CopilotContext"/> class.
		/// </summary>
		/// <param name="container">The container used to resolve services.</param>
		/// <param name="metadata">The metadata model for the current session.</param>
		/// <param name="user">The current user context.</param>
		public CopilotContext(IIocContainer container, CopilotSessionMetadataModel metadata, UserModel user)
		{
			_container = Argument.VerifyNotNull(container, nameof(container));
			_metadata = Argument.VerifyNotNull(metadata, nameof(metadata));
			// The user is not checked for null, but completion results call User members, so a
			// context used for completions needs a user.
			_user = user;
		}

		/// <summary>
		/// Gets the current user context.
		/// </summary>
		public UserModel User => _user;

		/// <summary>
		/// Gets the metadata model for the current session.
		/// </summary>
		public CopilotSessionMetadataModel Metadata => _metadata;

		/// <summary>
		/// Creates chat tools available for the current context.
		/// </summary>
		/// <returns>A sequence of chat tools.</returns>
		public IEnumerable<ICopilotChatTool> CreateTools()
		{
			// The provider is resolved on every call, so each call may return new tool instances
			// built against this context.
			return _container.Resolve<ICopilotToolsProvider>().GetTools(this);
		}
	}
}
