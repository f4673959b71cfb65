/*
 * Holds the SQL viewer items selected in the presentation layer, together with the IoC container
 * passed at construction. The container cannot be replaced later. SelectedItems notifies listeners
 * of every change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.Shell;

namespace FindInvalidObjectsPresentation
{
    internal class SqlViewerState : INotifyPropertyChanged
    {
        private IEnumerable<SqlViewerViewModelItem> selectedItems;
        private IIocContainer container;

        public SqlViewerState(IIocContainer container)
        {
            SetContainer(container);
        }
        
        public IIocContainer GetContainer() => container;

        private void SetContainer(IIocContainer value)
        {
            container = value;
        }

        public IEnumerable<SqlViewerViewModelItem> SelectedItems
        {
            get => selectedItems;
            set
            {
                // No equality check is made, so assigning the same sequence still raises
                // PropertyChanged and makes listeners refresh.
                selectedItems = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedItems)));
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
