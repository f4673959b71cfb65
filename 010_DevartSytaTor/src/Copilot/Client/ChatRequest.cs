/*
 * Carries one chat call: conversation id, product, assistant, the message history and the tools
 * offered, which CopilotChatClient turns into JSON.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Client
{
	public class ChatRequest
	{
		public Guid ConversationId { get; set; }

		public string ProductName { get; set; }

		public string Assistant { get; set; }

		public ChatMessage[] Messages { get; set; }

		public IList<ChatTool> Tools { get; set; }
	}
}
