/*
 * Collects chat messages for one history session and writes them in one batch. AddMessage and
 * Remove update both the caller's session list and a private pending list. Save then adds the
 * pending messages to the session and saves the session through the history.
 */
namespace Devart.SytaTor.Copilot.Data
{
	using Devart.SytaTor.Copilot.History;
	using System.Collections.Generic;

	public sealed class SessionUnitOfWork
	{
		private readonly IChatHistory                  history;
		private readonly IHistorySession               session;
		private readonly IList<CopilotMessageModel> pendingMessages;
		private readonly IList<CopilotMessageModel> sessionMessages;

		public SessionUnitOfWork(IChatHistory history, IHistorySession session, IList<CopilotMessageModel> sessionMessages)
		{
			this.history = history;
			this.session  = session;
			this.sessionMessages = sessionMessages;
			pendingMessages   = new List<CopilotMessageModel>();
		}

		public void AddMessage(CopilotMessageModel messageModel)
		{
			pendingMessages.Add(messageModel);
			sessionMessages.Add(messageModel);
		}

		public void Remove(CopilotMessageModel messageModel)
		{
			pendingMessages.Remove(messageModel);
			sessionMessages.Remove(messageModel);
		}

		/// <summary>
		/// The pending list is not cleared here, so calling Save again adds the same messages to
		/// the session again.
		/// </summary>
		public void Save()
		{
			for (int i = 0; i < pendingMessages.Count; i++)
			{
				CopilotMessageModel copilotMessageModel = pendingMessages[i];
				// Each message is re-initialised from the entry the session returns for it.
				copilotMessageModel.InitFromHistory(session.AddMessage(copilotMessageModel.Role, copilotMessageModel.Message, copilotMessageModel.Data, copilotMessageModel.Storable));
			}
			history.SaveChatSession(session, true);
		}
	}
}
