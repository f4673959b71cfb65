/*
 * Turns Text into a Markdown block quote: each '\n'-separated line is written with a "> " prefix,
 * lines are rejoined with '\n', and no trailing newline is written.
 */
using System;
using System.IO;
using Devart.SytaTor.Documenter;

namespace QuoteBlocks
{
	internal class QuoteBlockBuilder : IElementBuilder
	{
		private string text;

        public string Text 
        {
            get 
			{
				return this.text;
			}
            set 
			{
				this.text = value;
			}
        }

        public void Build(TextWriter writer)
        {
            bool first = true;
            // Only '\n' splits, so a "\r\n" line keeps its '\r'. "a\nb" becomes "> a\n> b", and an
            // empty Text yields a single "> ".
            foreach (string each in this.Text.Split('\n'))
            {
                if (!first)
                {
                    writer.Write('\n');
                }
                first = false;
                writer.Write("> ");
                writer.Write(each);
            }
        }
    }
}
