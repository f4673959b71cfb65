/*
 * Holds the result grid of an invalid-object search as a bindable list of rows, which subclasses
 * fill through AddResult. Rows are read back as ResultViewModelItem, and each row pairs a model
 * with one error, so several rows can share a model. For that reason, GetSelectedResults and
 * ExportDataToCsv reduce rows to distinct models. CheckedCount and SelectedItems raise change
 * notifications for bound views. ClearAll empties the list and resets the count, and
 * NavigateToExplorer passes a row's model to subscribers of OnNavigateToExplorer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Devart.SytaTor.FindInvalidObjects.Actions;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;

namespace Devart.SytaTor.FindInvalidObjects.ViewModel
{
    public abstract class InvalidObjectResultViewModel 
        : ViewModelBase, IInvalidObjectResultViewModel
    {
        public event EventHandler<EventArgs<InvalidObjectModel>> OnNavigateToExplorer;
        private long checkedCount;
        private List<SqlViewerViewModelItem> selectedItems;

        public IBindingList Items { get; set; }
        
        public abstract void AddResult(InvalidObjectModel result);

        public InvalidObjectResultViewModel()
        {
        }
        
        public long CheckedCount 
        {
            get => checkedCount;
            set
            {
                // The notification is raised only on a real change, so rebinding the same value
                // triggers no view refresh.
                if (checkedCount != value)
                {
                    checkedCount = value;
                    RaisePropertiesChanged(nameof(CheckedCount));
                }
            }
        }

        public List<SqlViewerViewModelItem> SelectedItems 
        {
            get => selectedItems;
            set
            {
                if (selectedItems != value)
                {
                    selectedItems = value;
                    RaisePropertiesChanged(nameof(SelectedItems));
                }
            }
        }

        /// <summary>
        /// OfType skips rows of other types. Distinct collapses a model that appears once per error
        /// into a single entry; for example, two checked rows of one model yield one result.
        /// </summary>
        public IEnumerable<InvalidObjectModel> GetSelectedResults() =>
            Items.OfType<ResultViewModelItem>()
                .Where(i => i.Checked).Select(i => i.Model).Distinct();

        public void ClearAll()
        {
            foreach (var item in Items)
            {
                // Each row goes through TryDispose while it is still in the list, and only then
                // does Clear drop the rows.
                item.TryDispose();
            }

            Items.Clear();

            CheckedCount = 0;
        }
        
        public void NavigateToExplorer(int itemIndex)
        {
            // Only -1, the usual "no row" value from a grid, is rejected here. Other out-of-range
            // indices fail in the IBindingList indexer, and a row of another type fails at the
            // cast below.
            if (itemIndex == -1)
            {
                throw new IndexOutOfRangeException("Index can't be negative");
            }

            var selectedItem = (ResultViewModelItem)Items[itemIndex];
            
            OnNavigateToExplorer?.Invoke(this, new EventArgs<InvalidObjectModel>(selectedItem.Model));
        }
        
        public async Task ExportDataToCsv(IIocContainer container, string fileName)
        {
            // An empty name is also reported as ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(nameof(fileName),"FileName can't be null or empty");
            }

            // This check counts all rows before they are filtered by type, so a list holding only
            // other row types passes and exports an empty set.
            if (Items.Count == 0)
            {
                throw new ArgumentException("No items to export");
            }

            var resultItems = Items.OfType<ResultViewModelItem>()
                .Select(item => item.Model).Distinct().ToList();
            
            await ExportToCsv.ExportAsync(container, fileName, resultItems);
        }
        
        public virtual void SetupGridView(CheckColumnGridView gridView)
        {
            var typeColumn = gridView.Columns["Type"];
            typeColumn.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            // MinWidth is set to the same value as Width, so the user cannot shrink the column
            // below its content width plus 32 DPI-scaled pixels.
            typeColumn.Width = typeColumn.MinWidth = typeColumn.GetBestWidth() + WinUtils.Scale(32);
            
            var nameColumn = gridView.Columns["Name"];
            nameColumn.Width = nameColumn.MinWidth = nameColumn.GetBestWidth();
        }
    }
}
