/*
 * On every SET token TokenRule reports, runs the base handling first and then invokes each handler
 * added through AddSetHandler with the token; with none added, nothing runs.
 */
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Raised for every SET token.
    /// </summary>
    class SetTokenRule : TokenRule
    {
        private System.EventHandler<IToken> setFound;

        public override void SetTokenHandler(IToken token)
        {
            base.SetTokenHandler(token);
            setFound?.Invoke(this, token);
        }

        public void AddSetHandler(System.EventHandler<IToken> value)
        {
            this.setFound += value;
        }
    }
}
