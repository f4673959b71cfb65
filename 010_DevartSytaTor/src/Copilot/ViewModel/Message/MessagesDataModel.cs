/*
 * Keeps chat messages in order and pairs each AI message with the most recent user message added
 * before it; the pair is null if none was added. Bulk add and remove throw, so every message
 * passes through the pairing in Add.
 */
using System.Collections.Generic;
using Devart.ComponentModel.Data;

namespace Devart.SytaTor.Copilot.ViewModel.Message
{
	public class MessagesDataModel : DataModel<MessageViewModel>
	{
		private MessageViewModel _lastUserMessage;

		public override void Add(MessageViewModel toAdd)
		{
			if (toAdd is UserMessageViewModel)
			{
				_lastUserMessage = toAdd;
			}
			else if (toAdd is AiMessageViewModel info)
			{
				info.UserMessage = _lastUserMessage;
			}
			base.Add(toAdd);
		}

		public override void Add(IEnumerable<MessageViewModel> toAdd)
		{
			throw new System.NotSupportedException();
		}

		public override void Remove(IEnumerable<MessageViewModel> toRemove)
		{
			throw new System.NotSupportedException();
		}
	}
}
