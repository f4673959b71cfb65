// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a tool offered to the model.
using System.Collections.Generic;

namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class ChatTool
	{
		public string Name { get; set; }

		public string Description { get; set; }

		public IList<ChatToolParameter> Parameters { get; set; }
	}
}
