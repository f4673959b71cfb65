namespace NA
{
    #region Using Directives

    using System;
    using Devart.SytaTor.ExecutionListener.ExecutionWarnings;
    using Devart.SytaTor.ExecutionListener.Interfaces;
    using Devart.SytaTor;

    #endregion

    [RuleAttribute("59F90733-4D68-4FDF-82A7-F0FCBF5460AA", "MySqlDelete", DescriptionProperty = "DeleteWithoutWhereRuleDescription", DescriptionResource = typeof(ExecutionWarningsSR), DisplayNameProperty = "DeleteRuleDisplayName", DisplayNameResource = typeof(ExecutionWarningsSR))]
    internal class DeleteWithoutWhereRule : vp
    {
        private IPo deleteListener = new IPo();
        private cPU tableNameListener = new cPU();
        private eEV whereListener = new eEV();
        private OEE fromListener = new OEE();
        private LPN statementEndListener = new LPN();
        private LPN incompleteStatementEndListener = new LPN();
        private mPV blockStartListener = new mPV();
        private PP8 blockCancelListener = new PP8();
        private vP7 blockBodyListener = new vP7();
        private LPN blockEndListener = new LPN();

        public DeleteWithoutWhereRule(IParsingContext parsingContext)
            : base(parsingContext)
        {
            deleteListener.uPp(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnDelete));
            fromListener.REb(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnFrom));
            tableNameListener.CPO(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnTableName));
            whereListener.bEK(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnWhere));
            incompleteStatementEndListener.gPF(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnIncompleteStatementDelimiter));
            incompleteStatementEndListener.tP3(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnIncompleteStatementEnd));
            statementEndListener.gPF(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnStatementDelimiter));
            statementEndListener.tP3(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnStatementEnd));
            blockStartListener.ePK(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockStart));
            blockCancelListener.jP6(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockCancel));
            blockBodyListener.XPA(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockBody));
            blockEndListener.gPF(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockDelimiter));
            blockEndListener.tP3(new EventHandler<Devart.SytaTor.LanguageService.Lexer.IToken>(OnBlockEnd));
            // Starts by watching only for a block start or a DELETE keyword.
            da(new nPE[]{blockStartListener,deleteListener});
        }
        private void OnBlockEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{blockEndListener});
            da(new nPE[]{deleteListener,blockStartListener});
        }

        private void OnBlockDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{blockEndListener});
            da(new nPE[]{deleteListener,blockStartListener});
        }

        private void OnBlockBody(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{deleteListener,blockBodyListener,blockStartListener});
            da(new nPE[]{blockEndListener});
        }

        private void OnBlockStart(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // Once a block starts, only its body or a cancel is watched, and DELETE is not
            // watched.
            wq(new nPE[]{blockBodyListener,blockStartListener,deleteListener,blockCancelListener});
            da(new nPE[]{blockBodyListener,blockCancelListener});
        }

        private void OnBlockCancel(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{blockCancelListener});
            da(new nPE[]{blockStartListener,deleteListener});
        }

        /// <summary>
        /// Records the statement's start line, then waits for FROM or an incomplete end of
        /// statement.
        /// </summary>
        private void OnDelete(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            q1(token.Start.Y);
            wq(new nPE[]{tableNameListener,fromListener,whereListener,incompleteStatementEndListener,statementEndListener});
            da(new nPE[]{fromListener,incompleteStatementEndListener});
        }

        private void OnFrom(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{fromListener});
            da(new nPE[]{tableNameListener});
        }

        /// <summary>
        /// Once the table name is seen, only WHERE or the end of the statement is watched.
        /// </summary>
        private void OnTableName(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]{tableNameListener ,incompleteStatementEndListener});
            // In some cases the warning is raised right away, at the table name, without waiting
            // for the end of the statement.
            if (tableNameListener.KPb())
            {
                jC(Devart.SytaTor.ExecutionWarningsSR.DeleteWithoutWhere, tableNameListener.BPu(), "MySqlDelete");
            }
            da(new nPE[]{whereListener ,statementEndListener});
        }

        private void OnWhere(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // WHERE turns off the end-of-statement listener, so no warning is raised for this
            // statement.
            wq(new nPE[]{whereListener , statementEndListener});
        }

        private void OnIncompleteStatementEnd(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            // DELETE ended before a table name was found, so no warning; DELETE watching is not
            // switched back on here.
            wq(new nPE[]{fromListener , tableNameListener , incompleteStatementEndListener});
        }

        private void OnIncompleteStatementDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]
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
            wq(new nPE[]
            {
                whereListener ,
                statementEndListener
            });
            jC(Devart.SytaTor.ExecutionWarningsSR.DeleteWithoutWhere, tableNameListener.BPu(), "MySqlDelete");
        }

        private void OnStatementDelimiter(object sender, Devart.SytaTor.LanguageService.Lexer.IToken token)
        {
            wq(new nPE[]
            {
                whereListener,
                statementEndListener
            });
            jC(Devart.SytaTor.ExecutionWarningsSR.DeleteWithoutWhere, tableNameListener.BPu(), "MySqlDelete");
        }
    }
}
