/*
 * Inspects comment tokens passed in by the token rule base and raises NoWarnFound or
 * EndNoWarnFound when the comment ends with a nowarn or endnowarn marker.
 */
namespace MySqlExecutionWarnings
{
    #region Using Directives

    using System;
    using Devart.SytaTor.ExecutionWarnings.MySql;
    using System.Text.RegularExpressions;
    using Devart.SytaTor.LanguageService.Lexer;

    #endregion

    internal class NoWarnCommentListener : TokenRule
    {

        public event EventHandler<IToken> NoWarnFound;

        public event EventHandler<IToken> EndNoWarnFound;

        public override void CommentTokenHandler(IToken token)
        {
            base.CommentTokenHandler(token);
            if (Regex.IsMatch(token.Text, string.Format("((/\\*)|(--))\\s*{0}\\s*(\\*/)?$", "nowarn"), RegexOptions.IgnoreCase))
            {
                NoWarnFound?.Invoke(this, token);
            }
            if (Regex.IsMatch(token.Text, string.Format("((/\\*)|(--))\\s*{0}\\s*(\\*/)?$", "endnowarn"), RegexOptions.IgnoreCase))
            {
                EndNoWarnFound?.Invoke(this, token);
            }
        }
    }
}
