/*
 * Each time TokenRule reports a WHERE token, runs the base handling and then invokes every handler
 * added through AddWhereHandler with that token; with no handler added, nothing is invoked.
 */
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Raised for every WHERE token.
    /// </summary>
    class WhereTokenRule : TokenRule
    {
        private System.EventHandler<IToken> whereFound;

        public override void WhereTokenHandler(IToken token)
        {
            base.WhereTokenHandler(token);
            whereFound?.Invoke(this, token);
        }

        public void AddWhereHandler(System.EventHandler<IToken> value)
        {
            this.whereFound += value;
        }
    }
}
