// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a message of the conversation sent to the service; Role is the service's role name.
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Copilot.Data.Chat
{
	public abstract class ChatMessage
	{
		protected ChatMessage(string role, string text)
		{
			Role = role;
			Content = new List<ChatMessageContentPart>();
			if (text != null)
				Content.Add(ChatMessageContentPart.CreateTextPart(text));
		}

		public string Role { get; }

		public IList<ChatMessageContentPart> Content { get; }

		public string Text => string.Concat(Content.Select(p => p.Text));
	}
}
