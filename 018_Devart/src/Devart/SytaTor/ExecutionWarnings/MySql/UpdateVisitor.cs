/*
 * Turns each OnUpdateKeyword callback into an UpdateKeywordFound event carrying the same token,
 * after the empty base hook has run.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class UpdateVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> UpdateKeywordFound;

        public override void OnUpdateKeyword(IToken token)
        {
            base.OnUpdateKeyword(token);
            if(this.UpdateKeywordFound != null)
            {
                this.UpdateKeywordFound(this, token);
            }
        }
    }
}
