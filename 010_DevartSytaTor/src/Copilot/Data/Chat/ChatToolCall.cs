/*
 * One tool call made by the assistant: its id, tool name and argument text, fixed when it is
 * created.
 */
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
