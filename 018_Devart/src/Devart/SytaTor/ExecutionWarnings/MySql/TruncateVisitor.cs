/*
 * Turns each OnTruncateKeyword callback into a TruncateKeywordFound event carrying the same token,
 * after the empty base hook has run.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class TruncateVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> TruncateKeywordFound;

        public override void OnTruncateKeyword(IToken token)
        {
            base.OnTruncateKeyword(token);
            if(this.TruncateKeywordFound != null)
            {
                this.TruncateKeywordFound(this, token);
            }
        }
    }
}
