/*
 * Contracts for an item with a settable included flag and for a document model that also exposes
 * its contained objects and their count.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.Documenter
{
    public interface IIncludable
    {
        bool Included { get; set; }
    }

    public interface IDocModelCollection : IDocModel
    {
        int ObjectsCount { get; }
        IEnumerable<IDocModel> Objects { get; }
    }
}
