/*
 * Configures the command-line editor for data comparisons, with "datacompare" as the main switch
 * and no object filter. It takes the report attributes built by the base builder and appends three
 * data-specific ones, each with its own tooltip. For those keys it supplies its own dependency
 * checks, display names and enabled states read from the report option group, and passes every
 * other key to the base implementation. Hide-unmodified-columns depends on include-objects-data
 * being enabled, as recorded in the builder model, and on an Excel or HTML report type.
 */
using Devart.Shell;
using Devart.Shell.UI;
using Devart.SytaTor.Compare.ConsoleMode;
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
    public class DataComparisonCmdEditorBuilder : ComparisonCmdEditorBuilder
    {                
        public DataComparisonCmdEditorBuilder(IIocContainer container, CompareCommandLineParameters parameters) : base(container, parameters)
        {
        }

        public override sealed string MainAttributeName
        {
            get { return "datacompare"; }
        }
        
        protected override bool HasObjectFilter
        {
          get { return false; }
        }
        
        /// <summary>
        /// The base result is cast to a composite model, so the base method must return a
        /// CmdCompositeAttributeModel or the cast throws.
        /// </summary>
        protected override CmdAttributeModel BuildReportAttributes()
        {
            CmdCompositeAttributeModel models = (CmdCompositeAttributeModel)base.BuildReportAttributes();
            CmdAttributeModel temp = null;
            
            // The assignment inside Add keeps a reference to each new model so its tooltip can be
            // set right after it joins the composite.
            models.Add(temp = GetAttributeModel("DifferentPerColumns", models, false, true));
            temp.CustomAttributeToolTip = CompareSR.CmdLineDescIncludeDifferencesPerColumns;

            models.Add(temp = GetAttributeModel("IncludeObjectsData", models, false, true));
            temp.CustomAttributeToolTip = CompareSR.CmdLineDescIncludeObjectsData;

            models.Add(temp = GetAttributeModel("HideUnmodifiedColumns", models, false, true));
            temp.CustomAttributeToolTip = CompareSR.CmdLineDescHideUnmodifiedColumns;

            return models;
        }
        
        /// <summary>
        /// Returns the check that decides whether an attribute is active for the current
        /// parameters; unlisted keys get the base checker.
        /// </summary>
        protected override AttributeDependencyChecker GetAttributeDependencyCheker(string attributeKey)
        {
            AttributeDependencyChecker depChecker;
            switch (attributeKey)
            {
                case "HideUnmodifiedColumns":
                    // Depends on another attribute's state, not only on the report type, so it
                    // goes through IsIncludeObjectsDataActive.
                    depChecker = IsIncludeObjectsDataActive;
                    break;                
                case "IncludeObjectsData":
                case "DifferentPerColumns":
                    depChecker = (parameters) => CheckReportType(parameters, ReportType.Excel, ReportType.Html);
                    break;
                case "IncludeComparisonSettings":
                    // IncludeComparisonSettings comes from the base builder but is restricted here
                    // to HTML reports only.
                    depChecker = (parameters) => CheckReportType(parameters, ReportType.Html);
                    break;
                default:
                    depChecker = base.GetAttributeDependencyCheker(attributeKey);
                    break;
            }
            
            return depChecker;
        }
        
        protected override string GetAttributeName(string attributeKey)
        {
            string attributeName;
            switch (attributeKey)
            {
                case "DifferentPerColumns":
                    attributeName = CompareRes.ComparisonCommandLineSettingsEditor_IncludeDifferencesPerColumns;
                    break;
                case "IncludeObjectsData":
                    attributeName = CompareRes.ComparisonCommandLineSettingsEditor_IncludeObjectsData;
                    break;
                case "HideUnmodifiedColumns":
                    attributeName = CompareRes.ComparisonCommandLineSettingsEditor_HideUnmodifiedColumns;
                    break;
                default:
                    attributeName = base.GetAttributeName(attributeKey);
                    break;
            }
            return attributeName;
        }
        
        /// <summary>
        /// Reads the initial checked state from the report option group; a null group turns every
        /// data-specific attribute off.
        /// </summary>
        protected override bool GetAttributeEnabledStatus(string attributeKey)
        {
            ComparisonReportOptionGroup options = ((ComparisonReportOptionGroup)((CompareCommandLineParameters)BuilderModel.Parameters).ReportOptionGroup);

            bool enabledStatus;
            switch (attributeKey)
            {
                case "DifferentPerColumns":
                    enabledStatus = options == null ? false : options.DifferentPerColumns;
                    break;
                case "IncludeObjectsData":
                    enabledStatus = options == null ? false : options.IncludeObjectsData;
                    break;
                case "HideUnmodifiedColumns":
                    enabledStatus = options == null ? false : options.HideUnmodifiedColumns;
                    break;
                default:
                    enabledStatus = base.GetAttributeEnabledStatus(attributeKey);
                    break;
            }
            return enabledStatus;
        }
        
        /// <summary>
        /// Returns false when "IncludeObjectsData" has no entry in AttributesToEnabledStatus, when
        /// that entry is false, or when the report type check fails.
        /// </summary>
        private bool IsIncludeObjectsDataActive(BaseCommandLineParameters parameters)
        {
            return BuilderModel.AttributesToEnabledStatus.TryGetValue("IncludeObjectsData", out bool result) 
                && result
                && CheckReportType(parameters, ReportType.Excel, ReportType.Html);
        }
    }
}
