/*
 * Fans one token out to a whole set of token rules: each method walks the sequence in order and
 * calls the matching virtual handler on every item. The parser passes a fresh array per token, so
 * a handler that adds or removes token rules through its owning rule does not disturb the loop in
 * progress.
 */
using System.Collections.Generic;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    static class TokenRuleExtensions
    {
        /// <summary>
        /// The parser calls this for every non-blank token before it calls the kind-specific
        /// method.
        /// </summary>
        public static void HandleFirstToken(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.FirstTokenHandler(token);
            }
        }

        /// <summary>
        /// The parser sends comment tokens only here, so rules that watch comments get nothing else
        /// from them.
        /// </summary>
        public static void HandleComment(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.CommentTokenHandler(token);
            }
        }

        /// <summary>
        /// Handlers run in sequence order; if one throws, as RaiseWarning does, later items never
        /// see this token.
        /// </summary>
        public static void HandleStatementDelimiter(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.StatementDelimiterTokenHandler(token);
            }
        }

        public static void HandleTruncate(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.TruncateTokenHandler(token);
            }
        }

        public static void HandleCreate(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.CreateTokenHandler(token);
            }
        }

        public static void HandleBegin(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.BeginTokenHandler(token);
            }
        }

        public static void HandleTable(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.TableTokenHandler(token);
            }
        }

        public static void HandleUpdate(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.UpdateTokenHandler(token);
            }
        }

        public static void HandleDelete(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.DeleteTokenHandler(token);
            }
        }

        /// <summary>
        /// Called once after the loop with the last non-blank token; the base handler marks each
        /// rule finished unless an override skips it.
        /// </summary>
        public static void HandleLastToken(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.LastTokenHandler(token);
            }
        }

        public static void HandleSet(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.SetTokenHandler(token);
            }
        }

        public static void HandleWhere(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.WhereTokenHandler(token);
            }
        }

        public static void HandleFrom(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.FromTokenHandler(token);
            }
        }

        public static void HandleLimit(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.LimitTokenHandler(token);
            }
        }

        /// <summary>
        /// Identifier tokens reach only this method, never a keyword method, because the parser
        /// stops at the first matching check.
        /// </summary>
        public static void HandleIdentifier(this IEnumerable<TokenRule> items, IToken token)
        {
            foreach (var item in items)
            {
                item.IdentifierTokenHandler(token);
            }
        }
    }
}
