/*
 * Runs the SQL search tool window: it owns one settings object shared by every view model, binds a
 * provider-resolved find provider to the current connection, and runs object, text and data
 * searches. OpenAsync swaps the connection and its event subscriptions, then SelectDatabaseAsync
 * opens the connection and reloads object types and databases when needed. Search validates the
 * search string, prepares the result views and hands the settings to the provider through
 * StartSearch. A separate background operation lists tables and views for the selected databases;
 * BeginProcess/EndProcess defer it. CheckContinue asks before interrupting a running search and
 * caches the answer until ResetStopAnswer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using Devart.Shell.Common.Utils;
using Devart.SytaTor;
using Devart.SytaTor.SqlSearch.ViewModel;
using Devart.SytaTor.SqlSearch.Common;
using Devart.SytaTor.SqlSearch.View;
using SearchOperations;
using SqlSearchControls;

namespace Devart.SytaTor.SqlSearch
{
    internal class SearchManager : IDisposable
    {
        /// <summary>
        /// Single settings instance passed to every view model in InitializeViewModels, so edits
        /// made in any panel are what StartSearch reads.
        /// </summary>
        private SqlSearchSettings _searchStatement;
        private SqlSearchToolWindow _toolWindow;
        private IDbObjectFindProvider _dbObjectController;
        private IDataConnectionSupport _connectionSupport;
        /// <summary>
        /// Connection for which object types and databases were last loaded; SelectDatabaseAsync
        /// compares it with _connectionSupport to skip a reload.
        /// </summary>
        private IDataConnectionSupport _searchDataConnection;
        private DataSearchOperation _searchInDataAsyncOperation;
        /// <summary>
        /// Set when the server name changes or table listing is cancelled. It forces
        /// SelectDatabaseAsync to reload and keeps Tables enabled in OnSearchInDataDone.
        /// InitializeDatabasesAsync clears it.
        /// </summary>
        private bool _cancelSearch;
        private string _serverName;
        /// <summary>
        /// Cached answer of CheckContinue: null means ask again, true means interrupt without
        /// asking, false means refuse. Only ResetStopAnswer sets it back to null.
        /// </summary>
        private bool? _allowSearch;
        private IIocContainer _iocContainer;
        /// <summary>
        /// Nesting depth of BeginProcess/EndProcess; while above zero, SearchInDataAsync does
        /// nothing.
        /// </summary>
        private int _processCount;

        public SearchManager(IIocContainer container, SqlSearchToolWindow toolWindow)
        {
            _iocContainer = container;
            _allowSearch = null;
            _cancelSearch = false;
            _toolWindow = toolWindow;
            // The callback receives each database's tables and views as the data operation finds
            // them.
            _searchInDataAsyncOperation = new DataSearchOperation(OnDataFound);
            _searchInDataAsyncOperation.Done += OnSearchInDataDone;
            _searchInDataAsyncOperation.Failed += OnSearchInDataFailed;
            _searchStatement = new SqlSearchSettings();
            InitializeViewModels();
        }

        #region ICDisposable Members

        public void Dispose()
        {
            // Cancels running work first, so the provider is not disposed while a search still
            // uses it.
            Cancel();
            _dbObjectController?.TryDispose();
        }

        #endregion

        #region ISearchManager Members

        public SearchTypeFilterViewModel ObjectTypes { get; private set; }

        public DatabaseListOwner Databases { get; private set; }

        public ObjectsFilter Tables { get; private set; }

        public SearchViewModel SearchPanel { get; private set; }

        public SearchResultViewModel SearchResult { get; private set; }

        public SearchResultDetailsViewModel SearchResultDetails { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// What the provider calls the databases ("Databases", "Schemas"), set by the window's controller.
        /// </summary>
        public string DatabasesCaption { get; set; }

        public SqlSearchSettings Settings
        {
            get { return _searchStatement; }
        }

        public string ServerName
        {
            get { return _serverName; }
            set
            {
                // Proceeds only if no search is running or the user agreed to stop it. Setting
                // _cancelSearch makes the next SelectDatabaseAsync reload even for the same
                // connection.
                if (CheckContinue(false))
                {
                    SearchResult.Clear();
                    _serverName = value;
                    _cancelSearch = true;
                }
            }
        }

        public ObjectSearchMode ObjectSearchMode
        {
            get
            {
                return SearchPanel.ObjectSearchMode;
            }
            set
            {
                // An unchanged mode is ignored, so the user is not asked to stop a search for
                // nothing.
                if (SearchPanel.ObjectSearchMode != value && CheckContinue(false))
                    SearchPanel.ObjectSearchMode = value;
            }
        }

        public string SearchQuery { get; set; }

        public void BeginProcess()
        {
            _processCount++;
        }

        /// <summary>
        /// Only the outermost EndProcess runs the deferred table listing: Begin, Begin, End leaves
        /// 1 and does nothing; the second End reaches 0 and lists.
        /// </summary>
        public async void EndProcess()
        {
            if (--_processCount == 0)
                await SearchInDataAsync();
        }

        public bool IsInProcess
        {
            get { return _processCount > 0; }
        }

        public bool IsSystemDatabase(string database)
        {
            return _dbObjectController != null && _dbObjectController.IsSystemDatabase(database);
        }

        public async Task<bool> OpenAsync(IDataConnectionSupport connection)
        {
            // A null connection passes force true, so a running search is stopped without a prompt
            // unless an earlier answer is cached.
            if (!CheckContinue(connection == null))
                return false;

            // Unhooks the old connection and provider before they are replaced, so their events
            // stop reaching this instance.
            RegisterEvents(false);

            _connectionSupport = connection;
            if (_connectionSupport == null)
            {
                // With no connection the window is emptied: no error, search disabled, empty
                // database list. This still counts as success.
                Error = string.Empty;
                SearchPanel.SearchAllowed = false;
                Databases.SetAndValidate(new List<string>(), string.Empty);
                return true;
            }

            // The first database seen is kept; later connections do not overwrite a server name
            // already set.
            if (_serverName == null)
                _serverName = connection.Database;

            // A find provider is resolved from the container of the connection's provider, then
            // bound to the connection before events are hooked, because RegisterEvents(true) needs
            // both.
            _dbObjectController = ServiceManager.GetContainer(_connectionSupport.Provider).Resolve<IDbObjectFindProvider>();
            _dbObjectController.ConnectionSupport = _connectionSupport;
            RegisterEvents(true);

            await SelectDatabaseAsync();
            return true;
        }

        public async Task<bool> CheckConnectionAsync()
        {
            if (_connectionSupport == null)
                return false;

            if (_connectionSupport.IsOpen)
                return true;

            // BeginWait is paired with EndWait in finally, so the wait state ends even when
            // opening throws.
            _toolWindow.BeginWait();
            try
            {
                return await InternalOpenAsync();
            }
            catch (Exception ex)
            {
                ServiceManager.HandleException(this, ex);
                SearchPanel.SearchAllowed = false;
                Error = GetErrorMessage(ex);
                return false;
            }
            finally
            {
                _toolWindow.EndWait();
            }
        }

        #endregion

        private void RegisterEvents(bool bSubscribe)
        {
            if (bSubscribe)
            {
                _connectionSupport.StateChanged += OnConnectionStateChanged;
                _dbObjectController.AddResultItem += SearchResult.OnAddResult;
                _dbObjectController.OperationStart += OnOperationStart;
                _dbObjectController.OperationStop += OnOperationStop;
            }
            else
            {
                if (_connectionSupport != null)
                    _connectionSupport.StateChanged -= OnConnectionStateChanged;
                if (_dbObjectController != null)
                {
                    _dbObjectController.AddResultItem -= SearchResult.OnAddResult;
                    _dbObjectController.OperationStart -= OnOperationStart;
                    _dbObjectController.OperationStop -= OnOperationStop;
                }
            }
        }

        /// <summary>
        /// For an AggregateException the inner messages are joined one per line: inner messages "A"
        /// and "B" give "A", a newline, "B". Other exceptions return their own message.
        /// </summary>
        private string GetErrorMessage(Exception ex)
        {
            if (ex is AggregateException)
            {
                var sb = new StringBuilder();
                foreach (var inner in (ex as AggregateException).InnerExceptions)
                {
                    if (sb.Length == 0)
                        sb.Append(inner.Message);
                    else
                        sb.AppendLine().Append(inner.Message);
                }
                return sb.ToString();
            }
            else
            {
                return ex.Message;
            }
        }

        public void Search()
        {
            // The first check rejects bad backslash escapes and patterns that cannot be turned
            // into a regular expression.
            if (!ValidateSearchStatement(_searchStatement.SearchString, _searchStatement.ObjectSearchMode, _searchStatement.UseWildCards, _searchStatement.MatchWholeWord))
            {
                var msg = string.Format(CommonServicesSR.FindObjectForm_Invalid_DataMask, _searchStatement.SearchString);
                ServiceManager.Messages.ShowWarning(null, msg);
                return;
            }

            // Because && binds tighter than ||, this rejects an empty string in any mode, and
            // outside Object mode with wildcards on also a string of asterisks only, such as "**".
            if (string.IsNullOrEmpty(_searchStatement.SearchString)
               || _searchStatement.ObjectSearchMode != ObjectSearchMode.Object
               && string.IsNullOrEmpty(_searchStatement.SearchString.Trim('*')) && _searchStatement.UseWildCards)
            {
                var msg = string.Format(CommonServicesSR.FindObjectForm_Invalid_DataMask, _searchStatement.SearchString);
                ServiceManager.Messages.ShowWarning(null, msg);
                return;
            }

            // Passing true here, unlike the false passed on a mode change, marks preparation for a
            // real search run.
            SearchResult.PrepareToResult(_dbObjectController.ConnectionSupport, true);
            SearchResultDetails.PrepareToResult(_dbObjectController.ConnectionSupport, _searchStatement.SearchString, _searchStatement.MatchCase, _searchStatement.MatchWholeWord, _searchStatement.UseWildCards);

            StartSearch(_searchStatement.ObjectSearchMode, true);
        }

        public void ClearSearchResult()
        {
            // Waits by pumping window messages every 100 ms until both the object search and the
            // table listing have finished, so the results are not cleared under a running search.
            while (SearchPanel.SearchProcessing || !_searchInDataAsyncOperation.IsDone)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            SearchResult.Clear();
        }

        public void Cancel()
        {
            if (SearchPanel.SearchProcessing)
                CancelOperation();
            if (!_searchInDataAsyncOperation.IsDone)
            {
                _searchInDataAsyncOperation.Cancel();
            }
        }

        public void ResetStopAnswer()
        {
            _allowSearch = null;
        }

        private async Task<bool> InternalOpenAsync()
        {
            if (_connectionSupport == null)
                return false;

            try
            {
                await _connectionSupport.OpenAsync();
            }
            catch (OperationCanceledException)
            {
                // Only cancellation is turned into false; other exceptions reach
                // CheckConnectionAsync, which reports them.
                return false;
            }

            return _connectionSupport.IsOpen;
        }

        private void CancelOperation()
        {
            _dbObjectController.CancelOperation();
        }

        private async Task SelectDatabaseAsync()
        {
            if (!await CheckConnectionAsync())
                return;

            // Search is allowed only when at least one database is selected in the settings.
            SearchPanel.SearchAllowed = _searchStatement.Databases.Count > 0;
            Error = string.Empty;

            // The reload is skipped only when the connection is unchanged and no reload was forced
            // by _cancelSearch.
            bool sameConnection = _connectionSupport == _searchDataConnection;
            _searchDataConnection = _connectionSupport;
            if (sameConnection && !_cancelSearch)
                return;

            FillObjectTypes();
            await InitializeDatabasesAsync();
        }

        private void StartSearch(ObjectSearchMode searchMode, bool sync)
        {
            _searchStatement.ObjectSearchMode = searchMode;

            var findOptions = new FindOptions
            {
                MatchCase = _searchStatement.MatchCase,
                MatchWholeWord = _searchStatement.MatchWholeWord,
                UseWildCards = _searchStatement.UseWildCards,
                SearchInComments = _searchStatement.SearchInComments,
                OutputAsText = false
            };
            // All owners are searched only when the select-all box is checked and more than one
            // database is selected; with one database selected this stays false.
            findOptions.CheckAllOwners = Databases.SelectAll == CheckState.Checked && Databases.SelectedValues().Count() > 1;
            _dbObjectController.FindOptions = findOptions;
            _dbObjectController.OwnerObjects = _searchStatement.Databases.ToArray();
            _dbObjectController.FindWhat = _searchStatement.SearchString;
            // Makes OnOperationStop chain a Text pass after an Object pass that reports false.
            _dbObjectController.CombineNameAndSource = true;

            switch (_searchStatement.ObjectSearchMode)
            {
                // Object mode matches names: the name filter is the search string and the types
                // come straight from the user's selection.
                case ObjectSearchMode.Object:
                    {
                        _dbObjectController.FindObjects = null;
                        _dbObjectController.FindTypes = _searchStatement.ObjectTypes;
                        _dbObjectController.NameFilter = _dbObjectController.FindWhat;
                        break;
                    }
                // Text mode keeps only the provider's text-searchable types that the user also
                // selected, in the provider's order.
                case ObjectSearchMode.Text:
                    {
                        _dbObjectController.FindObjects = null;
                        _dbObjectController.NameFilter = string.Empty;
                        List<string> objectTypes = _dbObjectController.GetSearchObjectTypes(_searchStatement.ObjectSearchMode);
                        _dbObjectController.FindTypes = objectTypes.Where(type => _searchStatement.ObjectTypes.Contains(type)).ToList();
                        break;
                    }
                // Data mode passes null, meaning all tables, when select-all is on with more than
                // one table; otherwise it passes the explicit table list.
                case ObjectSearchMode.Data:
                    {
                        _dbObjectController.FindObjects = Tables.SelectAll && _searchStatement.Tables.Count > 1 ? null : _searchStatement.Tables;
                        _dbObjectController.NameFilter = string.Empty;
                        _dbObjectController.FindTypes = _dbObjectController.GetSearchObjectTypes(_searchStatement.ObjectSearchMode);
                        break;
                    }
            }

            _dbObjectController.StartSearch(_searchStatement.ObjectSearchMode, sync);
        }

        private void InitializeViewModels()
        {
            // Every view model gets the same _searchStatement, so the settings stay consistent
            // across panels.
            ObjectTypes = new SearchTypeFilterViewModel(_searchStatement, _toolWindow.ObjectsTypeView);
            Databases = new DatabaseListOwner(_searchStatement, _toolWindow.DatabasesView, this);
            Tables = new ObjectsFilter(_searchStatement, _toolWindow.TablesView);
            SearchPanel = new SearchViewModel(_searchStatement, _toolWindow.SearchPanelView);
            SearchResultDetails = new SearchResultDetailsViewModel(_iocContainer, _searchStatement, _toolWindow.SearchResultDetailsView);
            SearchResult = new SearchResultViewModel(_iocContainer, _searchStatement, _toolWindow.SearchResultView);

            SearchResult.PropertyChanged += OnSearchResultPropertyChanged;
            SearchPanel.PropertyChanged += OnSearchPanelPropertyChanged;
            SearchPanel.AddSearchExecutedHandler(OnSearchRequested);
            SearchPanel.AddProcessingBlockedHandler(OnCancelRequested);
            Databases.ValueListChanged += OnDatabasesChanged;
        }

        private async Task SearchInDataAsync()
        {
            // A disabled Tables filter means the tables are already listed; inside
            // BeginProcess/EndProcess the listing waits for EndProcess.
            if (!Tables.Enabled || IsInProcess)
                return;

            // Outside Data mode nothing is listed, but Tables is re-enabled so listing happens
            // once the mode switches to Data.
            if (SearchPanel.ObjectSearchMode != ObjectSearchMode.Data)
            {
                Tables.Enabled = true;
                return;
            }

            // Tables is reset before relisting the selected databases, and the wait state and type
            // list are restored in finally even if listing fails.
            Tables.Reset();
            _toolWindow.BeginWait();
            try
            {
                await _searchInDataAsyncOperation.StartSearch(Databases.SelectedValues().ToArray(), _dbObjectController);
            }
            finally
            {
                _toolWindow.EndWait();
                _toolWindow.UpdateTypeList();
            }
        }

        private async void OnDatabasesChanged(object sender, EventArgs e)
        {
            // Re-enabling Tables makes SearchInDataAsync relist tables for the new database
            // selection.
            Tables.Enabled = true;
            SearchPanel.SearchAllowed = Databases.SelectedValues().Count() > 0;
            await SearchInDataAsync();
        }

        private async void OnSearchPanelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only mode changes matter here; other panel properties are ignored.
            if (!string.Equals(e.PropertyName, "ObjectSearchMode"))
                return;

            SearchResult.PrepareToResult(_connectionSupport, false);
            SearchResultDetails.PrepareToResult(_connectionSupport);
            try
            {
                await SearchInDataAsync();
            }
            finally
            {
                _toolWindow.UpdateObjectsTypeContainer();
            }
        }

        private async Task InitializeDatabasesAsync()
        {
            _cancelSearch = false;

            // The database list is fetched through Task.Run; a closed connection yields an empty
            // list.
            IEnumerable<string> availableDatabases = _dbObjectController.ConnectionSupport.IsOpen
                ? await Task.Run(new Func<IEnumerable<string>>(_dbObjectController.GetAvailableDatabases))
                : new string[0];
            // ServerName is selected when it is set and available; otherwise the connection's own
            // database is. Example: ServerName "sales" missing from the list gives the
            // connection's database.
            string connectedDatabase = string.IsNullOrEmpty(ServerName) || !availableDatabases.Contains(ServerName) ? _dbObjectController.ConnectionSupport.Database : ServerName;
            Databases.SetAndValidate(availableDatabases, connectedDatabase);
        }

        private void FillObjectTypes()
        {
            // Object-mode types are grouped by the provider's group name; types in each group keep
            // the provider's order.
            List<string> types = _dbObjectController.GetSearchObjectTypes(ObjectSearchMode.Object);
            Dictionary<string, List<string>> categorizedTypes = new Dictionary<string, List<string>>();
            foreach (var type in types)
            {
                string group = _dbObjectController.GetTypeGroupName(type);
                if (!categorizedTypes.ContainsKey(group))
                    categorizedTypes.Add(group, new List<string>());
                categorizedTypes[group].Add(type);
            }

            ObjectTypes.LoadTypeGroups(categorizedTypes, _dbObjectController);
        }

        private bool ValidateSearchStatement(string search, ObjectSearchMode searchMode, bool useWildCards, bool matchWholeWord)
        {
            // A backslash must be followed by ?, * or another backslash: "a\*b" passes, "a\x" and
            // a trailing "abc\" fail.
            string allowedEscapedChars = @"?*\";

            for (int i = 0; i < search.Length; i++)
            {
                if (search[i] == '\\')
                {
                    if (i < search.Length - 1)
                    {
                        if (allowedEscapedChars.IndexOf(search[i + 1]) < 0)
                            return false;
                        i++;
                    }
                    else
                        return false;
                }
            }

            try
            {
                // Object mode builds the pattern with the user's wildcard and whole-word flags.
                // Other modes force wildcards on and pass whether the string contains wildcards.
                // An ArgumentException means the pattern is invalid.
                if (searchMode == ObjectSearchMode.Object)
                    MiscUtils.GetRegexpPattern(search, useWildCards, matchWholeWord, true);
                else
                {
                    bool wildCardsExist = MiscUtils.WildCardExist(search);
                    MiscUtils.GetRegexpPattern(search, true, wildCardsExist, true);
                }
            }
            catch (ArgumentException)
            {
                return false;
            }

            return true;
        }

        private bool CheckContinue(bool force)
        {
            if (_allowSearch.HasValue)
            {
                if (_allowSearch.Value)
                {
                    Cancel();
                    ClearSearchResult();
                }
                return _allowSearch.Value;
            }

            // With force, the question is skipped and the running search is stopped at once.
            if (!force)
            {
                if (!SearchPanel.SearchProcessing)
                    return true;

                // Button 0 is Yes; any other result, including closing the dialog, refuses and
                // caches false.
                if (ServiceManager.Messages.ShowMessage(null, CommonServicesSR.FindObjectQuestionToStop, null,
                    new string[] { GlossaryRes.YesButton, GlossaryRes.NoButton }, 0, 1, MessageIcon.Question) != 0)
                {
                    _allowSearch = false;
                    return false;
                }
            }

            // The search is cancelled and results cleared before true is cached, so later calls
            // stop without asking.
            Cancel();
            ClearSearchResult();
            _allowSearch = true;
            return true;
        }

        #region EventHandlers

        private void OnDataFound(string database, IEnumerable<string> tables, IEnumerable<string> views)
        {
            Tables.AddDatabase(database, tables, views);
        }

        /// <summary>
        /// A finished listing disables Tables so it is not repeated until databases or mode change;
        /// after a cancellation the filter stays enabled for a retry.
        /// </summary>
        private void OnSearchInDataDone(object sender, AsyncOperationEventArgs e)
        {
            if (!_cancelSearch)
                Tables.Enabled = false;
        }

        private void OnConnectionStateChanged(object sender, EventArgs e)
        {
            // Closing the connection stops the table listing that depends on it.
            if (!((IDataConnectionSupport)sender).IsOpen)
                _searchInDataAsyncOperation.Cancel();
        }

        private void OnOperationStart(object sender, EventArgs e)
        {
            // The guard keeps the chained Text pass from resetting the counters set by the Object
            // pass.
            if (!SearchPanel.SearchProcessing)
            {
                SearchResult.UseGroup = false;
                SearchResultDetails.FoundObjectsCount = 0;
                SearchPanel.SearchProcessing = true;
                _toolWindow.UpdateViews();
            }
        }

        private void OnOperationStop(object sender, EventArgs<bool> e)
        {
            // An Object pass reporting false starts a Text pass without waiting. Processing stays
            // on until that pass stops, and the mode is then restored to Object.
            if (_searchStatement.ObjectSearchMode == ObjectSearchMode.Object && !e.Value && _dbObjectController.CombineNameAndSource)
            {
                StartSearch(ObjectSearchMode.Text, false);
                return;
            }

            SearchPanel.SearchProcessing = false;
            if (_searchStatement.ObjectSearchMode == ObjectSearchMode.Text)
                _searchStatement.ObjectSearchMode = ObjectSearchMode.Object;

            SearchResult.OnSearchCompleted();
            _toolWindow.UpdateViews();
        }

        private void OnSearchResultPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The details view follows the selected result and the number of items found.
            if (string.Equals(e.PropertyName, "SelectedItem"))
                SearchResultDetails.SearchResultItem = SearchResult.SelectedItem;
            else if (string.Equals(e.PropertyName, "Items"))
                SearchResultDetails.FoundObjectsCount = SearchResult.Items.Count;
        }

        private void OnCancelRequested(object sender, EventArgs e)
        {
            CancelOperation();
        }

        private async void OnSearchRequested(object sender, EventArgs e)
        {
            if (await CheckConnectionAsync())
                Search();
        }

        private void OnSearchInDataFailed(object sender, AsyncExceptionEventArgs e)
        {
            // Cancellation sets _cancelSearch, so Tables stays enabled and the next
            // SelectDatabaseAsync reloads.
            if (e.Exception is OperationCanceledException)
                _cancelSearch = true;
        }

        #endregion
    }
}
