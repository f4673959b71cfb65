using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Switches the shared context's warning suppression on and off as ignore-fragment markers are
    /// met.
    /// </summary>
    class IgnoringErrorsRule:
        MySqlBaseRule
    {
        private IgnoreFragmentTokenRule ignoreToken = new IgnoreFragmentTokenRule();
        public IgnoringErrorsRule(IParsingContext context)
            : base(context)
        {
            ignoreToken.AddIgnoreStartedHandler(OnIgnoreStarted);
            ignoreToken.AddIgnoreEndedHandler(OnIgnoreEnded);
            AddTokenRules(ignoreToken);
        }

        private void OnIgnoreStarted(object sender, IToken e)
        {
            // Suppression lasts until an end marker; without one it stays on for the rest of the
            // script.
            this.Context.IgnoreWarnings = true;
        }

        private void OnIgnoreEnded(object sender, IToken e)
        {
            this.Context.IgnoreWarnings = false;
        }
    }
}
