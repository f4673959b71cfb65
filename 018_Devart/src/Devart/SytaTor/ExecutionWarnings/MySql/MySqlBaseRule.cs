/*
 * Base for rules that own a set of token rules and report a hit by throwing
 * ExecutionWarningException. Subclasses add and remove token rules as they move through a
 * statement, record the line where a match began, and call RaiseWarning. RaiseWarning formats the
 * message with that line unless the context is ignoring warnings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Devart.ComponentModel;
using Devart.SytaTor.ExecutionListener.ExecutionWarnings;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    
    abstract class MySqlBaseRule : BaseRule
    {
        private readonly List<TokenRule> tokenRules = new List<TokenRule>();

        public IReadOnlyCollection<TokenRule> GetTokenRules()
        {
            return this.tokenRules.AsReadOnly();
        }

        public MySqlBaseRule(IParsingContext context):
            base(context)
        {
        }

        private int line;
        protected int GetLine()
        {
            return line;
        }

        protected void SetLine(int value)
        {
            this.line = value;
        }

        /// <summary>
        /// Duplicates are skipped, so adding a token rule that is already active, as on a repeated
        /// keyword, still leaves one entry.
        /// </summary>
        protected void AddTokenRules(params TokenRule[] items)
        {
            Argument.VerifyNotNull(items, "items");
            foreach (TokenRule oToken in items)
            {
                if (!tokenRules.Contains(oToken))
                    tokenRules.Add(oToken);
            }
        }
        protected void RemoveTokenRules(params TokenRule[] items)
        {
            Argument.VerifyNotNull(items, "items");
            foreach (TokenRule oToken in items)
            {
                this.tokenRules.Remove(oToken);
            }
        }

        /// <summary>
        /// The format gets the object name as {0} and the one-based line as {1}: a stored
        /// zero-based line of 4 is shown as 5.
        /// </summary>
        protected void RaiseWarning(string format, string objectName, string ruleName)
        {
            if (this.Context.IgnoreWarnings) return;
            throw new ExecutionWarningException(
                string.Format(CultureInfo.CurrentCulture, format, objectName, this.GetLine() + 1),
                ruleName,
                this.Context.CategoryId);
        }
    }
}
