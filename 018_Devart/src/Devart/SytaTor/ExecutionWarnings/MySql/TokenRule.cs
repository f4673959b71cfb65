/*
 * Defines the token rule base, a set of virtual per-token-kind handlers that do nothing by
 * default, and two subclasses that turn CREATE and TABLE tokens into events. The parser calls the
 * handlers through TokenRuleExtensions. Subclasses override only the kinds they care about, and
 * owners subscribe to the events to react to a match.
 */
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class TokenRule
    {
        /// <summary>
        /// Set only by LastTokenHandler, and only to true; nothing in the class clears it again.
        /// </summary>
        private bool finished;
        public bool IsFinished()
        {
            return this.finished;
        }

        private void SetFinished(bool value)
        {
            this.finished = value;
        }

        /// <summary>
        /// Called for every token before its kind-specific handler, not only for the first one.
        /// </summary>
        public virtual void FirstTokenHandler(IToken token)
        {
        }

        public virtual void StatementDelimiterTokenHandler(IToken token)
        {
        }

        public virtual void CreateTokenHandler(IToken token)
        {
        }

        public virtual void TableTokenHandler(IToken token)
        {
        }

        public virtual void TruncateTokenHandler(IToken token)
        {
        }

        public virtual void DeleteTokenHandler(IToken token)
        {
        }

        public virtual void UpdateTokenHandler(IToken token)
        {
        }

        public virtual void BeginTokenHandler(IToken token)
        {
        }

        public virtual void SetTokenHandler(IToken token)
        {
        }

        /// <summary>
        /// An override that skips the base call leaves IsFinished false.
        /// </summary>
        public virtual void LastTokenHandler(IToken token)
        {
            SetFinished(true);
        }

        public virtual void WhereTokenHandler(IToken token)
        {
        }

        public virtual void FromTokenHandler(IToken token)
        {
        }

        public virtual void LimitTokenHandler(IToken token)
        {
        }

        public virtual void IdentifierTokenHandler(IToken token)
        {
        }

        public virtual void CommentTokenHandler(IToken token)
        {
        }
    }

    class CreateTokenRule : TokenRule
    {
        private System.EventHandler<IToken> created;
        /// <summary>
        /// The base call runs first, then the event fires with the CREATE token; with no
        /// subscribers the null check makes this a no-op.
        /// </summary>
        public override void CreateTokenHandler(IToken token)
        {
            base.CreateTokenHandler(token);
            created?.Invoke(this, token);
        }

        /// <summary>
        /// Adds a handler without a lock. It reads the current delegate, combines it with the new
        /// one, and swaps the result in only if the field still holds what was read; if another
        /// thread changed it meanwhile, the loop retries with the new value.
        /// </summary>
        public void AddCreatedHandler(System.EventHandler<IToken> value)
        {
            System.EventHandler<IToken> current, previous;
            current = this.created;
            do
            {
                previous = current;
                var combined =
                    (System.EventHandler<IToken>)System.Delegate.Combine(previous, value);
                current = System.Threading.Interlocked.CompareExchange(ref this.created, combined, previous);
            } while (current != previous);
        }

        /// <summary>
        /// Uses the same retry loop as adding; removing a handler that was never added leaves the
        /// delegate unchanged.
        /// </summary>
        public void RemoveCreatedHandler(System.EventHandler<IToken> value)
        {
            System.EventHandler<IToken> current, previous;
            current = this.created;
            do
            {
                previous = current;
                var remaining =
                    (System.EventHandler<IToken>)System.Delegate.Remove(previous, value);
                current = System.Threading.Interlocked.CompareExchange(ref this.created, remaining, previous);
            } while (current != previous);
        }
    }

    class TableTokenRule : TokenRule
    {
        private System.EventHandler<IToken> tableFound;
        /// <summary>
        /// Raises tableFound after the base handler, in the same way as CreateTokenRule.
        /// </summary>
        public override void TableTokenHandler(IToken token)
        {
            base.TableTokenHandler(token);
            tableFound?.Invoke(this, token);
        }

        /// <summary>
        /// Uses the same compare-and-swap retry as AddCreatedHandler, so a subscription made
        /// concurrently is retried rather than overwritten.
        /// </summary>
        public void AddTableFoundHandler(System.EventHandler<IToken> value)
        {
            System.EventHandler<IToken> current, previous;
            current = this.tableFound;
            do
            {
                previous = current;
                var combined =
                    (System.EventHandler<IToken>)System.Delegate.Combine(previous, value);
                current = System.Threading.Interlocked.CompareExchange(ref this.tableFound, combined, previous);
            } while (current != previous);
        }

        public void RemoveTableFoundHandler(System.EventHandler<IToken> value)
        {
            System.EventHandler<IToken> current, previous;
            current = this.tableFound;
            do
            {
                previous = current;
                var remaining =
                    (System.EventHandler<IToken>)System.Delegate.Remove(previous, value);
                current = System.Threading.Interlocked.CompareExchange(ref this.tableFound, remaining, previous);
            } while (current != previous);
        }
    }
}
