namespace Devart.SytaTor.Shell {
    public enum StartupAction {
        ShowEmptyEnvironment_Deprecated = 0,
        ShowStartupPage_Deprecated = 1,
        LoadLastProject_Deprecated = 2,
        CreateNewSql_Deprecated = 3,
        CreateNewQuery_Deprecated = 4,
        ShowDataComparison_Deprecated = 5,
        ShowSchemaComparison_Deprecated = 6,
        /// <summary>
        /// Members added after the deprecated ones take values 7 to 13, so stored values 0 to 6
        /// still map to the deprecated meanings; new members go at the end to keep existing
        /// numbers.
        /// </summary>
        ShowEmptyEnvironment,
        RestoreSession,
        LoadLastProject,
        CreateNewSql,
        CreateNewQuery,
        ShowDataComparison,
        ShowSchemaComparison,
    }
}
