/*
 * Contract for setting an owner model, building a label for a document model with a flag, and
 * escaping text.
 */
using Devart.SytaTor.Documenter;

namespace DocModelOperations
{
    internal interface IDocNameFormatter
    {
        void SetOwner(IDocModel owner);
        string BuildLabel(IDocModel model, bool flag);
        string EscapeText(string text);
    }
}
