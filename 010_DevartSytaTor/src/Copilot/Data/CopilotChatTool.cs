/*
 * Base class for chat tools that holds the fixed name, description and parameter list that a tool
 * exposes through ICopilotChatTool. Subclasses supply only CallAsync, which runs the tool with the
 * parameters the chat supplies.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Data
{
	public abstract class CopilotChatTool: ICopilotChatTool
	{
		readonly string _name;
		readonly string _description;
		readonly IList<ChatToolParameter> _parameters;

		public CopilotChatTool(string name, string description, params ChatToolParameter[] parameters)
		{
			_name = name;
			_description = description;
			// The params array is kept as it is, so a caller that passes its own array shares it
			// with the tool.
			_parameters = parameters;
		}

		public string Name => _name;

		public string Description => _description;

		public IList<ChatToolParameter> Parameters => _parameters;

		public abstract Task<ToolCallResult> CallAsync(ParametersMap parameters, CancellationToken cancellationToken);
	}
}
