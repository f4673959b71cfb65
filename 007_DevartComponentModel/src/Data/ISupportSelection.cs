using System;

namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// A view whose selection can be read, watched and set by model objects.
    /// </summary>
    public interface ISupportSelection
    {
        Selection Selection { get; }

        event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void Select(IModelObject focused, params IModelObject[] selected);
    }
}
