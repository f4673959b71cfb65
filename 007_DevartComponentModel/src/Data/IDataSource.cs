using System;
using System.Collections;

namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// Rows a view shows: StructureChanged when rows come or go, StateChanged when an item's state changes or loading starts or ends.
    /// </summary>
    public interface IDataSource : IEnumerable
    {
        bool IsLoading { get; }

        /// <summary>
        /// The collection of the source's items.
        /// </summary>
        object DataSource { get; }

        event EventHandler StateChanged;

        event EventHandler StructureChanged;
    }
}
