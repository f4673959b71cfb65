/*
 * Each time TokenRule reports a FROM token, runs the base handling and then calls every handler
 * added through AddFromHandler, passing the token; if none was added, nothing is called.
 */
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Raised for every FROM token.
    /// </summary>
    class FromTokenRule : TokenRule
    {
        private System.EventHandler<IToken> fromFound;

        public override void FromTokenHandler(IToken token)
        {
            base.FromTokenHandler(token);
            fromFound?.Invoke(this, token);
        }

        public void AddFromHandler(System.EventHandler<IToken> value)
        {
            this.fromFound += value;
        }
    }
}
