/*
 * Turns SQL text into HTML with a colour for each token, optionally preceded by a
 * copy-to-clipboard button. The IIocContainer constructor resolves the colorer and syntax schema.
 * Build writes the wrapper divs and calls WriteScript, which tokenizes Text with the token source
 * for Model's server. WriteScript emits line breaks, non-breaking spaces and a coloured font tag
 * per token. GetColorIndex and GetKeywordColorIndex map each token type to a colour index. Model
 * and Text must be set before Build, and the parameterless constructor leaves the container,
 * colorer and schema null, all of which WriteScript reads.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Web.UI;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.LanguageService;
using Devart.Shell;
using Devart.Shell.LanguageService;
using HtmlRendering;

namespace Scripts
{
    class SqlScriptBuilder : IElementBuilder
    {
        IIocContainer container;
        ISqlLexerStyleColorer styleColorer;
        ISyntaxSchema syntaxSchema;
        IDocModel model;
        string text;
        bool showCopyButton;
        public SqlScriptBuilder() { SetShowCopyButton(true); }
        #region IElementBuilder Members

        public IDocModel Model
        {
            get { return model; }
            set { model = value; }
        }//Model

        public string Text
        {
            get { return text; }
            set { text = value; }
        }//Text
        public bool GetShowCopyButton() { return showCopyButton; }
        public void SetShowCopyButton(bool b) { showCopyButton = b; }
        #endregion
        public SqlScriptBuilder(IIocContainer iocContainer)
        {
            SetShowCopyButton(true);
            container = iocContainer;
            styleColorer = iocContainer.Resolve<ISqlLexerStyleColorer>();
            syntaxSchema = iocContainer.Resolve<ISyntaxSchema>();
        }

        public void Build(TextWriter par)
        {
            using (HtmlTextWriter textWriter = HtmlWriterHelper.CreateHtmlWriter(par))
            {
                if (GetShowCopyButton())
                {
                    HtmlWriterHelper.BeginTagWithClass(textWriter, "div", "zero-clipboard");
                    textWriter.Indent++;
                    //add COPY button
                    textWriter.WriteBeginTag("span");
                    textWriter.WriteAttribute("class", "btn-clipboard btn-default panel-default");
                    textWriter.WriteAttribute("data-clipboard-action", "copy");
                    // The button targets the main container's "sqlscript" class written below, so
                    // the copied text is the rendered script.
                    textWriter.WriteAttribute("data-clipboard-target", ".sqlscript");
                    textWriter.WriteAttribute("data-toggle", "tooltip");
                    textWriter.WriteAttribute("title", DocumenterSR.CopyToClipboard);
                    textWriter.Write('>');
                    textWriter.Write(DocumenterSR.Copy);
                    textWriter.WriteEndTag("span");
                    textWriter.Indent--;
                    textWriter.WriteEndTag("div");
                }
                //add main container
                HtmlWriterHelper.BeginTagWithClass(textWriter, "div", "sqlscript panel-default");
                textWriter.Indent++;
                //add script
                WriteScript(textWriter);
                textWriter.Indent--;
                textWriter.WriteEndTag("div");
            }
        }

        #region methods

        private void WriteScript(HtmlTextWriter writer)
        {
            ISqlTokenSource tokenSource = container.Resolve<DocModelUtils>()
                .GetTokenSourceProvider(Model.GetServer())
                .GetTokens(Text, false);
            // Tracks the row of the last token; a "br" is written once per change of End.Y,
            // however many rows it jumps.
            int line = 0;

            while (tokenSource.NextToken())
            {
                int tooken = tokenSource.CurrentToken.RealType;
                string tookenText = ((ICodeToken)tokenSource.CurrentToken).Text;

                // A RealType of -1 ends the output even if the source has more tokens.
                if (tooken == -1) { break; }

                if (line != tokenSource.CurrentToken.End.Y)
                {
                    line = tokenSource.CurrentToken.End.Y;
                    writer.Write("<br>");
                }
                var i = 0;
                // Counts leading plain spaces only. "   FROM" gives i = 3, three nbsp entities,
                // then "FROM". A token of two spaces gives i = 2 and an empty remainder, so no
                // font tag is written.
                while (tookenText.IndexOf(" ", i) == i)
                {
                    i++;
                    writer.Write("&nbsp;");
                }
                if (i > 0)
                {
                    tookenText = tookenText.Substring(i);
                }

                if (!string.IsNullOrEmpty(tookenText))
                {
                    // AddAttribute queues the colour for the next RenderBeginTag, so it must come
                    // right before it.
                    writer.AddAttribute("color", ColorTranslator.ToHtml(
                        styleColorer.GetColorByToken(GetColorIndex(tooken))));
                    writer.RenderBeginTag("font");
                    writer.WriteEncodedText(tookenText);
                    writer.RenderEndTag();
                }
            }
        }
        /// <summary>
        /// Keywords map through their categories, while strings, quoted identifiers and comments
        /// share index 15. Other types are used as the index directly, falling back to 0 when past
        /// the colorer's count. The colorer must also implement IList for that count.
        /// </summary>
        private int GetColorIndex(int tooken)
        {
            if (syntaxSchema.IsKeyword(tooken))
            {
                tooken = GetKeywordColorIndex(tooken);
            }
            else if (HasCategory(tooken, TokenCategory.String)
                || HasCategory(tooken, TokenCategory.QuotedIdent)
                || HasCategory(tooken, TokenCategory.Comment))
            {
                tooken = 15;
            }
            else if (tooken >= ((IList)styleColorer).Count)
            {
                tooken = 0;
            }
            return tooken;
        }

        /// <summary>
        /// Checks run in order, and the first match wins: no category gives 14, Type 48, a function
        /// 47, any flag in the numeric mask or System 46, otherwise 0.
        /// </summary>
        private int GetKeywordColorIndex(int tooken)
        {
            TokenCategory tcategory = syntaxSchema.GetTokenCategories(tooken);
            if (tcategory == TokenCategory.None) { return 14; }

            if (tcategory.HasFlag(TokenCategory.Type)) { return 48; }
            if (syntaxSchema.IsFunction(tooken, true)) { return 47; }
            if (((int)tcategory & 4864) != 0) { return 46; }
            if (tcategory.HasFlag(TokenCategory.System)) { return 46; }
            return 0;
        }
        private bool HasCategory(int ar, TokenCategory cat)
        {
            // True only when every bit of cat is set, which for a single flag matches HasFlag.
            return (syntaxSchema.GetTokenCategories(ar) & cat) == cat;
        }
        #endregion
    }
}
