using System;

namespace Devart.SytaTor.Copilot.History
{
	/// <summary>
	/// An object of a chat message
	/// </summary>
	public interface IHistoryMessage
	{
		/// <summary>
		/// Unique message ID
		/// </summary>
		Guid Id {
			get;
		}

		/// <summary>
		/// Message sender role ("user" or "assistant")
		/// </summary>
		string Role {
			get;
		}

		/// <summary>
		/// Message text
		/// </summary>
		string Message {
			get;
		}

		/// <summary>
		/// The time the message was added, taken from local time.
		/// </summary>
		DateTime CreatedAt {
			get;
		}

		/// <summary>
		/// Message quality assessment
		/// </summary>
		MessageQuality Quality {
			get;
		}

		/// <summary>
		/// List of additional parameters that are part of a chat message.
		/// </summary>
		HistoryMessageData[] Data {
			get;
		}

		/// <summary>
		/// Returns <see cref="HistoryMessageData"/> by its type
		/// </summary>
		/// <param name="type">Message <see cref="HistoryMessageData.Type"/></param>
		/// <returns>
		/// <see cref="HistoryMessageData"/> of the first occurrence with this type.
		/// </returns>
		HistoryMessageData GetData(string type);

		/// <summary>
		/// Adds data to existing messages
		/// </summary>
		/// <param name="data">Additional message data</param>
		void AddData(HistoryMessageData data);
	}

	/// <summary>
	/// Message quality assessment
	/// </summary>
	public enum MessageQuality
	{
		/// <summary>
		/// Message is not rated
		/// </summary>
		None,

		/// <summary>
		/// Message is good
		/// </summary>
		Good,

		/// <summary>
		/// Message is bad
		/// </summary>
		Bad
	}
}
