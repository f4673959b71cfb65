namespace NA
{
    #region Using Directives

    using System;
    using Devart.SytaTor.LanguageService.Lexer;

    #endregion

    /// <summary>
    /// Forwards every token seen by the base listener to subscribers, after the base handling has
    /// run.
    /// </summary>
    internal class TokenListener : nPE
    {
        public event EventHandler<IToken> TokenMatched;

        public override void rbT(IToken token)
        {
            base.rbT(token);
            TokenMatched?.Invoke(this, token);
        }
    }
}
