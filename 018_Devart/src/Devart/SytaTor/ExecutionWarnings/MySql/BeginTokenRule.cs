using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Raised for every BEGIN token: the body of a routine, trigger or event being created.
    /// </summary>
    class BeginTokenRule : TokenRule
    {
        private System.EventHandler<IToken> beginFound;

        public override void BeginTokenHandler(IToken token)
        {
            base.BeginTokenHandler(token);
            beginFound?.Invoke(this, token);
        }

        public void AddBeginHandler(System.EventHandler<IToken> value)
        {
            this.beginFound += value;
        }
    }
}
