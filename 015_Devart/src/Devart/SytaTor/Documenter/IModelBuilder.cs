/*
 * Builds a document model from a database object and its owner, and in a separate call wires its
 * dependencies from models grouped by object type.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.Documenter
{
    public interface IModelBuilder
    {
        IDocModel Build(IDbObjectModel dbObject, IDocModel owner, BuilderContext builderContext);
        void BuildDependencies(IDocModel docModel, IDictionary<DbObjectType, IEnumerable<IDocModel>> docCollections);
    }
}
