/*
 * Each time TokenRule reports a TRUNCATE token, runs the base handling and then invokes every
 * handler added through AddTruncateHandler with that token; with no handler added, nothing is
 * invoked.
 */
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Raised for every TRUNCATE token.
    /// </summary>
    class TruncateTokenRule : TokenRule
    {
        private System.EventHandler<IToken> truncateFound;

        public override void TruncateTokenHandler(IToken token)
        {
            base.TruncateTokenHandler(token);
            truncateFound?.Invoke(this, token);
        }

        public void AddTruncateHandler(System.EventHandler<IToken> value)
        {
            this.truncateFound += value;
        }
    }
}
