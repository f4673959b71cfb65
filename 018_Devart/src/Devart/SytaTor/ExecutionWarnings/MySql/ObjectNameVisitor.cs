/*
 * Joins consecutive identifier parts into ObjectName and raises ObjectNameFound with the first
 * part's token when a non-identifier token or the statement end closes the name.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class ObjectNameVisitor : StatementTokenVisitor
    {
        /// <summary>
        /// Null means no name is being collected; firstToken marks where the name starts and
        /// lastToken holds the previous part.
        /// </summary>
        private IToken firstToken;
        private IToken lastToken;

        public string ObjectName { get; private set; }

        public event EventHandler<IToken> ObjectNameFound;

        public override void OnToken(IToken token)
        {
            base.OnToken(token);

            if(token.IsIdentifier())
            {
                return;
            }

            this.CompleteName();
        }

        public override void OnIdentifierPart(IToken token)
        {
            base.OnIdentifierPart(token);
            this.AppendPart(token);
        }

        public override void OnStatementEnd(IToken token)
        {
            base.OnStatementEnd(token);
            this.CompleteName();
        }

        private void AppendPart(IToken token)
        {
            if (this.firstToken == null)
            {
                this.firstToken = this.lastToken = token;
                this.ObjectName = token.Text;
                return;
            }

            // A space separates two parts unless either of them has type 71; for example, parts a
            // and b that are both of other types give "a b".
            if(this.lastToken.Type != 71 && token.Type != 71)
            {
                this.ObjectName = this.ObjectName + " ";
            }

            this.ObjectName = this.ObjectName + token.Text;
            this.lastToken = token;
        }

        private void CompleteName()
        {
            if(this.firstToken == null)
            {
                return;
            }

            if(this.ObjectNameFound != null)
            {
                this.ObjectNameFound(this, this.firstToken);
            }

            // ObjectName is not cleared here, so handlers read it during the event, and it keeps
            // its value until the next name starts.
            this.firstToken = this.lastToken = null;
        }
    }
}
