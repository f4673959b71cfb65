/*
 * Holds one chat message with fixed id, role, text and creation time, plus a private list of data
 * entries copied from the constructor array, where null gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;

namespace Devart.SytaTor.Copilot.History.LiteDB
{
	class HistoryMessage : IHistoryMessage
	{
		private readonly List<HistoryMessageData> data;

		internal HistoryMessage(Guid id, string role, string message, DateTime created, MessageQuality quality,
			HistoryMessageData[] data, bool storable)
		{
			Id = id;
			Role = role;
			Message = message;
			CreatedAt = created;
			Quality = quality;
			Storable = storable;

			// need define data collection type
			this.data = data == null ? new List<HistoryMessageData>() : new List<HistoryMessageData>(data);
		}

		public Guid Id { get; }

		public string Role { get; }

		public string Message { get; }

		public DateTime CreatedAt { get; }

		/// <summary>
		/// Returns a new array on each call, so editing it does not change the message; use AddData
		/// instead.
		/// </summary>
		public HistoryMessageData[] Data => data.ToArray();

		/// <summary>
		/// Not written to the database; HistorySession hides messages with false here while a save
		/// is running.
		/// </summary>
		[BsonIgnore]
		public bool Storable { get; }

		public MessageQuality Quality { get; internal set; }

		public HistoryMessageData GetData(string type)
		{
			return data.FirstOrDefault(d => d.Type == type);
		}

		public void AddData(HistoryMessageData data)
		{
			this.data.Add(data);
		}
	}
}
