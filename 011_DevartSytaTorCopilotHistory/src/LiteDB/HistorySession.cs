/*
 * Keeps a chat session's id, name, modification time, metadata and messages in insertion order.
 * BeginCommit and EndCommit raise and lower a counter, and while it is above zero Messages returns
 * only storable messages, so a save stores just those. Every BeginCommit needs a matching
 * EndCommit, or non-storable messages stay hidden from every later reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Copilot.History.LiteDB
{
	class HistorySession : IHistorySession
	{
		private readonly List<HistoryMessage> messages;
		private readonly HistorySessionMetadata metadata;

		private int commitCount = 0;

		public HistorySession(string name)
		{
			Id = Guid.NewGuid();
			Name = name;
			ModifiedDate = DateTime.Now;
			metadata = new HistorySessionMetadata();
			messages = new List<HistoryMessage>();
		}

		internal HistorySession(Guid id, string name, DateTime modifiedDate, IEnumerable<HistoryMessage> messages,
			HistorySessionMetadata metadata)
		{
			Id = id;
			Name = name;
			ModifiedDate = modifiedDate;
			// A session read back without metadata still gets an empty metadata object, so
			// UpdateMetadata can always write to it.
			this.metadata = metadata ?? new HistorySessionMetadata();
			this.messages = messages.ToList();
		}

		public Guid Id { get; }

		public string Name { get; set; }

		private bool IsCommit => commitCount > 0;

		public IHistoryMessage[] Messages => IsCommit ? messages.Where(m => m.Storable).ToArray() : messages.ToArray();

		public DateTime ModifiedDate { get; private set; }

		public IHistorySessionMetadata Metadata => metadata;

		public void UpdateModifiedDate()
		{
			ModifiedDate = DateTime.Now;
		}

		public void UpdateMetadata(Guid connectionId, string database)
		{
			metadata.ConnectionId = connectionId;
			metadata.Database = database;
		}

		public void UpdateMessage(Guid messageId, MessageQuality quality)
		{
			// An unknown id leaves the session unchanged, and unlike AddMessage this does not
			// refresh ModifiedDate.
			int i = FindMessageIndex(messageId);

			if (i >= 0)
				messages[i].Quality = quality;
		}

		public IHistoryMessage AddMessage(string role, string message, HistoryMessageData[] data, bool storable)
		{
			// New messages always start unrated and get a fresh id and the current local time.
			var msg = new HistoryMessage(Guid.NewGuid(), role, message, DateTime.Now, MessageQuality.None, data,
				storable);
			ModifiedDate = DateTime.Now;
			messages.Add(msg);
			return msg;
		}

		public void RemoveMessage(Guid id)
		{
			int index = FindMessageIndex(id);

			if (index >= 0)
				messages.RemoveAt(index);
		}

		public void BeginCommit()
		{
			commitCount++;
		}

		public void EndCommit()
		{
			commitCount--;
		}

		private int FindMessageIndex(Guid id)
		{
			return messages.IndexOf(m => m.Id == id);
		}
	}
}
