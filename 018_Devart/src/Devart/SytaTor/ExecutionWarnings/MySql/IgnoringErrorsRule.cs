/*
 * Lets script comments switch warnings off and back on. A no-warn comment listener raises start
 * and end events, and the handlers set and clear IgnoreWarnings on the shared parsing context,
 * which RaiseWarning checks before throwing.
 */
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.SytaTor.LanguageService.Lexer;
using MySqlExecutionWarnings;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    class IgnoringErrorsRule:
        MySqlBaseRule
    {
        private NoWarnCommentListener ignoreToken = new NoWarnCommentListener();
        public IgnoringErrorsRule(IParsingContext context)
            : base(context)
        {
            ignoreToken.NoWarnFound += OnIgnoreStarted;
            ignoreToken.EndNoWarnFound += OnIgnoreEnded;
            AddTokenRules(ignoreToken);
        }

        private void OnIgnoreStarted(object sender, IToken e)
        {
            this.Context.IgnoreWarnings = true;
        }

        private void OnIgnoreEnded(object sender, IToken e)
        {
            this.Context.IgnoreWarnings = false;
        }
    }
}
