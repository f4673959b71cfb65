/*
 * Declares four resource kinds and a director that builds either a whole DocModel from server
 * objects or one document model for a database object under an owner.
 */
using System.Collections.Generic;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Documenter
{
    public enum ResourceType
    {
        Script,
        Style,
        Image,
        Ref
    }

    public interface IModelDirector
    {
        DocModel Build(IEnumerable<IDbObjectModel> servers);
        IDocModel Build(IDbObjectModel dbObject, IDocModel owner, BuilderContext builderContext);
    }
}
