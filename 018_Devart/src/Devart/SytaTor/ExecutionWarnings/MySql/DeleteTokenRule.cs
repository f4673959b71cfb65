/*
 * Each time TokenRule reports a DELETE token, runs the base handling and then invokes every
 * handler added through AddDeleteHandler with that token; with no handler added, nothing is
 * invoked.
 */
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Raised for every DELETE token.
    /// </summary>
    class DeleteTokenRule : TokenRule
    {
        private System.EventHandler<IToken> deleteFound;

        public override void DeleteTokenHandler(IToken token)
        {
            base.DeleteTokenHandler(token);
            deleteFound?.Invoke(this, token);
        }

        public void AddDeleteHandler(System.EventHandler<IToken> value)
        {
            this.deleteFound += value;
        }
    }
}
