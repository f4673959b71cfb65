/*
 * Holds three shared Style instances, created once when the class is first used. Each comes from a
 * private subclass whose only change is to return true for UseCache. Because the fields are
 * readonly, every caller shares the same three objects.
 */
namespace Devart.SytaTor.Copilot.Resources
{
    /// <summary>
    /// The shared styles other styles include: links, buttons and code blocks.
    /// </summary>
    public static class Styles
    {
        public static readonly Style Link = new LinkStyle();

        public static readonly Style Button = new ButtonStyle();

        public static readonly Style CodeBlock = new CodeBlockStyle();

        private sealed class LinkStyle : Style
        {
            protected override bool UseCache => true;
        }

        private sealed class ButtonStyle : Style
        {
            protected override bool UseCache => true;
        }

        private sealed class CodeBlockStyle : Style
        {
            protected override bool UseCache => true;
        }
    }
}
