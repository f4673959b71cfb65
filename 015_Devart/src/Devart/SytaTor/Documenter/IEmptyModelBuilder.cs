/*
 * Contract for building a document model under a given owner, taking no database object as input.
 */
namespace Devart.SytaTor.Documenter
{
    public interface IEmptyModelBuilder
    {
        IDocModel Build(IDocModel owner);
    }
}
