using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    /// <summary>
    /// Joins a run of name tokens (db . `table`) into one name and raises NameFound, with the name's first token, at the
    /// first token after it or at the end of the script; IsFinished then tells the two apart.
    /// </summary>
    class ObjectNameTokenRule : TokenRule
    {
        private System.EventHandler<IToken> nameFound;
        private IToken firstToken;
        private IToken lastToken;
        private string name;

        public string GetName()
        {
            return this.name;
        }

        public override void FirstTokenHandler(IToken token)
        {
            base.FirstTokenHandler(token);
            if (!token.IsIdentifier())
            {
                this.CompleteName();
            }
        }

        public override void IdentifierTokenHandler(IToken token)
        {
            base.IdentifierTokenHandler(token);
            if (this.firstToken == null)
            {
                this.firstToken = token;
                this.name = token.Text;
            }
            else
            {
                // Parts are joined with a space unless one of them is the dot: "db" "." "t" gives "db.t".
                this.name += (this.lastToken.Type != 71 && token.Type != 71 ? " " : string.Empty) + token.Text;
            }
            this.lastToken = token;
        }

        public override void LastTokenHandler(IToken token)
        {
            base.LastTokenHandler(token);
            this.CompleteName();
        }

        public void AddNameFoundHandler(System.EventHandler<IToken> value)
        {
            this.nameFound += value;
        }

        private void CompleteName()
        {
            if (this.firstToken == null)
            {
                return;
            }
            IToken first = this.firstToken;
            this.firstToken = this.lastToken = null;
            nameFound?.Invoke(this, first);
        }
    }
}
