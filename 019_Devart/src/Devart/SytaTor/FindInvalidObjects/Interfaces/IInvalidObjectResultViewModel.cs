/*
 * Declares the model behind the invalid object results grid. Results are added one at a time and
 * can be read back as the selected set, cleared, exported to a CSV file asynchronously, or bound
 * to a check-column grid view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.Shell;
using Devart.Shell.Controls;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
    public interface IInvalidObjectResultViewModel: INotifyPropertyChanged
    {
        IBindingList Items { get; set; }
        long CheckedCount { get; set; }
        List<SqlViewerViewModelItem> SelectedItems { get; set; }
        void AddResult(InvalidObjectModel result);
        IEnumerable<InvalidObjectModel> GetSelectedResults();

        void ClearAll();
        /// <summary>
        /// Carries the InvalidObjectModel of a row, the same model type that
        /// IObjectsExplorerNavigator.Navigate accepts.
        /// </summary>
        event EventHandler<EventArgs<InvalidObjectModel>> OnNavigateToExplorer;
        /// <summary>
        /// Takes a row index rather than a model, so the implementation maps the index to its item.
        /// </summary>
        void NavigateToExplorer(int itemIndex);
        Task ExportDataToCsv(IIocContainer container, string fileName);
        void SetupGridView(CheckColumnGridView gridView);

    }
}
