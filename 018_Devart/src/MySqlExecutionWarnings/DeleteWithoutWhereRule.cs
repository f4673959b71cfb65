/*
 * Warns when a MySQL DELETE statement names a table but reaches its end without a WHERE. It does
 * this by switching small token listeners on and off as the statement goes on. Each handler
 * removes the listeners of the current stage and adds those of the next: DELETE, then FROM, then
 * the table name, then WHERE or the statement end. A CREATE token starts block tracking, which
 * turns off DELETE watching until the block's body ends or a TABLE token cancels it.
 */
namespace MySqlExecutionWarnings
{
    #region Using Directives

    using System;
    using Devart.SytaTor.ExecutionWarnings.MySql;
    using Devart.SytaTor.ExecutionListener.ExecutionWarnings;
    using Devart.SytaTor.ExecutionListener.Interfaces;
    using Devart.SytaTor;

    #endregion

    /// <summary>
    /// The rule id given here, MySqlDelete, is the same string that every RaiseWarning call below
    /// passes. The display name and description entries must match property names of
    /// ExecutionWarningsSR.
    /// </summary>
    [RuleAttribute("59F90733-4D68-4FDF-82A7-F0FCBF5460AA", "MySqlDelete", DescriptionProperty = "DeleteWithoutWhereRuleDescription", DescriptionResource = typeof(ExecutionWarningsSR), DisplayNameProperty = "DeleteRuleDisplayName", DisplayNameResource = typeof(ExecutionWarningsSR))]
    internal class DeleteWithoutWhereRule : MySqlBaseRule
    {
        private DeleteTokenRule deleteListener = new DeleteTokenRule();
        private ObjectNameTokenRule tableNameListener = new ObjectNameTokenRule();
        private WhereTokenRule whereListener = new WhereTokenRule();
        private FromTokenRule fromListener = new FromTokenRule();
        /// <summary>
        /// Separate StatementEndTokenRule instances tell the ends apart. This one is active after
        /// the table name and raises the warning. incompleteStatementEndListener is active before
        /// the table name and only resets. blockEndListener ends block tracking.
        /// </summary>
        private StatementEndTokenRule statementEndListener = new StatementEndTokenRule();
        private StatementEndTokenRule incompleteStatementEndListener = new StatementEndTokenRule();
        private CreateTokenRule blockStartListener = new CreateTokenRule();
        private TableTokenRule blockCancelListener = new TableTokenRule();
        private BeginTokenRule blockBodyListener = new BeginTokenRule();
        private StatementEndTokenRule blockEndListener = new StatementEndTokenRule();

        public DeleteWithoutWhereRule(IParsingContext parsingContext)
            : base(parsingContext)
        {
            // Here each listener only gets its handler; which listeners receive tokens is decided
            // by AddTokenRules and RemoveTokenRules.
            deleteListener.AddDeleteHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnDelete));
            fromListener.AddFromHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnFrom));
            tableNameListener.AddNameFoundHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnTableName));
            whereListener.AddWhereHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnWhere));
            incompleteStatementEndListener.AddStatementDelimiterHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnIncompleteStatementDelimiter));
            incompleteStatementEndListener.AddStatementEndHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnIncompleteStatementEnd));
            statementEndListener.AddStatementDelimiterHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnStatementDelimiter));
            statementEndListener.AddStatementEndHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnStatementEnd));
            blockStartListener.AddCreatedHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockStart));
            blockCancelListener.AddTableFoundHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockCancel));
            blockBodyListener.AddBeginHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockBody));
            blockEndListener.AddStatementDelimiterHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockDelimiter));
            blockEndListener.AddStatementEndHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockEnd));
            // Starts by watching only for a block start or a DELETE keyword.
            AddTokenRules(new TokenRule[]{blockStartListener,deleteListener});
        }
        private void OnBlockEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // Leaving the block restores the starting watch on DELETE and block starts.
            RemoveTokenRules(new TokenRule[]{blockEndListener});
            AddTokenRules(new TokenRule[]{deleteListener,blockStartListener});
        }

        private void OnBlockDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            RemoveTokenRules(new TokenRule[]{blockEndListener});
            AddTokenRules(new TokenRule[]{deleteListener,blockStartListener});
        }

        private void OnBlockBody(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // Inside the body DELETE stays unwatched, and blockEndListener takes over from the
            // block start and body listeners.
            RemoveTokenRules(new TokenRule[]{deleteListener,blockBodyListener,blockStartListener});
            AddTokenRules(new TokenRule[]{blockEndListener});
        }

        private void OnBlockStart(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // Once a block starts, only its body or a cancel is watched, and DELETE is not
            // watched.
            RemoveTokenRules(new TokenRule[]{blockBodyListener,blockStartListener,deleteListener,blockCancelListener});
            AddTokenRules(new TokenRule[]{blockBodyListener,blockCancelListener});
        }

        private void OnBlockCancel(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // A TABLE token after the start, as in CREATE TABLE, returns to watching DELETE and
            // block starts.
            RemoveTokenRules(new TokenRule[]{blockCancelListener});
            AddTokenRules(new TokenRule[]{blockStartListener,deleteListener});
        }

        /// <summary>
        /// Records the statement's start line, then waits for FROM or an incomplete end of
        /// statement.
        /// </summary>
        private void OnDelete(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // token.Start.Y is the line of the DELETE token; SetLine keeps it for the warning.
            SetLine(token.Start.Y);
            // Clearing every statement listener first means a DELETE seen in the middle of another
            // statement restarts at the FROM stage instead of carrying on an older stage.
            RemoveTokenRules(new TokenRule[]{tableNameListener,fromListener,whereListener,incompleteStatementEndListener,statementEndListener});
            AddTokenRules(new TokenRule[]{fromListener,incompleteStatementEndListener});
        }

        private void OnFrom(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // FROM is needed only once; after it, the next object name is taken as the table.
            RemoveTokenRules(new TokenRule[]{fromListener});
            AddTokenRules(new TokenRule[]{tableNameListener});
        }

        /// <summary>
        /// Once the table name is seen, only WHERE or the end of the statement is watched.
        /// </summary>
        private void OnTableName(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            RemoveTokenRules(new TokenRule[]{tableNameListener ,incompleteStatementEndListener});
            // In some cases the warning is raised right away, at the table name, without waiting
            // for the end of the statement.
            if (tableNameListener.IsFinished())
            {
                RaiseWarning(Devart.SytaTor.ExecutionWarningsSR.DeleteWithoutWhere, tableNameListener.GetName(), "MySqlDelete");
            }
            // For DELETE FROM t WHERE id = 1; OnWhere removes statementEndListener, so the end
            // raises nothing. For DELETE FROM t; OnStatementDelimiter raises the warning for t.
            AddTokenRules(new TokenRule[]{whereListener ,statementEndListener});
        }

        private void OnWhere(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // WHERE turns off the end-of-statement listener, so no warning is raised for this
            // statement.
            RemoveTokenRules(new TokenRule[]{whereListener , statementEndListener});
        }

        private void OnIncompleteStatementEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // DELETE ended before a table name was found, so no warning; DELETE watching is not
            // switched back on here.
            RemoveTokenRules(new TokenRule[]{fromListener , tableNameListener , incompleteStatementEndListener});
        }

        private void OnIncompleteStatementDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // Same reset as OnIncompleteStatementEnd, for a delimiter met before the table name,
            // as in DELETE;.
            RemoveTokenRules(new TokenRule[]
            {
                fromListener ,
                tableNameListener,
                incompleteStatementEndListener
            });
        }

        /// <summary>
        /// Reaching the end of the statement with WHERE never seen means a DELETE without a filter,
        /// so the warning is raised.
        /// </summary>
        private void OnStatementEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            RemoveTokenRules(new TokenRule[]
            {
                whereListener ,
                statementEndListener
            });
            // The name comes from tableNameListener, which still holds the name found in
            // OnTableName.
            RaiseWarning(Devart.SytaTor.ExecutionWarningsSR.DeleteWithoutWhere, tableNameListener.GetName(), "MySqlDelete");
        }

        private void OnStatementDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // A delimiter in place of a plain statement end raises the warning in the same way.
            RemoveTokenRules(new TokenRule[]
            {
                whereListener,
                statementEndListener
            });
            RaiseWarning(Devart.SytaTor.ExecutionWarningsSR.DeleteWithoutWhere, tableNameListener.GetName(), "MySqlDelete");
        }
    }
}
