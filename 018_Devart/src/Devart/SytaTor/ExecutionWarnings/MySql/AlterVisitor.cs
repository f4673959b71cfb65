/*
 * Turns each OnAlterKeyword callback into an AlterKeywordFound event carrying the same token,
 * after the empty base hook has run.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class AlterVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> AlterKeywordFound;

        public override void OnAlterKeyword(IToken token)
        {
            base.OnAlterKeyword(token);
            if(this.AlterKeywordFound != null)
            {
                this.AlterKeywordFound(this, token);
            }
        }
    }
}
