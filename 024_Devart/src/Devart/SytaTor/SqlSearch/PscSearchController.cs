using System;
using System.Threading.Tasks;
using Devart.Shell;
using Devart.SytaTor.SqlSearch.Common;
using Devart.SytaTor.SqlSearch.ViewModel;
using Devart.SytaTor.SqlSearch.View;

namespace Devart.SytaTor.SqlSearch
{
	/// <summary>
	/// What the search window asks of its search: the options, the connection and database, the search mode and the
	/// result grid, over the SearchManager that runs the searches. While SetControlsDisableSearch is in force, searching
	/// stays off; the calls nest.
	/// </summary>
	internal class PscSearchController : IDisposable
	{
		private readonly SearchManager manager;

		private readonly SqlSearchToolWindow toolWindow;

		private int disableSearchCount;

		public PscSearchController(IIocContainer container, SqlSearchToolWindow toolWindow)
		{
			this.toolWindow = toolWindow;
			manager = new SearchManager(container, toolWindow);
		}

		public SqlSearchSettings Settings
		{
			get { return manager.Settings; }
		}

		/// <summary>
		/// The title the provider gives the databases (a server's "Databases" or "Schemas"), shown by the database list.
		/// </summary>
		public string DatabasesTitle { get; private set; }

		public void Configure(string databasesTitle)
		{
			DatabasesTitle = databasesTitle;
			manager.DatabasesCaption = databasesTitle;
		}

		public Task<bool> SetConnection(IDataConnectionSupport connection)
		{
			return manager.OpenAsync(connection);
		}

		/// <summary>
		/// The database list can open only over an open connection; it is opened here when it is not.
		/// </summary>
		public Task<bool> ShowDatabases()
		{
			return manager.CheckConnectionAsync();
		}

		public string GetStateErrorMessage()
		{
			return manager.Error;
		}

		public string GetSettingsDatabase()
		{
			return manager.ServerName;
		}

		public void SetSettingsDatabase(string database)
		{
			manager.ServerName = database;
		}

		public ObjectSearchMode GetObjectSearchMode()
		{
			return manager.ObjectSearchMode;
		}

		public void SetObjectSearchMode(ObjectSearchMode mode)
		{
			manager.ObjectSearchMode = mode;
		}

		public DatabaseListOwner GetDataModel()
		{
			return manager.Databases;
		}

		public SearchResultViewModel GetResultGroupFilter()
		{
			return manager.SearchResult;
		}

		public void SetControlsDisableSearch()
		{
			if (disableSearchCount++ == 0)
				manager.SearchPanel.SearchAllowed = false;
		}

		/// <summary>
		/// The last of nested calls allows searching again as the search manager does: with databases chosen and no
		/// connection error.
		/// </summary>
		public void ResumeControlsDisableSearch()
		{
			if (--disableSearchCount == 0)
				manager.SearchPanel.SearchAllowed = string.IsNullOrEmpty(manager.Error) && Settings.Databases.Count > 0;
		}

		public void FocusSearch()
		{
			toolWindow.SearchPanelView.Focus();
		}

		/// <summary>
		/// Runs the search the options describe; an empty search text, or one of asterisks alone outside a search by
		/// name, is refused with a warning.
		/// </summary>
		public void Search()
		{
			manager.Search();
		}

		public void Cancel()
		{
			manager.Cancel();
		}

		public void Dispose()
		{
			manager.Dispose();
		}
	}
}
