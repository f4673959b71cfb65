/*
 * Passes the first token reported by the token rule base on to TokenMatched subscribers, after the
 * base handler has run.
 */
namespace MySqlExecutionWarnings
{
    #region Using Directives

    using System;
    using Devart.SytaTor.ExecutionWarnings.MySql;
    using Devart.SytaTor.LanguageService.Lexer;

    #endregion

    internal class TokenListener : TokenRule
    {
        public event EventHandler<IToken> TokenMatched;

        public override void FirstTokenHandler(IToken token)
        {
            base.FirstTokenHandler(token);
            TokenMatched?.Invoke(this, token);
        }
    }
}
