/*
 * Raises a warning when a MySQL UPDATE statement reaches its end after SET without any WHERE, and
 * names the table that would be updated in full. The rule is a state machine built from token
 * listeners. Each handler removes the listeners of the current state and adds those for the next
 * expected token, so only tokens that can move the state are matched. At the top level only UPDATE
 * and CREATE are watched; after CREATE, a TABLE token leads back to the top level, while BEGIN
 * leads into a block body where UPDATE is not checked until the block ends. Within an UPDATE the
 * path runs table name, SET, then WHERE or end of statement.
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

    [RuleAttribute("59F90733-4D68-4FDF-82A7-F0FCBF5460AA", "MySqlUpdate", DescriptionProperty = "UpdateWithoutWhereRuleDescription", DescriptionResource = typeof(ExecutionWarningsSR), DisplayNameProperty = "UpdateRuleDisplayName", DisplayNameResource = typeof(ExecutionWarningsSR))]
    internal class UpdateWithoutWhereRule : MySqlBaseRule
    {
        /// <summary>
        /// Holds the first name after UPDATE, which both warning calls read back with GetName.
        /// </summary>
        private ObjectNameTokenRule tableNameListener = new ObjectNameTokenRule();
        private StatementEndTokenRule statementEndListener = new StatementEndTokenRule();
        /// <summary>
        /// A second end-of-statement listener used only before SET, so an UPDATE that ends early is
        /// dropped by different handlers than one that ends after SET.
        /// </summary>
        private StatementEndTokenRule incompleteStatementEndListener = new StatementEndTokenRule();
        private SetTokenRule setListener = new SetTokenRule();
        private WhereTokenRule whereListener = new WhereTokenRule();
        private UpdateTokenRule updateListener = new UpdateTokenRule();
        private TableTokenRule blockCancelListener = new TableTokenRule();
        private CreateTokenRule blockStartListener = new CreateTokenRule();
        private BeginTokenRule blockBodyListener = new BeginTokenRule();
        /// <summary>
        /// A third end listener, switched on only inside a block body, that returns the rule to the
        /// top level.
        /// </summary>
        private StatementEndTokenRule blockEndListener = new StatementEndTokenRule();

        public UpdateWithoutWhereRule(IParsingContext parsingContext)
            : base(parsingContext)
        {
            updateListener.AddUpdateHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnUpdate));
            tableNameListener.AddNameFoundHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnTableName));
            whereListener.AddWhereHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnWhere));
            setListener.AddSetHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnSet));
            statementEndListener.AddStatementEndHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnStatementEnd));
            statementEndListener.AddStatementDelimiterHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnStatementDelimiter));
            incompleteStatementEndListener.AddStatementEndHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnIncompleteStatementEnd));
            incompleteStatementEndListener.AddStatementDelimiterHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnIncompleteStatementDelimiter));
            blockCancelListener.AddTableFoundHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockCancel));
            blockStartListener.AddCreatedHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockStart));
            blockBodyListener.AddBeginHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockBody));
            blockEndListener.AddStatementDelimiterHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockDelimiter));
            blockEndListener.AddStatementEndHandler(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockEnd));
            // Starts by watching only for a block start or an UPDATE keyword.
            AddTokenRules(new TokenRule[]{updateListener, blockStartListener});
            
        }
        /// <summary>
        /// The end of the block body puts back the top-level listeners; OnBlockDelimiter does the
        /// same for a delimiter.
        /// </summary>
        private void OnBlockEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            RemoveTokenRules(new TokenRule[]{blockEndListener});
            AddTokenRules(new TokenRule[]{updateListener,blockStartListener});
        }

        private void OnBlockDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            RemoveTokenRules(new TokenRule[]{blockEndListener});
            AddTokenRules(new TokenRule[]
            {
                updateListener,
                blockStartListener
            });
        }

        /// <summary>
        /// On BEGIN after a block start, only blockEndListener is added, so an UPDATE inside the
        /// body raises nothing.
        /// </summary>
        private void OnBlockBody(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            RemoveTokenRules(new TokenRule[]{updateListener,blockBodyListener,blockStartListener});
            AddTokenRules(new TokenRule[]{blockEndListener});
        }

        /// <summary>
        /// Inside a block, UPDATE is not watched until the block ends or is cancelled.
        /// </summary>
        private void OnBlockStart(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // From here only BEGIN or TABLE moves the state on; further UPDATE and CREATE tokens
            // are not matched.
            RemoveTokenRules(new TokenRule[]{blockBodyListener, updateListener, blockStartListener,blockCancelListener});
            AddTokenRules(new TokenRule[]
            {
                blockBodyListener,
                blockCancelListener
            });
        }

        /// <summary>
        /// A TABLE token after CREATE ends the block state and returns to the top level.
        /// </summary>
        private void OnBlockCancel(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // Unlike the DELETE rule, this also switches off the body listener that the block
            // start switched on.
            RemoveTokenRules(new TokenRule[]{blockBodyListener, blockCancelListener});
            AddTokenRules(new TokenRule[]{updateListener,blockStartListener});
        }

        /// <summary>
        /// Records the statement's start line, then waits for the table name or an early end of
        /// statement.
        /// </summary>
        private void OnUpdate(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            SetLine(token.Start.Y);
            // Removing every statement listener first lets a new UPDATE restart the tracking from
            // whatever state the previous one left; updateListener itself stays on.
            RemoveTokenRules(new TokenRule[]{tableNameListener, setListener, whereListener, incompleteStatementEndListener, statementEndListener});
            AddTokenRules(new TokenRule[]{tableNameListener, incompleteStatementEndListener});
        }

        private void OnTableName(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // Only the first name after UPDATE is taken, and the early end listener stays on until
            // SET arrives.
            RemoveTokenRules(new TokenRule[]{tableNameListener});
            AddTokenRules(new TokenRule[]
            {
                setListener
            });
        }

        /// <summary>
        /// WHERE and the end of the statement are only watched after SET, so a WHERE before SET is
        /// not counted.
        /// </summary>
        private void OnSet(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // The early end listener is swapped for statementEndListener, whose handlers raise the
            // warning.
            RemoveTokenRules(new TokenRule[]{setListener, incompleteStatementEndListener});
            AddTokenRules(new TokenRule[]{statementEndListener,whereListener});
        }

        /// <summary>
        /// A WHERE switches off the end listener, so the statement finishes with no warning and
        /// only the top-level listeners remain.
        /// </summary>
        private void OnWhere(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            RemoveTokenRules(new TokenRule[]{whereListener,statementEndListener});
        }

        private void OnIncompleteStatementDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // UPDATE ended before SET, so the statement is dropped with no warning.
            RemoveTokenRules(new TokenRule[]{incompleteStatementEndListener,tableNameListener,setListener});
        }

        /// <summary>
        /// Same as OnIncompleteStatementDelimiter, for the end event rather than the delimiter.
        /// </summary>
        private void OnIncompleteStatementEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            RemoveTokenRules(new TokenRule[]{incompleteStatementEndListener,tableNameListener,setListener});
        }

        /// <summary>
        /// End of statement reached after SET with no WHERE, so the whole table would be updated
        /// and the warning is raised.
        /// </summary>
        private void OnStatementEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // Both listeners go off before the warning so nothing more of this statement is
            // tracked; the table name comes from tableNameListener.
            RemoveTokenRules(new TokenRule[]{statementEndListener,whereListener});
            RaiseWarning(Devart.SytaTor.ExecutionWarningsSR.UpdateWithoutWhere, tableNameListener.GetName(), "MySqlUpdate");
        }

        /// <summary>
        /// Example: for UPDATE t SET a = 1; the handlers run OnUpdate, OnTableName with t, OnSet,
        /// then this one, and the warning names t; with WHERE id = 2 before the semicolon, OnWhere
        /// removes this listener first and nothing is raised.
        /// </summary>
        private void OnStatementDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            RemoveTokenRules(new TokenRule[]
            {
                statementEndListener,
                whereListener
            });
            RaiseWarning(Devart.SytaTor.ExecutionWarningsSR.UpdateWithoutWhere, tableNameListener.GetName(), "MySqlUpdate");
        }
    }
}
