/*
 * Warns on TRUNCATE statements. The keyword and statement-end token rules stay active for the
 * whole scan. A truncate keyword records its line and switches on the object-name rule, whose
 * name-found event raises the warning with that name. The statement end switches the name rule off
 * again, so names in later statements are ignored.
 */
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.SytaTor.ExecutionListener.ExecutionWarnings;
using Devart.SytaTor.LanguageService.Lexer;
namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    [RuleAttribute("59F90733-4D68-4FDF-82A7-F0FCBF5460AA", "MySqlTruncate",
        DisplayNameProperty = "TruncateRuleDisplayName",
        DisplayNameResource = typeof(Devart.SytaTor.ExecutionWarningsSR),
        DescriptionProperty = "TruncateRuleDescription",
        DescriptionResource = typeof(Devart.SytaTor.ExecutionWarningsSR))]
    class MySqlTruncateRule
        : MySqlBaseRule
    {
        private TruncateTokenRule truncateToken = new TruncateTokenRule();
        private ObjectNameTokenRule objectNameToken = new ObjectNameTokenRule();
        private StatementEndTokenRule statementEndToken = new StatementEndTokenRule();

        public MySqlTruncateRule(IParsingContext context)
            : base(context)
        {
            truncateToken.AddTruncateHandler(this.OnTruncate);
            objectNameToken.AddNameFoundHandler(this.OnObjectName);
            statementEndToken.AddStatementEndHandler(this.OnStatementEnd);

            AddTokenRules(truncateToken, statementEndToken);
        }

        private void OnTruncate(object sender, IToken e)
        {
            // The parser rebuilds its token rule array per token, so the name rule starts seeing
            // tokens from the one after TRUNCATE. A second TRUNCATE before the statement ends adds
            // no duplicate.
            this.AddTokenRules(objectNameToken);
            this.SetLine(e.Start.Y);
        }

        private void OnStatementEnd(object sender, IToken e)
        {
            this.RemoveTokenRules(objectNameToken);
        }

        private void OnObjectName(object sender, IToken e)
        {
            RaiseWarning(Devart.SytaTor.ExecutionWarningsSR.Truncate, objectNameToken.GetName(),
                "MySqlTruncate");
        }
    }
}
