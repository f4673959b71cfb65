/*
 * Tests ChatHistoryLiteDb directly on a sessions.db in a temp folder that each test makes and
 * Dispose deletes. Open has to be called first, and its ChatHistoryStatus tells whether the file
 * was usable as it was or had to be repaired. The tests cover saving and reloading a session, then
 * listing, renaming and deleting sessions. They also check that a locked file is left untouched
 * and that an unreadable one is set aside under a "-corrupted" name and replaced by a new file.
 */
using System;
using System.IO;
using System.Linq;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.History.LiteDB;
using Xunit;

namespace BackEnd.Tests
{
	public class CopilotHistoryTests : IDisposable
	{
		/// <summary>
		/// Each test gets its own folder, because xUnit builds a new instance for every test.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "copilot-history-" + Guid.NewGuid().ToString("N"));

		public CopilotHistoryTests ()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose ()
		{
			Directory.Delete(dir, true);
		}

		private string DbPath => Path.Combine(dir, "sessions.db");

		[Fact]
		public void SessionWithMessagesIsKeptAndReadBack ()
		{
			Guid id;
			using (var history = new ChatHistoryLiteDb(DbPath))
			{
				Assert.Equal(ChatHistoryStatus.Valid, history.Open());
				IHistorySession session = history.CreateChatSession("First chat");
				id = session.Id;
				session.AddMessage("user", "List the tables", null, true);
				IHistoryMessage answer = session.AddMessage("assistant", "There are two tables", new[] { new HistoryMessageData("WebSearch", "query") }, true);
				// Added with false as the last argument, this message is not read back after
				// reopening; only the first two messages return.
				session.AddMessage("assistant", "still typing", null, false);
				session.UpdateMessage(answer.Id, MessageQuality.Good);
				// The metadata holds a connection id and a database name, both read back below.
				session.UpdateMetadata(new Guid("11111111-2222-3333-4444-555555555555"), "sakila");
				history.SaveChatSession(session);
			}

			using (var history = new ChatHistoryLiteDb(DbPath))
			{
				Assert.Equal(ChatHistoryStatus.Valid, history.Open());
				Assert.Equal(new[] { "First chat" }, history.ChatSessions.Select(s => s.Name));
				IHistorySession session = history.LoadChatSession(id);
				Assert.Equal(new[] { "List the tables", "There are two tables" }, session.Messages.Select(m => m.Message));
				Assert.Equal(MessageQuality.Good, session.Messages[1].Quality);
				Assert.Equal("WebSearch", session.Messages[1].GetData("WebSearch").Type);
				Assert.Equal("sakila", session.Metadata.Database);
				Assert.Equal(new Guid("11111111-2222-3333-4444-555555555555"), session.Metadata.ConnectionId);
			}
		}

		[Fact]
		public void SessionsAreListedRenamedAndDeleted ()
		{
			using (var history = new ChatHistoryLiteDb(DbPath))
			{
				history.Open();
				IHistorySession first = history.CreateChatSession("One");
				first.AddMessage("user", "hello", null, true);
				history.SaveChatSession(first);
				// Never saved, yet still listed below: a created session shows up in ChatSessions
				// without a save.
				IHistorySession second = history.CreateChatSession("Two");

				first.Name = "Renamed";
				history.SaveChatSession(first, false);
				Assert.Equal(new[] { "Renamed", "Two" }, history.ChatSessions.Select(s => s.Name).OrderBy(n => n));

				// DeleteChatSession returns true for an existing session; afterwards
				// LoadChatSession returns null for its id.
				Assert.True(history.DeleteChatSession(first.Id));
				Assert.Equal(new[] { second.Id }, history.ChatSessions.Select(s => s.Id));
				Assert.Null(history.LoadChatSession(first.Id));
			}
		}

		[Fact]
		public void LockedFileIsLeftAsItIs ()
		{
			using (var history = new ChatHistoryLiteDb(DbPath))
			{
				history.Open();
				history.SaveChatSession(history.CreateChatSession("Kept"));
			}

			// FileShare.None keeps the file locked while Open runs; the test expects Open not to
			// report Repaired, not to make a "-corrupted" copy, and to leave the data intact once
			// the lock is released.
			using (new FileStream(DbPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
			using (var history = new ChatHistoryLiteDb(DbPath))
				Assert.NotEqual(ChatHistoryStatus.Repaired, history.Open());

			Assert.DoesNotContain(Directory.GetFiles(dir), f => f.Contains("-corrupted"));
			using (var history = new ChatHistoryLiteDb(DbPath))
			{
				Assert.Equal(ChatHistoryStatus.Valid, history.Open());
				Assert.Equal(new[] { "Kept" }, history.ChatSessions.Select(s => s.Name));
			}
		}

		[Fact]
		public void CorruptFileIsSetAsideAndMadeAnew ()
		{
			// 20000 bytes that Open is expected to reject and replace, reporting Repaired.
			File.WriteAllBytes(DbPath, Enumerable.Range(0, 20000).Select(i => (byte)(i * 7)).ToArray());
			// An earlier set-aside copy already exists; it must stay unchanged, and the new one
			// must be named "sessions-corrupted (2).db".
			File.WriteAllText(Path.Combine(dir, "sessions-corrupted.db"), "an earlier copy");

			using (var history = new ChatHistoryLiteDb(DbPath))
			{
				Assert.Equal(ChatHistoryStatus.Repaired, history.Open());
				Assert.Empty(history.ChatSessions);
				history.SaveChatSession(history.CreateChatSession("After repair"));
				Assert.Single(history.ChatSessions);
			}

			Assert.Equal("an earlier copy", File.ReadAllText(Path.Combine(dir, "sessions-corrupted.db")));
			Assert.True(File.Exists(Path.Combine(dir, "sessions-corrupted (2).db")));
		}
	}
}
