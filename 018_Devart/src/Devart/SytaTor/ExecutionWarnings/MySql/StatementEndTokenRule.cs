using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Raises StatementDelimiter at each statement delimiter, and StatementEnd wherever a statement ends: at a delimiter
    /// and at the end of the script, when the script does not end with a delimiter.
    /// </summary>
    class StatementEndTokenRule : TokenRule
    {
        private System.EventHandler<IToken> statementEnd;
        private System.EventHandler<IToken> statementDelimiter;
        private IToken lastDelimiter;

        public override void StatementDelimiterTokenHandler(IToken token)
        {
            base.StatementDelimiterTokenHandler(token);
            this.lastDelimiter = token;
            statementDelimiter?.Invoke(this, token);
            statementEnd?.Invoke(this, token);
        }

        public override void LastTokenHandler(IToken token)
        {
            base.LastTokenHandler(token);
            if (token != this.lastDelimiter)
            {
                statementEnd?.Invoke(this, token);
            }
        }

        public void AddStatementEndHandler(System.EventHandler<IToken> value)
        {
            this.statementEnd += value;
        }

        public void AddStatementDelimiterHandler(System.EventHandler<IToken> value)
        {
            this.statementDelimiter += value;
        }
    }
}
