using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.History.LiteDB;
using HistoryStorage;
using LiteDB;

namespace Devart.SytaTor.Copilot.History.LiteDB
{
	/// <summary>
	/// Provides a database to store chat history on LiteDb.
	/// </summary>
	public class ChatHistoryLiteDb : IChatHistory
	{
		private readonly string path;
		private LiteDatabase db;
		private static readonly BsonMapper mapper;
		private ChatHistoryStatus status;

		/// <summary>
		/// One mapper is shared by every instance, so the entity mappings below are registered once
		/// per process.
		/// </summary>
		static ChatHistoryLiteDb()
		{
			mapper = new BsonMapper {
				EnumAsInteger = true
			};

			// Older messages may store their key under "$id" instead of "_id"; both are accepted.
			// Messages read back this way are always marked storable.
			mapper.Entity<HistoryMessage>()
				.Ctor(d => new HistoryMessage(d.ContainsKey("_id") ? d["_id"].AsGuid : d["$id"].AsGuid,
					d["Role"].AsString, d["Message"].AsString, d["CreatedAt"].AsDateTime,
					(MessageQuality)d["Quality"].AsInt32, ParseData(d), true));

			mapper.Entity<HistorySession>()
				.Ctor(d => {
					// Messages are stored as references into the "messages" collection. If the
					// first element has no "$ref", the session holds the messages inline and they
					// are deserialized here. Otherwise an empty list is used and Include fills it
					// when loading.
					var msgType = d["Messages"].AsArray.FirstOrDefault() as BsonDocument;
					var needParseMsgs = msgType is not null && !msgType.ContainsKey(("$ref"));

					var id = d["_id"].AsGuid;
					var name = d["Name"].AsString;
					var modifiedDate = d["ModifiedDate"].AsDateTime;
					// Messages are sorted by CreatedAt, so their stored order does not matter.
					var messages = needParseMsgs
						? d["Messages"].AsArray.Select(m => mapper.Deserialize<HistoryMessage>(m)).OrderBy(m => m.CreatedAt).ToArray()
						: Enumerable.Empty<HistoryMessage>();
					// A stored "_type" is rewritten so the metadata always deserializes as
					// HistorySessionMetadata, whatever type name was saved.
					var metadata = mapper.Deserialize<HistorySessionMetadata>(ClearMetadataType(d["Metadata"]));

					return new HistorySession(id, name, modifiedDate, messages, metadata);
				});

			// Messages go to the "messages" collection, and the session keeps only references to
			// them.
			mapper.Entity<HistorySession>().DbRef(m => m.Messages, "messages");
		}

		/// <summary>
		/// Creates and returns a new instance of the ChatHistoryLiteDb class.
		/// </summary>
		/// <param name="path">The path to find the chat history store file.</param>
		public ChatHistoryLiteDb(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// Releases all resources used by the chat history store.
		/// </summary>
		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Gets all chat sessions.
		/// </summary>
		/// <returns>A collection representing all chat sessions.</returns>
		public IEnumerable<IHistorySession> ChatSessions {
			// Reading every session works as a full read of the file, so Open uses it to detect
			// corruption.
			get => db.Sessions().Query().ToArray() ?? Array.Empty<HistorySession>();
		}

		/// <summary>
		/// Gets a file status.
		/// </summary>
		/// <returns>A status.</returns>
		public ChatHistoryStatus Open()
		{
			// Open does nothing once connected and returns the last status.
			if (db != null)
				return status;

			// Shared mode lets several processes use the file. Upgrade lets LiteDB convert a file
			// written in an older format.
			var connectionString = new ConnectionString {
				Connection = ConnectionType.Shared,
				Filename = path,
				Upgrade = true
			};

			try {
				db = new LiteDatabase(connectionString, mapper);
				var _ = ChatSessions; // check file
				status = ChatHistoryStatus.Valid;
			}
			catch (Exception e) {
				// The half-open database is disposed so that the repair step can move the file.
				Close();
				status = ValidateAfterException(e);
			}

			// Only a corrupted file leads to a repair; a locked or inaccessible file is left as it
			// is.
			if (status == ChatHistoryStatus.Corrupted)
				status = TryRepair();

			return status;
		}

		/// <summary>
		/// Closes db connection and free resources.
		/// </summary>
		public void Close()
		{
			db?.Dispose();
			db = null;
		}

		/// <summary>
		/// Renames the damaged file to "&lt;name&gt;-corrupted" plus a unique suffix, in the same
		/// folder, then opens a fresh file at the original path.
		/// </summary>
		private ChatHistoryStatus TryRepair()
		{
			var generatedName = Path.GetFileNameWithoutExtension(path) + "-corrupted";
			var dir = Path.GetDirectoryName(path);
			var ext = Path.GetExtension(path);
			var names = Directory.GetFiles(dir, "*" + ext).Select(f => Path.GetFileNameWithoutExtension(f));

			// The name is checked against existing files with the same extension, so earlier
			// corrupted copies are not overwritten.
			var corruptedName = NameGenerator.CreateNextName(generatedName, names);
			var newFile = Path.Combine(dir, Path.ChangeExtension(corruptedName, ext));

			try {
				File.Move(path, newFile);
				File.Delete(path);
				// The nested Open call sets db and status; the method still reports Repaired
				// whatever that status is.
				Open();
				return ChatHistoryStatus.Repaired;
			}
			catch (Exception e) {
				// A failed move leaves the original file in place, and the status reflects the
				// exception.
				Close();
				return ValidateAfterException(e);
			}
		}

		/// <summary>
		/// Creates a new chat session with the specified name
		/// </summary>
		/// <param name="name">Session name</param>
		/// <returns>Created session</returns>
		public IHistorySession CreateChatSession(string name)
		{
			var collection = db.Sessions();
			if (collection == null)
				return null;

			var session = new HistorySession(name);
			collection.Insert(session);
			return session;
		}

		/// <summary>
		/// Loads a chat session by a GUID
		/// </summary>
		/// <param name="sessionId">Session ID</param>
		/// <returns>Loaded session</returns>
		public IHistorySession LoadChatSession(Guid sessionId)
		{
			return db.Sessions().Include(s => s.Messages).FindById(sessionId);
		}

		/// <summary>
		/// Saves a chat session to the file
		/// </summary>
		/// <param name="session">Savable session</param>
		/// <param name="withMessages">If true - messages will be saved to a file</param>
		public void SaveChatSession(IHistorySession session, bool withMessages = true)
		{
			var collection = db.Sessions();
			if (collection == null)
				return;

			// Only HistorySession instances from this store are accepted; any other implementation
			// throws on this cast.
			var lSession = (HistorySession)session;
			// While the commit is open, Messages leaves out non-storable messages, so the update
			// and the upsert save only storable ones.
			lSession.BeginCommit();
			try {
				collection.Update(lSession);

				if (withMessages)
					db.Messages().Upsert(session.Messages.Cast<HistoryMessage>());
			}
			finally {
				// EndCommit runs even if saving throws, so a failed save does not hide
				// non-storable messages for good.
				lSession.EndCommit();
			}
		}

		/// <summary>
		/// Deletes a chat session without restoring it
		/// </summary>
		/// <param name="id">Session ID</param>
		public bool DeleteChatSession(Guid id)
		{
			// Messages live in their own collection, so they are deleted one by one before the
			// session itself.
			var session = LoadChatSession(id);
			foreach (var message in session.Messages)
				db.Messages().Delete(message.Id);

			return db.Sessions().Delete(id);
		}

		/// <summary>
		/// Access errors and IO errors, such as a file locked by another process, are kept apart.
		/// Any other exception counts as a corrupted file.
		/// </summary>
		private ChatHistoryStatus ValidateAfterException(Exception e)
		{
			return e switch {
				UnauthorizedAccessException => ChatHistoryStatus.UnauthorizedAccess,
				IOException => ChatHistoryStatus.FileIsNotReady,
				_ => ChatHistoryStatus.Corrupted
			};
		}

		private static BsonValue ClearMetadataType(BsonValue d)
		{
			// Only documents that carry a "_type" are changed; other values pass through
			// unchanged.
			if (d is BsonDocument doc && doc.ContainsKey("_type"))
				doc["_type"] = typeof(HistorySessionMetadata).AssemblyQualifiedName;

			return d;
		}

		/// <summary>
		/// Data may be stored as a single document, as an array, or be missing or null. Each case
		/// gives an array, which is empty when there is nothing to read.
		/// </summary>
		private static HistoryMessageData[] ParseData(BsonDocument d)
		{
			var dataValue = d["Data"];

			if (dataValue.Type == BsonType.Document) {
				var metadata = mapper.Deserialize<HistoryMessageData>(dataValue);
				return new[] {
					metadata
				};
			}

			if (dataValue.Type == BsonType.Array)
				return mapper.Deserialize<HistoryMessageData[]>(dataValue);

			return Array.Empty<HistoryMessageData>();
		}
	}
}

namespace HistoryStorage
{
	/// <summary>
	/// The collection names here must match the "messages" name used by the DbRef mapping.
	/// </summary>
	static class LiteDbExtensions
	{
		/// <summary>
		/// Gets a LiteDb collection of chats
		/// </summary>
		/// <param name="d">LiteDatabase</param>
		/// <returns>Collection of a sessions. Can return <c>null</c>!</returns>
		public static ILiteCollection<HistorySession> Sessions(this LiteDatabase d)
		{
			return d.GetCollection<HistorySession>("sessions", BsonAutoId.ObjectId);
		}

		/// <summary>
		/// Gets a LiteDb collection of messages
		/// </summary>
		/// <param name="liteDb">LiteDatabase</param>
		/// <returns>Collection of messages. Can return <c>null</c>!</returns>
		public static ILiteCollection<HistoryMessage> Messages(this LiteDatabase liteDb)
		{
			return liteDb.GetCollection<HistoryMessage>("messages", BsonAutoId.ObjectId);
		}
	}
}
