/*
 * Raises the single KeywordFound event for both the insert and the replace keyword callbacks, so
 * subscribers see one stream of tokens.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class InsertOrReplaceVisitor : StatementTokenVisitor
    {
        /// <summary>
        /// Shared by both keywords, so a handler can tell them apart only through the token it
        /// receives.
        /// </summary>
        public event EventHandler<IToken> KeywordFound;

        public override void OnInsertKeyword(IToken token)
        {
            base.OnInsertKeyword(token);
            if(this.KeywordFound != null)
            {
                this.KeywordFound(this, token);
            }
        }

        public override void OnReplaceKeyword(IToken token)
        {
            base.OnReplaceKeyword(token);
            if(this.KeywordFound != null)
            {
                this.KeywordFound(this, token);
            }
        }
    }
}
