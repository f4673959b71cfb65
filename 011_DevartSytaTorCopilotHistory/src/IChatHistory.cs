using System;
using System.Collections.Generic;

namespace Devart.SytaTor.Copilot.History
{
	/// <summary>
	/// Provides an interface for the storage of chat history
	/// </summary>
	public interface IChatHistory : IDisposable
	{
		/// <summary>
		/// Opens a file
		/// </summary>
		ChatHistoryStatus Open();

		/// <summary>
		/// Closes an opened file
		/// </summary>
		void Close();

		/// <summary>
		/// Gets all sessions
		/// </summary>
		IEnumerable<IHistorySession> ChatSessions {
			// Every call reads the sessions from the store again.
			get;
		}

		/// <summary>
		/// Creates a new chat session saved to the file
		/// </summary>
		/// <param name="name">Session name</param>
		IHistorySession CreateChatSession(string name);

		/// <summary>
		/// Delete a chat session without restoring it
		/// </summary>
		/// <param name="id">Session ID</param>
		bool DeleteChatSession(Guid id);

		/// <summary>
		/// Loads a chat session by a GUID
		/// </summary>
		/// <param name="id">Session ID</param>
		IHistorySession LoadChatSession(Guid id);

		/// <summary>
		/// Saves a chat session to the file
		/// </summary>
		/// <param name="session">Savable session</param>
		/// <param name="withMessages">If true - messages will be saved to a file</param>
		void SaveChatSession(IHistorySession session, bool withMessages = true);
	}

	/// <summary>
	/// Describes chat history file statuses
	/// </summary>
	public enum ChatHistoryStatus
	{
		/// <summary>
		/// File is valid can opened
		/// </summary>
		Valid,

		/// <summary>
		/// File is corrupted and will try be repaired
		/// </summary>
		Corrupted,

		/// <summary>
		/// File was been repaired
		/// </summary>
		Repaired,

		/// <summary>
		/// File is busy by another service
		/// </summary>
		FileIsNotReady,

		/// <summary>
		/// Invalid file access rules
		/// </summary>
		UnauthorizedAccess,

		/// <summary>
		/// The file could not be opened for another reason
		/// </summary>
		Unknown,

		/// <summary>
		/// The name the assistant's model gives to UnauthorizedAccess
		/// </summary>
		Unauthorized = UnauthorizedAccess,

		/// <summary>
		/// The name the assistant's model gives to FileIsNotReady
		/// </summary>
		Locked = FileIsNotReady
	}
}
