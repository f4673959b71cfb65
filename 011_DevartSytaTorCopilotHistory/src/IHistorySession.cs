using System;

namespace Devart.SytaTor.Copilot.History
{
	/// <summary>
	/// An object of a chat session that can be saved to a file
	/// </summary>
	public interface IHistorySession
	{
		/// <summary>
		/// Session unique ID
		/// </summary>
		Guid Id {
			get;
		}

		/// <summary>
		/// Session name
		/// </summary>
		string Name {
			get;
			set;
		}

		/// <summary>
		/// Session last change date and time
		/// </summary>
		DateTime ModifiedDate {
			get;
		}

		/// <summary>
		/// All chat messages
		/// </summary>
		IHistoryMessage[] Messages {
			get;
		}

		/// <summary>
		/// Additional session parameters
		/// </summary>
		IHistorySessionMetadata Metadata {
			get;
		}

		/// <summary>
		/// Updates a date of a session last changes
		/// </summary>
		void UpdateModifiedDate();

		/// <summary>
		/// Adds a new message to a chat session
		/// </summary>
		/// <param name="role">Sender role ("user" or "assistant")</param>
		/// <param name="message">Message text</param>
		/// <param name="data">Additional message data</param>
		/// <param name="storable">
		/// If true, the message will be saved to the disk when session will saved
		/// </param>
		/// <returns>Created message object</returns>
		IHistoryMessage AddMessage(string role, string message, HistoryMessageData[] data, bool storable);

		/// <summary>
		/// Deletes a message from a chat session
		/// </summary>
		/// <param name="id">Message ID</param>
		void RemoveMessage(Guid id);

		/// <summary>
		/// Updates the connection ID and database name in the session metadata
		/// </summary>
		/// <param name="id">Connection ID</param>
		/// <param name="database">Database name</param>
		void UpdateMetadata(Guid id, string database);

		/// <summary>
		/// Updates a message in a chat
		/// </summary>
		/// <param name="messageId">Message ID</param>
		/// <param name="quality">Message quality assessment</param>
		void UpdateMessage(Guid messageId, MessageQuality quality);
	}
}
