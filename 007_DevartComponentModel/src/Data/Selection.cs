using System.Linq;

namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// What a view has selected: the focused element and the selected elements.
    /// </summary>
    public sealed class Selection
    {
        public static readonly Selection Empty = new Selection(null, SelectionElements.Empty);

        public Selection(ISelectionElement focused, SelectionElements selected)
        {
            Focused = focused;
            Selected = selected ?? SelectionElements.Empty;
        }

        public ISelectionElement Focused { get; }

        public SelectionElements Selected { get; }

        public bool IsEmpty => Focused == null && Selected.Count == 0;

        /// <summary>The model objects of the selected elements that have one.</summary>
        public IModelObject[] SelectedData => Selected.Select(element => element.Data).Where(data => data != null).ToArray();

        public override bool Equals(object obj) => obj is Selection other && Equals(Focused, other.Focused) && Selected.Equals(other.Selected);

        public override int GetHashCode() => HashCodeBuilder.BuildHashCode(Focused, Selected);
    }
}
