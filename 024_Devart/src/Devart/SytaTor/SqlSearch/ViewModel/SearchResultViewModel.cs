/*
 * Backs the search results grid by holding the result list, the current selection and a watermark
 * message, and by handling the grid's commands. A search should call PrepareToResult first, which
 * clears Items and, through Clear, gives it a list type that matches the current search mode.
 * OnAddResult then appends items under a lock on this instance, and OnSearchCompleted shows a
 * no-matches message if nothing arrived. The same lock guards deletion and the snapshot taken for
 * CSV export, which builds a DataTable of the visible columns and writes it to a file on a
 * background task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.DataExport;
using Devart.SytaTor.SqlSearch.Interfaces;
using Devart.SytaTor.SqlSearch.View;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Attributes;
using SearchOperations;
using Devart.SytaTor.SqlSearch.Common;

namespace Devart.SytaTor.SqlSearch.ViewModel;

internal class SearchResultViewModel : INotifyPropertyChanged, ISearchResultCommandHandler
{
	private bool useGroups;

	private readonly SearchResultView searchResultView;

	private ISearchResultItem selectedItem;

	private readonly SqlSearchSettings searchModel;

	/// <summary>
	/// Set only by PrepareToResult. While it is null, IsCommandEnable is false, so the navigate and
	/// delete checks fail.
	/// </summary>
	private IDataConnectionSupport connectionSupport;

	private readonly IIocContainer container;

    /// Occurs when a property value changes.
    public event PropertyChangedEventHandler PropertyChanged;

    public SearchResultPopupProvider PopupProvider { get; }

    public IBindingList Items { get; set; }

    public ISearchResultItem SelectedItem
    {
        get => selectedItem;
        set
        {
            selectedItem = value;
            // The event is raised on every assignment, even when the same item is set again.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SelectedItem"));
        }
    }

    public string Watermark { get; set; }

    public bool IsError { get; set; }

    public bool UseGroup
    {
        get => useGroups;
        set
        {
            // The flag is stored before GroupByType runs on the view.
            useGroups = value;
            searchResultView.GroupByType();
        }
    }

    public ObjectSearchMode SearchMode => searchModel.ObjectSearchMode;

    public bool UseObjectExplorer { get; private set; }

    /// <summary>
    /// A null connection support and a support with no DataConnection both disable the commands.
    /// </summary>
    public bool IsCommandEnable => connectionSupport?.DataConnection != null;

    public bool CanExportToCsv => Items.Count > 0;

    public bool IsColumnVisible(string name)
	{
		// When no ISearchResultItemProvider is registered, every column counts as visible;
		// otherwise the provider decides for each property name.
		return !container.IsRegistered<ISearchResultItemProvider>() || container.Resolve<ISearchResultItemProvider>().IsBindableProperty(name);
	}

	public void ShowPopupMenu(Point position)
	{
        if (SelectedItem == null)
        {
            return;
        }

        var dbObject = SelectedItem.GetDbObject();

        if (dbObject == null)
        {
            return;
        }

        // The popup opens only when the selection maps to a database object, and it receives that
        // single object as a one-element list.
        ServiceManager.CommandBars.ShowPopup(position, new List<IDbObject> { dbObject }, PopupProvider);

	}

	public SearchResultViewModel(IIocContainer container, SqlSearchSettings searchModel, SearchResultView view)
	{
		searchResultView = view;
		// The view is linked to this view model first. Items always starts as an object-item list
		// whatever the mode, and Clear later swaps its type if the mode needs it.
		searchResultView.ViewModel = this;
		this.searchModel = searchModel;
		this.container = container;
		Items = new BindingList<SearchResultByObjectItem>();
		PopupProvider = new SearchResultPopupProvider(this);
		Watermark = CommonServicesSR.SqlSearchTextBeforeSearch;
	}

	public void PrepareToResult(IDataConnectionSupport connectionSupport, bool start)
	{
		SetWatermarkText(string.Empty);
		this.connectionSupport = connectionSupport;
		Clear();
		// UseObjectExplorer becomes true exactly when the explorer service has no window.
		UseObjectExplorer = container.Resolve<IExplorerService>().Window == null;
		searchResultView.OnReady(start);
	}

	public void OnSearchCompleted()
	{
		// This acts only on an empty result. When there are results, the empty watermark set in
		// PrepareToResult stays.
		if (Items.Count == 0)
		{
			SetWatermarkText(CommonServicesSR.SqlSearchNoMatchesFound);
			searchResultView.OnReady(false);
		}
	}

    public void OnAddResult(IFindObjectResult findResult)
    {
        // This lock on the instance is shared with DeleteObjects and with the export snapshot, so
        // adds cannot interleave with removal or copying.
        lock (this)
        {
            // The item class follows the mode and must match the list type Clear chose. Results
            // that arrive in any other mode are dropped.
            if (searchModel.ObjectSearchMode is ObjectSearchMode.ObjectByDefinition or ObjectSearchMode.ObjectByDependency)
            {
                var item = new SearchResultByObjectItem(findResult, searchModel.ObjectSearchMode);
                Items.Add(item);
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Items)));
            }
            else if (searchModel.ObjectSearchMode == ObjectSearchMode.DataByValue)
            {
                var item = new SearchResultByDataItem(findResult);
                Items.Add(item);
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Items)));
            }
        }
    }

    public bool CanDeleteObjects(IEnumerable<IDbObject> dbObjects)
	{
		// Deletion needs a live connection and an object search. An empty sequence passes, while
		// any object with an OwnerObject disables it.
		bool result = dbObjects != null && IsCommandEnable && SearchMode != ObjectSearchMode.DataByValue;
		if (result)
		{
            foreach (IDbObject current in dbObjects)
            {
                if (!(current.OwnerObject == null))
                {
                    result = false;
                    break;
                }
            }
		}
		return result;
	}

	public void DeleteObjects(IEnumerable<IDbObject> dbObjects)
	{
		if (dbObjects == null)
		{
			return;
		}
		lock (this)
		{
			if (ServiceManager.Messages.AskQuestion(null, DbStringsRes.ConfirmDeleteObjects))
			{
				foreach (IDbObject current in dbObjects)
				{
					// Each object is deleted through the explorer hierarchy of the connection
					// captured in PrepareToResult.
					container.Resolve<IExplorerService>().GetHierarchy(connectionSupport).DeleteObject(current, false);
				}
				// Rows are chosen by IsDependent against the current selection, not by the passed
				// objects. ToList copies them first, so removing them does not change the sequence
				// being walked.
				IEnumerable<SearchResultByObjectItem> enumerable = (Items as BindingList<SearchResultByObjectItem>).Where((SearchResultByObjectItem x) => x.IsDependent(selectedItem)).ToList();
				foreach (SearchResultByObjectItem item in enumerable)
				{
					Items.Remove(item);
				}
			}
		}
	}

	public bool CanClearAll()
	{
		// Clear All is unavailable while a search is still running.
		return Items.Count > 0 && !searchModel.SearchProcessing;
	}

	public bool CanNavigateToSource()
	{
		return SelectedItem != null && IsCommandEnable;
	}

	public void NavigateToExplorer(IEnumerable<IDbObject> dbObjects)
	{
		// Navigation uses the selected item and ignores the argument.
		SelectedItem?.Navigate();
	}

	public void Clear()
	{
        // A list whose type already matches the mode is reused; otherwise a new list replaces it.
        // The change event fires in every case, so bindings pick up a replaced instance.
        if (searchModel.ObjectSearchMode is ObjectSearchMode.ObjectByDefinition or ObjectSearchMode.ObjectByDependency)
        {
            if (Items is BindingList<SearchResultByObjectItem>)
            {
                Items.Clear();
            }
            else
            {
                Items = new BindingList<SearchResultByObjectItem>();
            }
        }
        else if (searchModel.ObjectSearchMode == ObjectSearchMode.DataByValue)
        {
            if (Items is BindingList<SearchResultByDataItem>)
            {
                Items.Clear();
            }
            else
            {
                Items = new BindingList<SearchResultByDataItem>();
            }
        }
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Items"));
        // Resetting the selection raises its own change notification too.
        SelectedItem = null;
	}

	public void ExportToCsv()
	{
		using SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.Filter = GlossaryRes.CsvFileFilter;
		if (saveFileDialog.ShowDialog() == DialogResult.OK)
		{
			// The export starts only when the user confirms the dialog.
			RunExportToCsv(saveFileDialog.FileName);
		}
	}

	private void RunExportToCsv(string fileName)
	{
		// The table is built on the calling thread before Task.Run, so it reflects the items at
		// the moment of export, and only the file writing runs in the background.
		DataTable dataSource = ConvertItemsToDataTable();
		Task.Run(delegate
		{
			try
			{
				IDataExportCsv service = container.Resolve<IDataExportCsv>();
				service.DataSource = dataSource;
				using FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
				service.Export(stream);
			}
			catch (Exception exception)
			{
				// The task is not awaited, so failures are reported here instead of reaching the
				// caller.
				ServiceManager.HandleException(this, exception);
            }
        });
	}

	private void SetWatermarkText(string text, bool isError = false)
	{
		Watermark = text;
        // isError defaults to false, so any call that omits it clears the error state.
        IsError = isError;
	}

	private DataTable ConvertItemsToDataTable()
	{
		DataTable dataTable = new DataTable();
		// Whether the Schema column is included shifts the index of every column after it.
		var isSchemaVisible = IsColumnVisible("Schema");
	    if (SearchMode is ObjectSearchMode.ObjectByDefinition or ObjectSearchMode.ObjectByDependency)
	    {
	        dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByObjectItem), "Name"));
	        dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByObjectItem), "OwnerName"));
	        if (isSchemaVisible)
	        {
	            dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByObjectItem), "Schema"));
	        }
	        dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByObjectItem), "Database"));
	        dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByObjectItem), "DisplayObjectType"));
	        dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByObjectItem), "FoundIn"));
	        List<SearchResultByObjectItem> objectItems;
	        lock (this)
	        {
	            // Items is copied under the lock, and OfType skips entries of the other item
	            // class.
	            objectItems = Items.OfType<SearchResultByObjectItem>().ToList();
	        }
	        foreach (var item in objectItems)
	        {
	            // For example, with Schema hidden the row fills Name at 0, OwnerName 1, Database
	            // 2, DisplayObjectType 3 and FoundIn 4. With Schema visible it is placed at 2, and
	            // FoundIn ends at 5.
	            int columnIndex = 0;
	            var row = dataTable.NewRow();
	            row[columnIndex++] = item.Name;
	            row[columnIndex++] = item.OwnerName;
	            if (isSchemaVisible)
	            {
	                row[columnIndex++] = item.Schema;
	            }
	            row[columnIndex++] = item.Database;
	            row[columnIndex++] = item.DisplayObjectType;
	            row[columnIndex] = item.FoundIn;
	            dataTable.Rows.Add(row);
	        }
	    }
        else if (SearchMode == ObjectSearchMode.DataByValue)
        {
            dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByDataItem), "Name"));
            if (isSchemaVisible)
            {
                dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByDataItem), "Schema"));
            }
            dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByDataItem), "Database"));
            dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByDataItem), "DisplayObjectType"));
            dataTable.Columns.Add(GetDisplayName(typeof(SearchResultByDataItem), "MatchesCount"));
            List<SearchResultByDataItem> dataItems;
            lock (this)
            {
                dataItems = Items.OfType<SearchResultByDataItem>().ToList();
            }
            foreach (var item in dataItems)
            {
                int columnIndex = 0;
                var row = dataTable.NewRow();
                row[columnIndex++] = item.Name;
                if (isSchemaVisible)
                {
                    row[columnIndex++] = item.Schema;
                }
                row[columnIndex++] = item.Database;
                row[columnIndex++] = item.DisplayObjectType;
                // MatchesCount lands at index 3 when Schema is hidden and at 4 when it is shown.
                row[columnIndex] = item.MatchesCount;
                dataTable.Rows.Add(row);
            }
        }
        return dataTable;
	}

	private static string GetDisplayName(Type type, string propertyName)
	{
		// The header text comes from the ResourceDisplayNameAttribute on the named property, so
		// both the property and the attribute must exist.
		return type.GetProperty(propertyName).GetCustomAttribute<ResourceDisplayNameAttribute>().DisplayName;
	}
}
