/*
 * On every UPDATE token TokenRule reports, runs the base handling first and then calls each
 * handler added through AddUpdateHandler with the token; if none was added, nothing is called.
 */
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Raised for every UPDATE token.
    /// </summary>
    class UpdateTokenRule : TokenRule
    {
        private System.EventHandler<IToken> updateFound;

        public override void UpdateTokenHandler(IToken token)
        {
            base.UpdateTokenHandler(token);
            updateFound?.Invoke(this, token);
        }

        public void AddUpdateHandler(System.EventHandler<IToken> value)
        {
            this.updateFound += value;
        }
    }
}
