/*
 * Raises WhereKeywordFound on where-keyword callbacks and StatementEndFound at the end of a
 * statement, so a single subscriber can relate both signals.
 */
using System;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class WhereClauseVisitor : StatementTokenVisitor
    {
        public event EventHandler<IToken> WhereKeywordFound;
        public event EventHandler<IToken> StatementEndFound;

        public override void OnWhereKeyword(IToken token)
        {
            base.OnWhereKeyword(token);
            if(this.WhereKeywordFound != null)
            {
                this.WhereKeywordFound(this, token);
            }
        }

        public override void OnStatementEnd(IToken token)
        {
            // Runs before the event is raised, so StatementEnded is already true when handlers
            // run.
            base.OnStatementEnd(token);
            if(this.StatementEndFound != null)
            {
                this.StatementEndFound(this, token);
            }
        }
    }
}
