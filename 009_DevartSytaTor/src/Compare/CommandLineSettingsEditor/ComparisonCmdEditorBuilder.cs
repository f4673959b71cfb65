/*
 * Lays out the command-line settings editor for a comparison. BuildAttributesModel builds a tree
 * of attribute models: report options sit under report, and syncoptions, syncfile, execute and
 * errorcode sit under sync. Per-key hooks give each attribute its caption, value editor, input
 * state, starting enabled state and an availability delegate. Starting states come from the
 * CompareCommandLineParameters held by the ComparisonCmdEditorModel that InitializeModel creates.
 * The delegates for execute and errorcode also read that model's AttributesToEnabledStatus.
 * Subclasses choose the optional groups through HasObjectFilter and two overridable option flags.
 */
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.ConsoleMode;
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.Interfaces;
using Devart.SytaTor.Resources;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
using Devart.SytaTor.Utils;
using Devart.Shell;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
    public abstract class ComparisonCmdEditorBuilder : CmdEditorBuilder
    {
        public abstract override string MainAttributeName { get; }

        /// <summary>
        /// Both flags default to true and are read only through the virtual properties below. A
        /// subclass removes compoptions, syncoptions and the IncludeComparisonSettings report
        /// option by overriding those properties, not these fields.
        /// </summary>
        private readonly bool hasComparisonOptions = true;
        private readonly bool hasSynchronizationOptions = true;
        /// <summary>
        /// Abstract, so each concrete editor decides whether the filter attribute is placed between
        /// the report group and log.
        /// </summary>
        protected abstract bool HasObjectFilter { get; }

        public ComparisonCmdEditorBuilder(IIocContainer container, CompareCommandLineParameters parameters) : base(container, parameters)
        {
        }

        protected virtual bool HasComparisonOptions => hasComparisonOptions;

        protected virtual bool HasSynchronizationOptions => hasSynchronizationOptions;

        /// <summary>
        /// Top-level order is compfile, source, target, any subclass connection attributes,
        /// optional compoptions, the report group, optional filter, log, the sync group and
        /// argfile. Inside sync come the optional syncoptions and the syncfile group, which holds
        /// execute, which in turn holds errorcode.
        /// </summary>
        protected override IList<CmdAttributeModel> BuildAttributesModel()
        {
            IList<CmdAttributeModel> result = new List<CmdAttributeModel>()
            {
                GetAttributeModel("compfile"),
                GetAttributeModel("source"),
                GetAttributeModel("target")
            };

            // Hook for subclasses to insert extra connection attributes right after source and
            // target; the base adds nothing.
            BuildAdditionalConnectionAttributesModel(result);

            if (HasComparisonOptions)
            {
                result.Add(GetAttributeModel("compoptions"));
            }
            result.Add(BuildReportAttributes());
            if (HasObjectFilter)
            {
                result.Add(GetAttributeModel("filter"));
            }
            result.Add(GetAttributeModel("log"));
            // Asking for a composite with no parent, and then casting, assumes GetAttributeModel
            // returns a CmdCompositeAttributeModel for this key. Each child is created with its
            // parent passed in and then added to that parent.
            CmdCompositeAttributeModel sync = (CmdCompositeAttributeModel)GetAttributeModel("sync", null, true);
            result.Add(sync);
            if (HasSynchronizationOptions)
            {
                sync.Add(GetAttributeModel("syncoptions", sync));
            }
            CmdCompositeAttributeModel synchronizationFile = (CmdCompositeAttributeModel)GetAttributeModel("syncfile", sync, true);
            sync.Add(synchronizationFile);
            // execute is nested under syncfile. Its dependency delegate also requires a non-empty
            // SyncFile with syncfile enabled, so it is usable only once a sync script file is
            // chosen.
            CmdCompositeAttributeModel execute = (CmdCompositeAttributeModel)GetAttributeModel("execute", synchronizationFile, true);
            synchronizationFile.Add(execute);
            execute.Add(GetAttributeModel("errorcode", execute));
            result.Add(GetAttributeModel("argfile"));
            return result;
        }

        protected virtual void BuildAdditionalConnectionAttributesModel(IList<CmdAttributeModel> result)
        {
        }

        /// <summary>
        /// Builds the report group. reportformat and IncludeObjects are requested with two extra
        /// false arguments. The other flags get tooltips from CompareSR. IncludeComparisonSettings
        /// appears only when comparison options are offered. The return type lets an override
        /// supply a different report node.
        /// </summary>
        protected virtual CmdAttributeModel BuildReportAttributes()
        {
            CmdCompositeAttributeModel report = (CmdCompositeAttributeModel)GetAttributeModel("report", null, true);
            report.Add(GetAttributeModel("reportformat", report, false, false));
            report.Add(GetAttributeModel("IncludeObjects", report, false, false));
            CmdAttributeModel attributeModel;
            // attributeModel is reassigned on each add, so the tooltip lands on the model that was
            // just inserted.
            report.Add(attributeModel = GetAttributeModel("AppendTimestampReport", report));
            attributeModel.CustomAttributeToolTip = CompareSR.CmdLineDescAppendTimestampReport;
            if (HasComparisonOptions)
            {
                report.Add(attributeModel = GetAttributeModel("IncludeComparisonSettings", report));
                attributeModel.CustomAttributeToolTip = CompareSR.CmdLineDescIncludeComparisonSettings;
            }
            report.Add(attributeModel = GetAttributeModel("IncludeSyncWarnings", report));
            attributeModel.CustomAttributeToolTip = CompareSR.CmdLineDescIncludeSyncWarnings;
            return report;
        }

        /// <summary>
        /// Returns a predicate over the parameters for keys whose availability depends on other
        /// state, and null for every other key. For compoptions and syncoptions, both source and
        /// target providers must expose ServerInformation; a missing provider makes the
        /// null-conditional chain yield false.
        /// </summary>
        protected override AttributeDependencyChecker GetAttributeDependencyCheker(string attributeKey)
        {
            switch (attributeKey)
            {
                case "compoptions":
                    return (a) => (a as CompareCommandLineParameters)?.SourceProvider?.ServerInformation != null && (a as CompareCommandLineParameters)?.TargetProvider?.ServerInformation != null;
                case "syncoptions":
                    return (a) => (a as CompareCommandLineParameters)?.SourceProvider?.ServerInformation != null && (a as CompareCommandLineParameters)?.TargetProvider?.ServerInformation != null;
                case "errorcode":
                    // Each lookup is guarded by ContainsKey, so a missing entry counts as
                    // disabled. Example: SyncFile set, syncfile on and execute off gives false.
                    return (a) => !string.IsNullOrEmpty((a as CompareCommandLineParameters)?.SyncFile) && BuilderModel.AttributesToEnabledStatus.ContainsKey("syncfile") && BuilderModel.AttributesToEnabledStatus["syncfile"] && BuilderModel.AttributesToEnabledStatus.ContainsKey("execute") && BuilderModel.AttributesToEnabledStatus["execute"];
                case "execute":
                    return (a) => !string.IsNullOrEmpty((a as CompareCommandLineParameters)?.SyncFile) && BuilderModel.AttributesToEnabledStatus["syncfile"];
                case "IncludeSyncWarnings":
                    // True only when the report type is Sync; a null ReportOptionGroup falls back
                    // to ReportType.Default and so gives false.
                    return (a) => CheckReportType(a, ReportType.Sync);
                default:
                    return null;
            }
        }

        /// <summary>
        /// True only for the six listed keys, each of which gets a dialog-backed button-edit value
        /// model. Every other key returns false, including source and target, which also use button
        /// edits.
        /// </summary>
        protected override bool GetAttributeInputState(string attributeKey)
        {
            if (attributeKey == "compfile" ||
                attributeKey == "report" ||
                attributeKey == "syncfile" ||
                attributeKey == "log" ||
                attributeKey == "filter" ||
                attributeKey == "argfile")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps each known key to its localized caption; keys not listed, such as ones added by
        /// subclasses, fall back to the base implementation.
        /// </summary>
        protected override string GetAttributeName(string attributeKey)
        {
            switch (attributeKey)
            {
                case "compfile":
                    return CompareRes.ComparisonCommandLineSettingsEditor_ComparisonProject;
                case "compoptions":
                    return CompareRes.ComparisonCommandLineSettingsEditor_ComparisonOptions;
                case "report":
                    return CompareRes.ComparisonCommandLineSettingsEditor_Report;
                case "reportformat":
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportFormat;
                case "IncludeObjects":
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportIncludeObjects;
                case "AppendTimestampReport":
                    return CompareRes.ComparisonCommandLineSettingsEditor_AppendTimestampReport;
                case "IncludeComparisonSettings":
                    return CompareRes.ComparisonCommandLineSettingsEditor_IncludeComparisonSettings;
                case "IncludeSyncWarnings":
                    return CompareRes.ComparisonCommandLineSettingsEditor_IncludeSyncWarnings;
                case "source":
                    return CompareRes.ComparisonCommandLineSettingsEditor_Source;
                case "target":
                    return CompareRes.ComparisonCommandLineSettingsEditor_Target;
                case "sync": 
                    return CompareRes.ComparisonCommandLineSettingsEditor_Synchronization;
                case "syncfile": 
                    return CompareRes.ComparisonCommandLineSettingsEditor_SynchronizationFile;
                case "syncoptions": 
                    return CompareRes.ComparisonCommandLineSettingsEditor_SynchronizationOptions;
                case "log": 
                    return CompareRes.ComparisonCommandLineSettingsEditor_LogFile;
                case "filter": 
                    return CompareRes.ComparisonCommandLineSettingsEditor_ObjectsFilter;
                case "argfile": 
                    return CompareRes.ComparisonCommandLineSettingsEditor_ArgumentsFile;
                case "errorcode": 
                    return CompareRes.ComparisonCommandLineSettingsEditor_ErrorCode;
                case "execute": 
                    return CompareRes.ComparisonCommandLineSettingsEditor_Execute;
            }

            return base.GetAttributeName(attributeKey);
        }

        /// <summary>
        /// Dialog-driven keys get button-edit models and reportformat and IncludeObjects get
        /// enumerable models, all bound to BuilderModel. Every other key gets null, for example
        /// sync, execute, errorcode and the report flags. source and target share a converter type
        /// and differ only by the true argument given for source.
        /// </summary>
        protected override CmdAttributeValueModel GetAttributeValueModel(string attributeKey)
        {
            switch (attributeKey)
            {
                case "compfile":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new CompareProjectFileAttributeDialogValueConverter());
                case "compoptions":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new OptionsAttributeDialogValueConverter(isComparisonOption: true));
                case "source":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new DestinationAttributeDialogValueConverter(true));
                case "target":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new DestinationAttributeDialogValueConverter());
                case "syncfile":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new SaveFileDialogValueConverter<CompareCommandLineParameters>(p => p.SyncFile, DbStringsRes.SqlFileFilter));
                case "syncoptions":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new OptionsAttributeDialogValueConverter(isComparisonOption: false));
                case "log":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new SaveFileDialogValueConverter<CompareCommandLineParameters>(p => p.LogFile, GlossaryRes.LogFileFilter));
                case "filter":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new OpenFileDialogValueConverter<CompareCommandLineParameters>(p => p.ObjectFilterFile, CompareSR.ScfltFileFilter));
                case "argfile":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new ArgumentsFileAttributeDialogValueConverter());
                case "report":
                    return new CmdAttributeButtonEditValueModel(BuilderModel, new ReportFileAttributeDialogValueConverter());
                case "reportformat":
                    return new CmdAttributeEnumerableValueModel(BuilderModel, new ReportTypeAttributeEnumerableValueConverter());
                case "IncludeObjects":
                    return new CmdAttributeEnumerableValueModel(BuilderModel, new ReportIncludeObjectsAttributeEnumerableValueConverter());
            }

            return null;
        }

        /// <summary>
        /// The cast restricts this builder to CompareCommandLineParameters; any other type throws
        /// InvalidCastException before a model exists.
        /// </summary>
        protected override void InitializeModel(BaseCommandLineParameters parameters)
        {
            BuilderModel = new ComparisonCmdEditorModel(Container, (CompareCommandLineParameters)parameters);
        }

        /// <summary>
        /// Path-based keys start on when their path is non-empty. source and target start on only
        /// when there is no CompFile and the matching provider is set. The report flags mirror
        /// ReportOptionGroup and are false when it is null. sync, reportformat and IncludeObjects
        /// always start on.
        /// </summary>
        protected override bool GetAttributeEnabledStatus(string attributeKey)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)BuilderModel.Parameters;
            switch (attributeKey)
            {
                case "compfile":
                    return string.IsNullOrEmpty(parameters.CompFile) == false;
                case "report":
                    return string.IsNullOrEmpty(parameters.ReportFile) == false;
                case "sync":
                    return true;
                case "syncfile":
                    return string.IsNullOrEmpty(parameters.SyncFile) == false;
                case "log":
                    return string.IsNullOrEmpty(parameters.LogFile) == false;
                case "filter":
                    return string.IsNullOrEmpty(parameters.ObjectFilterFile) == false;
                case "argfile":
                    return string.IsNullOrEmpty(parameters.ArgFile) == false;
                case "source":
                    return string.IsNullOrEmpty(parameters.CompFile) && parameters.SourceProvider != null;
                case "target":
                    return string.IsNullOrEmpty(parameters.CompFile) && parameters.TargetProvider != null;
                case "reportformat":
                case "IncludeObjects":
                    return true;
                case "AppendTimestampReport":
                    return parameters.ReportOptionGroup?.AppendTimestampReport ?? false;
                case "IncludeSyncWarnings":
                    return parameters.ReportOptionGroup?.IncludeSyncWarnings ?? false;
                case "IncludeComparisonSettings":
                    return parameters.ReportOptionGroup?.IncludeComparisonSettings ?? false;
                case "compoptions":
                case "syncoptions":
                    // Only option-related values are copied into a throwaway parameters object, so
                    // setting NeedAssemblyName to false does not touch the editor's own
                    // parameters. A freshly resolved generator then renders just this one key.
                    var cp = new CompareCommandLineParameters()
                    {
                        ComparisonType = parameters.ComparisonType,
                        DefaultComparisonOptions = parameters.DefaultComparisonOptions,
                        DefaultSynchronizationOptions = parameters.DefaultSynchronizationOptions,
                        ComparisonOptions = parameters.ComparisonOptions,
                        SynchronizationOptions = parameters.SynchronizationOptions,
                        SourceProvider = parameters.SourceProvider,
                        TargetProvider = parameters.TargetProvider,
                        NeedAssemblyName = false
                    };
                    // The key starts enabled only when that rendering is non-empty after line
                    // breaks become spaces and the result is trimmed; whitespace-only output
                    // counts as disabled.
                    return !string.IsNullOrEmpty(BuilderModel.Container.Resolve<CompareCommandLineGenerator>(BuilderModel.Container, cp).GetCommandLineText(new List<string>() { attributeKey }).Replace(Environment.NewLine, " ").Trim());
            }
            return base.GetAttributeEnabledStatus(attributeKey);
        }

        /// <summary>
        /// Example: with ReportType Sync, CheckReportType(p, ReportType.Sync) is true. With a null
        /// ReportOptionGroup the value becomes ReportType.Default, and the check passes only if
        /// Default is among the given types.
        /// </summary>
        protected static bool CheckReportType(BaseCommandLineParameters parameters, params ReportType[] types)
        {
            return types.Contains((parameters as CompareCommandLineParameters).ReportOptionGroup?.ReportType ?? ReportType.Default);
        }
    }
}
