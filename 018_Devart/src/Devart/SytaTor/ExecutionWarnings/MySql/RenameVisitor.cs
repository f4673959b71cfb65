/*
 * Turns each OnRenameKeyword callback into a RenameKeywordFound event carrying the same token,
 * after the empty base hook has run.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class RenameVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> RenameKeywordFound;

        public override void OnRenameKeyword(IToken token)
        {
            base.OnRenameKeyword(token);
            if(this.RenameKeywordFound != null)
            {
                this.RenameKeywordFound(this, token);
            }
        }
    }
}
