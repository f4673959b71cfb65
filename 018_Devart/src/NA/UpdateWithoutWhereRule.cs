namespace NA
{
    #region Using Directives

    using System;
    using Devart.SytaTor.ExecutionListener.ExecutionWarnings;
    using Devart.SytaTor.ExecutionListener.Interfaces;
    using Devart.SytaTor;

    #endregion

    [RuleAttribute("59F90733-4D68-4FDF-82A7-F0FCBF5460AA", "MySqlUpdate", DescriptionProperty = "UpdateWithoutWhereRuleDescription", DescriptionResource = typeof(ExecutionWarningsSR), DisplayNameProperty = "UpdateRuleDisplayName", DisplayNameResource = typeof(ExecutionWarningsSR))]
    internal class UpdateWithoutWhereRule : vp
    {
        private cPU tableNameListener = new cPU();
        private LPN statementEndListener = new LPN();
        private LPN incompleteStatementEndListener = new LPN();
        private nP9 setListener = new nP9();
        private eEV whereListener = new eEV();
        private WPY updateListener = new WPY();
        private PP8 blockCancelListener = new PP8();
        private mPV blockStartListener = new mPV();
        private vP7 blockBodyListener = new vP7();
        private LPN blockEndListener = new LPN();

        public UpdateWithoutWhereRule(IParsingContext parsingContext)
            : base(parsingContext)
        {
            updateListener.kPr(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnUpdate));
            tableNameListener.CPO(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnTableName));
            whereListener.bEK(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnWhere));
            setListener.sP4(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnSet));
            statementEndListener.tP3(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnStatementEnd));
            statementEndListener.gPF(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnStatementDelimiter));
            incompleteStatementEndListener.tP3(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnIncompleteStatementEnd));
            incompleteStatementEndListener.gPF(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnIncompleteStatementDelimiter));
            blockCancelListener.jP6(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockCancel));
            blockStartListener.ePK(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockStart));
            blockBodyListener.XPA(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockBody));
            blockEndListener.gPF(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockDelimiter));
            blockEndListener.tP3(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockEnd));
            // Starts by watching only for a block start or an UPDATE keyword.
            da(new nPE[]{updateListener, blockStartListener});
            
        }
        private void OnBlockEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{blockEndListener});
            da(new nPE[]{updateListener,blockStartListener});
        }

        private void OnBlockDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{blockEndListener});
            da(new nPE[]
            {
                updateListener,
                blockStartListener
            });
        }

        private void OnBlockBody(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{updateListener,blockBodyListener,blockStartListener});
            da(new nPE[]{blockEndListener});
        }

        /// <summary>
        /// Inside a block, UPDATE is not watched until the block ends or is cancelled.
        /// </summary>
        private void OnBlockStart(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{blockBodyListener, updateListener, blockStartListener,blockCancelListener});
            da(new nPE[]
            {
                blockBodyListener,
                blockCancelListener
            });
        }

        private void OnBlockCancel(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // Unlike the DELETE rule, this also switches off the body listener that the block
            // start switched on.
            wq(new nPE[]{blockBodyListener, blockCancelListener});
            da(new nPE[]{updateListener,blockStartListener});
        }

        /// <summary>
        /// Records the statement's start line, then waits for the table name or an early end of
        /// statement.
        /// </summary>
        private void OnUpdate(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            q1(token.Start.Y);
            wq(new nPE[]{tableNameListener, setListener, whereListener, incompleteStatementEndListener, statementEndListener});
            da(new nPE[]{tableNameListener, incompleteStatementEndListener});
        }

        private void OnTableName(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{tableNameListener});
            da(new nPE[]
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
            wq(new nPE[]{setListener, incompleteStatementEndListener});
            da(new nPE[]{statementEndListener,whereListener});
        }

        private void OnWhere(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{whereListener,statementEndListener});
        }

        private void OnIncompleteStatementDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // UPDATE ended before SET, so the statement is dropped with no warning.
            wq(new nPE[]{incompleteStatementEndListener,tableNameListener,setListener});
        }

        private void OnIncompleteStatementEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{incompleteStatementEndListener,tableNameListener,setListener});
        }

        /// <summary>
        /// End of statement reached after SET with no WHERE, so the whole table would be updated
        /// and the warning is raised.
        /// </summary>
        private void OnStatementEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{statementEndListener,whereListener});
            jC(Devart.SytaTor.ExecutionWarningsSR.UpdateWithoutWhere, tableNameListener.BPu(), "MySqlUpdate");
        }

        private void OnStatementDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]
            {
                statementEndListener,
                whereListener
            });
            jC(Devart.SytaTor.ExecutionWarningsSR.UpdateWithoutWhere, tableNameListener.BPu(), "MySqlUpdate");
        }
    }
}
