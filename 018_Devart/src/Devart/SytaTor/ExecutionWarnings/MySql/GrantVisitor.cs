/*
 * Turns each OnGrantKeyword callback into a GrantKeywordFound event carrying the same token, after
 * the empty base hook has run.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class GrantVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> GrantKeywordFound;

        public override void OnGrantKeyword(IToken token)
        {
            base.OnGrantKeyword(token);
            if(this.GrantKeywordFound != null)
            {
                this.GrantKeywordFound(this, token);
            }
        }
    }
}
