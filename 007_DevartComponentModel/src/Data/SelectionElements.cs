/*
 * Holds a view's selected elements in a fixed array and serves them as a read-only list; Selection
 * keeps one beside its focused element and compares through its Equals, so order counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// The selected elements of a view, in order; two sets are equal when they hold equal elements in the same order.
    /// </summary>
    public sealed class SelectionElements : IReadOnlyList<ISelectionElement>
    {
        public static readonly SelectionElements Empty = new SelectionElements(Array.Empty<ISelectionElement>());

        private readonly ISelectionElement[] elements;

        public SelectionElements(ISelectionElement[] elements)
        {
            this.elements = Argument.VerifyNotNull(elements, "elements");
        }

        public int Count => elements.Length;

        public ISelectionElement this[int index] => elements[index];

        public IEnumerator<ISelectionElement> GetEnumerator() => ((IEnumerable<ISelectionElement>)elements).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override bool Equals(object obj) => obj is SelectionElements other && elements.SequenceEqual(other.elements);

        /// <summary>
        /// Seeded with the count, each element folds in as hash * 31 plus its own hash, null as 0:
        /// elements hashing 1 and 2 give (2 * 31 + 1) * 31 + 2 = 1955.
        /// </summary>
        public override int GetHashCode() => elements.Aggregate(elements.Length, (hash, element) => hash * 31 + (element?.GetHashCode() ?? 0));
    }
}
