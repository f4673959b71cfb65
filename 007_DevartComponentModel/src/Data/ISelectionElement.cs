using System.Collections.Generic;

namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// A selectable element of a view (a row or a group row): its model object, its parent group and its children.
    /// </summary>
    public interface ISelectionElement : IEnumerable<ISelectionElement>
    {
        IModelObject Data { get; }

        ISelectionElement Parent { get; }

        int Count { get; }

        IReadOnlyCollection<ISelectionElement> GetChildren(TraversalDepth depth = TraversalDepth.Current);
    }
}
