/*
 * Turns each OnInsertKeyword callback into an InsertKeywordFound event carrying the same token,
 * after the empty base hook has run.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class InsertVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> InsertKeywordFound;

        public override void OnInsertKeyword(IToken token)
        {
            base.OnInsertKeyword(token);
            if(this.InsertKeywordFound != null)
            {
                this.InsertKeywordFound(this, token);
            }
        }
    }
}
