/*
 * Turns each OnDropKeyword callback into a DropKeywordFound event carrying the same token, after
 * the empty base hook runs.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class DropVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> DropKeywordFound;

        public override void OnDropKeyword(IToken token)
        {
            base.OnDropKeyword(token);
            if(this.DropKeywordFound != null)
            {
                this.DropKeywordFound(this, token);
            }
        }
    }
}
