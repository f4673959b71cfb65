/*
 * A tool offered to the model: its name, description and parameters, serialized as they are.
 */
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
