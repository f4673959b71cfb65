/*
 * Exposes a chat history kept in a LiteDB file, sessions.db, in the shell's user-data folder, with
 * its sessions wrapped as models and cached in a list built on first use. Creating or deleting a
 * session changes both the store and that cached list, and a model saves itself when its Name or
 * ModifiedDate changes. A second class pairs a chat tool with its name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Devart.ComponentModel;
using Devart.Shell;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.History.LiteDB;
using Devart.SytaTor.Copilot.Data;


namespace Devart.SytaTor.Copilot
{
	
	internal class DbCopilotStandaloneCallback : IDisposable
	{
		private readonly IIocContainer _container;
		private readonly IChatHistory _history;
		private readonly Lazy<List<CopilotSessionModel>> _sessions;

		public DbCopilotStandaloneCallback(IIocContainer container)
		{
			_container = Argument.VerifyNotNull(container, "container");
			string path = Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.UserData), "sessions.db");
			_history = new ChatHistoryLiteDb(path);
			_sessions = new Lazy<List<CopilotSessionModel>>(GetSessions);
		}

		public void Dispose()
		{
			(_history as IDisposable)?.Dispose();
		}

		public IEnumerable<CopilotSessionModel> Sessions
		{
			get
			{
				return _sessions.Value;
			}
		}

		public CopilotSessionModel CreateSessionModell(string name = null)
		{
			// Loads the cached list before the new session reaches the store, so the Add below is
			// the only way it enters the list.
			var sessions = _sessions.Value;
			var session = _history.CreateChatSession(String.IsNullOrEmpty(name) ? CopilotSR.NewChatName : name);

			var res = CreateSessionModel(session);
			_sessions.Value.Add(res);

			return res;
		}

		public void DeleteSessionModell(Guid id)
		{
			// An id not in the cached list is ignored and nothing is deleted from the store.
			var sessionToRemove = _sessions.Value.FindIndex(s => s.Id == id);
			if (sessionToRemove >= 0)
			{
				_history.DeleteChatSession(id);
				_sessions.Value.RemoveAt(sessionToRemove);
			}
		}

		#region IChatHistory
		public ChatHistoryStatus OpenHistory()
		{
			return _history.Open();
		}

		public void CloseHistory()
		{
			_history.Close();
		}
		#endregion

		#region SessionModel
		private CopilotSessionModel CreateSessionModel(IHistorySession session)
		{
			var res = new CopilotSessionModel(_container, _history, session);
			// Both loaded and newly created models get this handler, so each one saves on rename
			// or modification.
			res.PropertyChanged += OnSessionPropertyChanged;
			
			return res;
		}

		private void OnSessionPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name" || e.PropertyName == "ModifiedDate")
			{
				var session = (CopilotSessionModel)sender;
				session.Save(false);
			}
		}
		#endregion

		private List<CopilotSessionModel> GetSessions()
		{
			return new List<CopilotSessionModel>(_history.ChatSessions.Select(CreateSessionModel));
		}
	}

}

namespace Devart.SytaTor.Copilot.Data
{
	public class ChatToolCallInfo
	{
		private readonly ICopilotChatTool _chatTool;

		public ChatToolCallInfo(ICopilotChatTool chatTool)
		{
			_chatTool = chatTool;
		}

		public string Name
		{
			get
			{
				// Null when no tool was given.
				return this.Tool?.Name;
			}
		}
		public ICopilotChatTool Tool
		{
			get
			{
				return this._chatTool;
			}
		}
	}

}
