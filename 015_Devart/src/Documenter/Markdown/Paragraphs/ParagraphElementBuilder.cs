namespace Documenter.Markdown.Paragraphs
{
    /// <summary>
    /// Writes a Markdown paragraph: the text, then a blank line that ends it.
    /// </summary>
    internal class ParagraphElementBuilder : Devart.SytaTor.Documenter.IElementBuilder
    {
        public string Text { get; set; }

        public void Build(System.IO.TextWriter writer)
        {
            writer.WriteLine(Text);
            writer.WriteLine();
        }
    }
}
