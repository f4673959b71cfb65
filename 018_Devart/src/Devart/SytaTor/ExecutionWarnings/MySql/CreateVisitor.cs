/*
 * Turns each OnCreateKeyword callback into a CreateKeywordFound event carrying the same token,
 * after the empty base hook has run.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class CreateVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> CreateKeywordFound;

        public override void OnCreateKeyword(IToken token)
        {
            base.OnCreateKeyword(token);
            if(this.CreateKeywordFound != null)
            {
                this.CreateKeywordFound(this, token);
            }
        }
    }
}
