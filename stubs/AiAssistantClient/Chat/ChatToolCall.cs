// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a complete tool call the model asked for; arguments are a JSON object.
namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class ChatToolCall
	{
		public ChatToolCall(string id, string toolName, string toolArguments)
		{
			Id = id;
			ToolName = toolName;
			ToolArguments = toolArguments;
		}

		public string Id { get; }

		public string ToolName { get; }

		public string ToolArguments { get; }
	}
}
