/*
 * Base class whose virtual hooks, one for each token kind of interest, do nothing by default;
 * subclasses override the ones they need and call the base method first.
 */
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class StatementTokenVisitor
    {
        /// <summary>
        /// Becomes true on the first OnStatementEnd call and stays true afterwards, because nothing
        /// here resets it.
        /// </summary>
        public bool StatementEnded { get; private set; }

        public virtual void OnToken(IToken token)
        {
        }

        public virtual void OnWhereKeyword(IToken token)
        {
        }

        public virtual void OnDeleteKeyword(IToken token)
        {
        }

        public virtual void OnUpdateKeyword(IToken token)
        {
        }

        public virtual void OnDropKeyword(IToken token)
        {
        }

        public virtual void OnTruncateKeyword(IToken token)
        {
        }

        public virtual void OnAlterKeyword(IToken token)
        {
        }

        public virtual void OnRenameKeyword(IToken token)
        {
        }

        public virtual void OnGrantKeyword(IToken token)
        {
        }

        public virtual void OnStatementEnd(IToken token)
        {
            // Overrides must call this base method to keep StatementEnded accurate, as
            // WhereClauseVisitor and ObjectNameVisitor do.
            this.StatementEnded = true;
        }

        public virtual void OnInsertKeyword(IToken token)
        {
        }

        public virtual void OnCreateKeyword(IToken token)
        {
        }

        public virtual void OnReplaceKeyword(IToken token)
        {
        }

        public virtual void OnIdentifierPart(IToken token)
        {
        }
        
        public virtual void OnOtherKeyword(IToken token)
        {
        }
    }
}
