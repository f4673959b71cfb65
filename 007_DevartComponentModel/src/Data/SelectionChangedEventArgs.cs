using System;

namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// The selection of a view before and after it changed.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(Selection newSelection, Selection oldSelection)
        {
            NewSelection = newSelection;
            OldSelection = oldSelection;
        }

        public Selection NewSelection { get; }

        public Selection OldSelection { get; }
    }
}
