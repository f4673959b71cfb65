/*
 * Three builders: a document tree from a DocModel and starting database names, one database's tree
 * node, and an element written to a TextWriter.
 */
using System.IO;
using Devart.SytaTor.Documenter.ViewModel;

namespace Devart.SytaTor.Documenter
{
    public interface IDocumentTreeBuilder
    {
        TreeViewModel Build(DocModel model, string[] initialDatabases);
    }

    public interface IDatabaseTreeBuilder
    {
        void Build(TreeNodeViewModel node, IDocModel database);
    }

    public interface IElementBuilder
    {
        void Build(TextWriter writer);
    }
}
