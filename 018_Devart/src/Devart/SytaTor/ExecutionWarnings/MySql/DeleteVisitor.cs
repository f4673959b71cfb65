/*
 * Turns each OnDeleteKeyword callback into a DeleteKeywordFound event carrying the same token,
 * after the empty base hook has run.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class DeleteVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> DeleteKeywordFound;

        public override void OnDeleteKeyword(IToken token)
        {
            base.OnDeleteKeyword(token);
            if(this.DeleteKeywordFound != null)
            {
                this.DeleteKeywordFound(this, token);
            }
        }
    }
}
