/*
 * Holds the search box state, passing search options and the search string to SqlSearchSettings
 * and raising change notifications for the bound panel. SearchAllowed is kept here and announced
 * on the panel's thread through both PropertyChanged and SearchAllowedChanged. Suggestions come
 * from a SuggestCache. Choosing one fills the search string, removes it from the history and
 * starts a search through the searchExecuted handlers. If a search is already running, the
 * processingBlocked handlers are told instead.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Devart.SytaTor;
using Devart.Shell;
using Devart.SytaTor.SqlSearch.Common;
using Devart.SytaTor.SqlSearch;
using SqlSearchControls;

namespace SearchOperations
{
    /// <summary>
    /// Binds the search panel to SqlSearchSettings. Option getters and setters pass straight through to
    /// the model.
    /// </summary>
    internal class SearchViewModel : INotifyPropertyChanged
    {
        private SearchPanelView searchPanel;
        private EventHandler searchExecuted;
        private EventHandler processingBlocked;
        private SqlSearchSettings searchModel;
        private bool searchAllowed;
        /// <summary>
        /// The history behind the suggestion list; GetSuggestion hands its Source to the panel for
        /// display.
        /// </summary>
        private SuggestCache suggestionHistory;

        public event PropertyChangedEventHandler PropertyChanged;

        public SearchViewModel(SqlSearchSettings model, SearchPanelView panel)
        {
            searchPanel = panel;
            searchPanel.Model = this;
            searchModel = model;
            suggestionHistory = new SuggestCache();
        }

        public bool GetMatchCase() { return searchModel.GetMatchCase(); }
        public void SetMatchCase(bool value) { searchModel.SetMatchCase(value); }
        public bool GetWholeWords() { return searchModel.GetWholeWords(); }
        public void SetWholeWords(bool value) { searchModel.SetWholeWords(value); }
        public bool GetUseWildCards() { return searchModel.GetUseWildCards(); }
        public void SetUseWildCards(bool value) { searchModel.SetUseWildCards(value); }
        public bool GetShowSystemObjects() { return searchModel.GetShowSystemObjects(); }
        public void SetShowSystemObjects(bool value) { searchModel.SetShowSystemObjects(value); }

        public bool SearchAllowed
        {
            get { return searchAllowed; }
            set
            {
                // Notifies only on a real change, so setting the same value twice raises nothing.
                if (searchAllowed != value)
                {
                    searchAllowed = value;
                    
                    // With no subscriber of either kind, the new value is still stored, but the
                    // call to the panel is skipped.
                    if (PropertyChanged != null || SearchAllowedChanged != null)
                    {
                        // Handlers bound to the panel run on its thread, so a change made from
                        // another thread is passed through the panel's Invoke.
                        if (searchPanel.InvokeRequired)
                            searchPanel.Invoke(new System.Action(OnSearchAllowedChanged));
                        else
                            OnSearchAllowedChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Mono's Windows Forms binding follows a property by its &lt;Name&gt;Changed event only, not by
        /// INotifyPropertyChanged: the search panel's Enabled binding follows SearchAllowed by this one.
        /// </summary>
        public event EventHandler SearchAllowedChanged;

        private void OnSearchAllowedChanged()
        {
            OnPropertyChanged("SearchAllowed");
            SearchAllowedChanged?.Invoke(this, EventArgs.Empty);
        }

        [Bindable(true)]
        public string SearchString
        {
            get { return searchModel.SearchString; }
            set
            {
                // The model is written and a notification raised only when the text differs, so a
                // binding writing back the same text raises nothing.
                if (searchModel.SearchString != value)
                {
                    searchModel.SearchString = value;
                    OnPropertyChanged("SearchString");
                }
            }
        }

        public bool SearchProcessing
        {
            get { return searchModel.SearchProcessing; }
            set 
            {
                if (searchModel.SearchProcessing != value)
                {
                    searchModel.SearchProcessing = value;
                    OnPropertyChanged("SearchProcessing");
                }
            }
        }

        public Devart.SytaTor.ObjectSearchMode ObjectSearchMode
        {
            get { return searchModel.ObjectSearchMode; }
            set 
            {
                if (searchModel.ObjectSearchMode != value)
                {
                    searchModel.ObjectSearchMode = value;
                    OnPropertyChanged("ObjectSearchMode");
                }
            }
        }

        public object GetSuggestion() { return suggestionHistory.Source; }

        public void SelectSuggestion(object item)
        {
            // While a search runs, choosing a suggestion changes nothing: the blocked handlers are
            // told and the running search is left alone.
            if (SearchProcessing)
            {
                processingBlocked?.Invoke(this, EventArgs.Empty);
                return;
            }

            var suggestion = item as Devart.SytaTor.SqlSearch.SuggestInfo;

            // A picked entry is removed from the history and the history is saved. Any other item,
            // including null, clears the search string but still starts a search.
            if (suggestion != null)
            {
                SearchString = suggestion.Value;
                suggestionHistory.Remove(suggestion);
                suggestionHistory.Save();
            }
            else
            {
                SearchString = string.Empty;
            }

            searchExecuted?.Invoke(this, EventArgs.Empty);
            // The feature name carries the mode's enum name, for example "SqlSearch.ObjectName" or
            // "SqlSearch.Body".
            ServiceManager.Analytics.TrackFeature("SqlSearch." + ObjectSearchMode);
        }

        public void RememberSearchTerm(string term)
        {
            // Null or empty terms are not recorded in the history.
            if (string.IsNullOrEmpty(term))
                return;

            suggestionHistory.Add(term);
        }

        /// <summary>
        /// These add and remove methods stand in for events; SelectSuggestion raises the handlers.
        /// </summary>
        public void AddSearchExecutedHandler(EventHandler handler) { searchExecuted += handler; }
        public void RemoveSearchExecutedHandler(EventHandler handler) { searchExecuted -= handler; }
        public void AddProcessingBlockedHandler(EventHandler handler) { processingBlocked += handler; }
        public void RemoveProcessingBlockedHandler(EventHandler handler) { processingBlocked -= handler; }

        /// <summary>
        /// Callers pass the property name explicitly, and CallerMemberName fills it only when
        /// omitted. The null-conditional is needed because PropertyChanged here starts with no
        /// handlers.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
