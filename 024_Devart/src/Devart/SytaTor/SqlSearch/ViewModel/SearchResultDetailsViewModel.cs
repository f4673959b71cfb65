/*
 * Drives the details pane for the selected search result, linking itself into the view on
 * construction and raising the change notifications the view binds to. PrepareToResult stores the
 * connection source that IsCommandEnable checks, then tells the view it is ready and which filter
 * to apply. SearchResultItem holds the row the pane shows, and Navigate forwards to it.
 */
using System.ComponentModel;

using Devart.SytaTor;
using Devart.SytaTor.SqlSearch.Interfaces;
using Devart.SytaTor.SqlSearch.View;
using Devart.Shell;
using Devart.SytaTor.SqlSearch.Common;

namespace Devart.SytaTor.SqlSearch.ViewModel
{
    internal class SearchResultDetailsViewModel : INotifyPropertyChanged
    {
        private SearchResultDetailsView searchResultDetailsView;
        private SqlSearchSettings model;
        private ISearchResultItem searchResultItem;
        private IDataConnectionSupport connectionSupport;
        private int foundObjectsCount;

        public SearchResultDetailsViewModel(IIocContainer container, SqlSearchSettings model, SearchResultDetailsView view)
        {
            Container = container;
            searchResultDetailsView = view;
            searchResultDetailsView.ViewModel = this;
            this.model = model;
        }

        public IIocContainer Container { get; set; }
        public ObjectSearchMode ObjectSearchMode { get { return this.model.ObjectSearchMode; } }

        public int FoundObjectsCount
        {
            get { return this.foundObjectsCount; }
            set 
            { 
                this.foundObjectsCount = value;
                // The event is raised even when the value is unchanged; the empty delegate on
                // PropertyChanged lets this call skip a null check.
                this.PropertyChanged(this, new PropertyChangedEventArgs("FoundObjectsCount"));
            }
        }

        /// <summary>
        /// Stays false until PrepareToResult supplies a source, and also while that source has no
        /// DataConnection.
        /// </summary>
        public bool IsCommandEnable { get { return this.connectionSupport != null && this.connectionSupport.DataConnection != null; } }

        public void PrepareToResult(IDataConnectionSupport connectionSupport)
        {
            // The defaults are no filter text, case-sensitive matching, no whole-word restriction
            // and wildcards on.
            PrepareToResult(connectionSupport, string.Empty, true, false, true);
        }

        public void PrepareToResult(IDataConnectionSupport connectionSupport, string filter, bool matchCase, bool wholeWords, bool useWildCards)
        {
            this.connectionSupport = connectionSupport;
            this.searchResultDetailsView.OnReady();
            this.searchResultDetailsView.UpdateFilter(filter, matchCase, wholeWords, useWildCards);
        }

        public ISearchResultItem SearchResultItem
        {
            get { return this.searchResultItem; }
            set
            {
                searchResultItem = value;
                this.PropertyChanged(this, new PropertyChangedEventArgs("SearchResultItem"));
            }
        }

        public void Navigate()
        {
            // With no row selected there is nothing to navigate to, so the call is ignored.
            if (SearchResultItem == null)
                return;

            SearchResultItem.Navigate();
        }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };
    }
}
