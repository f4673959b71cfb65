/*
 * Base of all chat messages: a fixed role and a list of text parts. A null text adds no part, and
 * Text joins all parts, so it is empty in that case.
 */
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
