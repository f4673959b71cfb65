/*
 * Scans a script's text for statements that should trigger execution warnings. Parse first
 * collects rule objects: an optional rule that honours no-warn comments, then one rule per active
 * definition. It tokenizes the text with the provider's token source and hands each non-blank
 * token to the token rules of all collected rules through the TokenRuleExtensions dispatch
 * methods. Rules report a hit by throwing from RaiseWarning, so the first warning ends the scan
 * and leaves Parse through that exception.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.ExecutionListener.ExecutionWarnings;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.Lexer;
using Devart.SytaTor.LanguageService.MySql;
using Devart.Shell;
using Devart.Shell.Core.Collections;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class ExecutionWarningsParser: IExecutionWarningsParser
    {
        /// <summary>
        /// Resolved once per instance for the provider id, when the field is initialized; Parse
        /// uses it to fetch the token source.
        /// </summary>
        private readonly IIocContainer container = ServiceManager.GetContainer(Constants.MySqlProviderId);

        private IIocContainer Container
        {
            get { return this.container; }
        }
        private List<MySqlBaseRule> rules;

        private List<MySqlBaseRule> GetRules()
        {
            return this.rules;
        }

        private void SetRules(List<MySqlBaseRule> value)
        {
            this.rules = value;
        }

        public ExecutionWarningsParser()
        {
            SetRules(
                new List<MySqlBaseRule>());
        }

        /// <summary>
        /// The array is rebuilt on every call, so a token rule that a rule adds or removes while
        /// handling one token takes part from the next token on. Because each token gets its own
        /// array, handlers can change the rules' lists without disturbing the loop in progress.
        /// </summary>
        private TokenRule[] GetTokenRules()
        {
            return GetRules().SelectMany(rule =>
                                                            rule.GetTokenRules()).ToArray();
        }

        public void Parse(IParsingContext context)
        {
            // The ignoring rule is added before the definition rules, so its token rules come
            // first in each flattened array and can update IgnoreWarnings before other rules
            // handle the same token.
            if (ServiceManager.Features.IsAvailable("ExecutionWarningsIgnoreCodeFragments"))
            {
                GetRules().Add(new IgnoringErrorsRule(context));
            }
            GetRules().AddRange(
                context.Options.GetActiveDefinitions(context.ProviderId, context.CategoryId).Select(
                    definition => definition.CreateRule(context)).Cast<MySqlBaseRule>());

            // With no rules nothing could be reported, so tokenizing is skipped.
            if (GetRules().Count == 0) return;

            var _text = new StringListEx { Text = context.Text };
           
            // Blank tokens are dropped, so the token later passed to HandleLastToken is the last
            // non-blank one.
            IToken[] _tokens =
                Container.Resolve<ITokenSourceProvider>().GetTokens(_text, ignoreErrors: false).AsEnumerable().
                Where(token => !string.IsNullOrWhiteSpace(token.Text)).ToArray();
            // Each token goes to FirstTokenHandler, then to at most one kind handler chosen by the
            // first matching check below. Comments are tested first, on RealType, so they never
            // reach the Type-based handlers, and a token matching no check gets only
            // FirstTokenHandler.
            foreach (var _token in _tokens)
            {
                GetTokenRules().HandleFirstToken(_token);

                if (_token.IsComment())
                {
                    GetTokenRules().HandleComment(_token);
                    continue;
                }

                if (_token.IsStatementDelimiter())
                {
                    GetTokenRules().HandleStatementDelimiter(_token);
                    continue;
                }

                if (_token.IsIdentifier())
                {
                    GetTokenRules().HandleIdentifier(_token);
                    continue;
                }

                if (_token.IsSet())
                {
                    GetTokenRules().HandleSet(_token);
                    continue;
                }
              
                if (_token.IsCreate())
                {
                    GetTokenRules().HandleCreate(_token);
                    continue;
                }
               
                if (_token.IsBegin())
                {
                    GetTokenRules().HandleBegin(_token);
                    continue;
                }

                if (_token.IsTable())
                {
                    GetTokenRules().HandleTable(_token);
                    continue;
                }

                if (_token.IsUpdate())
                {
                    GetTokenRules().HandleUpdate(_token);
                    continue;
                }

                if (_token.IsDelete())
                {
                    GetTokenRules().HandleDelete(_token);
                    continue;
                }

                if (_token.IsTruncate())
                {
                    GetTokenRules().HandleTruncate(_token);
                    continue;
                }

                if (_token.IsWhere())
                {
                    GetTokenRules().HandleWhere(_token);
                    continue;
                }

                if (_token.IsFrom())
                {
                    GetTokenRules().HandleFrom(_token);
                    continue;
                }

                if (_token.IsLimit())
                {
                    GetTokenRules().HandleLimit(_token);
                    continue;
                }
            }

            // An empty or all-blank script has no last token, so LastTokenHandler is not called
            // and no token rule is marked finished.
            IToken token = _tokens.LastOrDefault();
            if (token != null) GetTokenRules().HandleLastToken(token);
        }
    }
}
