/*
 * Converters that link single attributes of the comparison command-line editor to the shared
 * CompareCommandLineParameters held in model.Parameters. Each converter casts that object, reads a
 * value for display in GetValueFromModel, and writes an edited value back in SetValueToModel.
 * Dialog converters open a form, a file dialog or a folder dialog in GetDialogValue and return the
 * result through the out parameter. Enumerable converters build SourceItem key/text lists from
 * enum values, filtered by comparison type or by enabled report flags. Provider and option texts
 * come from a resolved CompareCommandLineGenerator fed a freshly built parameters object, with
 * line breaks flattened to spaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Compare.ConsoleMode;
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.Compare.Wizards;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using DevExpress.Utils;
using System.Collections.ObjectModel;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
    /// <summary>
    /// Handles the source or target database attribute; the constructor flag picks which provider
    /// each method reads and writes.
    /// </summary>
    public class DestinationAttributeDialogValueConverter : IAttributeDialogValueConverter
    {
        /// <summary>
        /// Fixed at construction: true selects SourceProvider and "source", false selects
        /// TargetProvider and "target".
        /// </summary>
        private bool _isSource;

        public DestinationAttributeDialogValueConverter(bool isSource = false)
        {
            _isSource = isSource;
        }

        /// <summary>
        /// Builds the single-line command-line text that describes the chosen provider, for display
        /// in the editor.
        /// </summary>
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            IMetadataProvider tempProvider;
            if (!_isSource)
                tempProvider = parameters.TargetProvider;
            else
                tempProvider = parameters.SourceProvider;

            List<string> keys = new List<string>();
            keys.Add(!_isSource ? "target" : "source");

            // Copies just the comparison type and both providers into a new parameters object, so
            // the generator sees no other settings of the edited model.
            CompareCommandLineParameters msParams = new CompareCommandLineParameters();
            
            msParams.ComparisonType = parameters.ComparisonType;
            msParams.SourceProvider = parameters.SourceProvider;
            msParams.TargetProvider = parameters.TargetProvider;

            msParams.NeedAssemblyName = false;

            CompareCommandLineParameters generatorParams = msParams;
            // The container is passed to Resolve along with the trimmed parameters, so the
            // generator is built around this temporary object and not the model's own parameters.
            CompareCommandLineGenerator generator = model.Container.Resolve<CompareCommandLineGenerator>(model.Container, generatorParams);
            // The generator may return several lines; they are joined with spaces and trimmed so
            // the value fits one editor cell.
            return generator.GetProviderText(_isSource).Replace(Environment.NewLine, " ").Trim();
        }
        
        /// <summary>
        /// The value must be an IMetadataProvider; the direct cast throws on any other non-null
        /// type.
        /// </summary>
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            if (_isSource)
                parameters.SourceProvider = (IMetadataProvider)value;
            else
                parameters.TargetProvider = (IMetadataProvider)value;
        }

        /// <summary>
        /// Shows the destination form initialised with the current provider and returns true only
        /// when the user confirms with OK.
        /// </summary>
        public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            // The form is resolved for the current comparison type, so schema and data comparisons
            // get a form suited to their type.
            DatabaseComparisonDestinationForm form = model.Container.Resolve<DatabaseComparisonDestinationForm>(model.Container, parameters.ComparisonType, true);
            IMetadataProvider metaProvider = _isSource ? parameters.SourceProvider : parameters.TargetProvider;
            form.Initialize(metaProvider, _isSource);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                newValue = form.GetProvider();
                // Unlike the options converter, the chosen provider is written into the parameters
                // right here, besides being returned through newValue.
                if (_isSource)
                    parameters.SourceProvider = form.GetProvider();
                else
                    parameters.TargetProvider = form.GetProvider();
                // The schema mapping is dropped after the provider changes, so a map built for the
                // old destination is not carried over.
                parameters.SchemasMap = null;
                return true;
            }
            // On cancel the parameters stay untouched and newValue is null.
            newValue = null;
            return false;
        }
    }

    /// <summary>
    /// Handles either the comparison-options or the synchronization-options attribute, picked by
    /// the constructor flag.
    /// </summary>
    public class OptionsAttributeDialogValueConverter : IAttributeDialogValueConverter
    {
        private bool _isComparisonOption;

        public OptionsAttributeDialogValueConverter(bool isComparisonOption)
        {
            _isComparisonOption = isComparisonOption;
        }

        /// <summary>
        /// Produces the command-line switch text for the selected option group, using the same
        /// trimmed-parameters approach as the destination converter.
        /// </summary>
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            // The key list tells GetCommandLineText which switch to render: "compoptions" or
            // "syncoptions".
            List<string> keys = new List<string> { _isComparisonOption ? "compoptions" : "syncoptions" };

            IOptionGroup options;
            if (_isComparisonOption)
                options = parameters.ComparisonOptions;
            else
                options = parameters.SynchronizationOptions;            

            // Both current and default option groups are copied, since the generated text may
            // depend on how the current options differ from the defaults.
            CompareCommandLineParameters p = new CompareCommandLineParameters();
            p.ComparisonType = parameters.ComparisonType;
            p.DefaultComparisonOptions = parameters.DefaultComparisonOptions;
            p.DefaultSynchronizationOptions = parameters.DefaultSynchronizationOptions;
            p.ComparisonOptions = parameters.ComparisonOptions;
            p.SynchronizationOptions = parameters.SynchronizationOptions;
            p.SourceProvider = parameters.SourceProvider;
            p.TargetProvider = parameters.TargetProvider;
            p.NeedAssemblyName = false;

            CompareCommandLineParameters pp = p;
            CompareCommandLineGenerator temp = model.Container.Resolve<CompareCommandLineGenerator>(model.Container, pp);
            
            // Newlines are replaced with spaces and the result is trimmed so the switch text is
            // shown on one line.
            return temp.GetCommandLineText(keys).Replace(Environment.NewLine, " ").Trim();
        }

        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            // The "as" cast means a value that is not an IOptionGroup sets the group to null
            // rather than throwing.
            if (_isComparisonOption)
                parameters.ComparisonOptions = value as IOptionGroup;
            else
                parameters.SynchronizationOptions = value as IOptionGroup;
        }

        /// <summary>
        /// Opens the options form on a copy of the current group; the parameters themselves are not
        /// changed here, and the new options come back only through newValue.
        /// </summary>
        public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            IOptionGroup previousOptions = _isComparisonOption ? parameters.ComparisonOptions : parameters.SynchronizationOptions;

            // The context depends on the comparison-or-synchronization flag and is passed to the
            // form together with the option copy.
            object context = CompareCommandLineUtils.GetContext(model.Container, parameters, _isComparisonOption);
            // Cloning keeps the model's option group unchanged when the user cancels or edits and
            // then discards the form; the group must implement ICloneable or the cast throws.
            DatabaseComparisonOptionsForm form = new DatabaseComparisonOptionsForm((IOptionGroup)((ICloneable)previousOptions).Clone(), context);
            
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                newValue = form.Options;
                return true;
            }
            newValue = null;
            return false;
        }
    }

    /// <summary>
    /// Handles the comparison project file attribute; picking a file also loads its providers and
    /// default options into the parameters.
    /// </summary>
    public class CompareProjectFileAttributeDialogValueConverter : IAttributeDialogValueConverter
    {
        #region IAttributeDialogValueConverter Members

        public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            // The open-file dialog starts from the current CompFile and uses the schema or data
            // project filter from GetProjFileFilter.
            bool res = CmdSettingsEditorUtils.GetOpenFileDialogValue(out newValue, parameters.CompFile, new object[] { GetProjFileFilter(parameters.ComparisonType) });
            string compFile = (string)newValue;
            if (res)
            {
                // Any exception while reading or deserializing the file turns the result into
                // false, while newValue still holds the chosen path.
                try
                {
                    XmlTextReader reader = new XmlTextReader(compFile, new StreamReader(compFile));
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    // With a null resolver the reader does not fetch external resources referenced
                    // by the project XML.
                    reader.XmlResolver = null;
                    // Empty folder paths are passed to the serializer settings, so no source or
                    // target folder is supplied for this load.
                    string sourceFolderPath = string.Empty;
                    string targetFolderPath = string.Empty;
                    IStorageComparison comparison;
                    CompareSerializer compareSerializer;
                    // Schema comparisons use the schema comparison and serializer; every other
                    // comparison type falls to the data pair.
                    if (parameters.ComparisonType == ComparisonType.Schema)
                    {
                        comparison = model.Container.Resolve<ISchemaComparison>();
                        compareSerializer = model.Container.Resolve<SchemaCompareSerializer>();
                    }
                    else
                    {
                        comparison = model.Container.Resolve<IDataComparison>();
                        compareSerializer = model.Container.Resolve<DataCompareSerializer>();
                    }

                    compareSerializer.Deserialize(reader, new CompareSerializationSettings(comparison)
                    {
                        Moniker = compFile,
                        SorceFolderPath = sourceFolderPath,
                        TargetFolderPath = targetFolderPath,
                    });
                    // Providers are copied before the options; if the options cast below fails,
                    // the providers already set stay in the parameters.
                    parameters.TargetProvider = comparison.TargetProvider;
                    parameters.SourceProvider = comparison.SourceProvider;
                    
                    // The options container is cloned so the parameters do not share option
                    // objects with the comparison that was just loaded.
                    object optionsContainerTemp = ((ICloneable)comparison.Options).Clone();
                    // Loaded options become the defaults, against which the current comparison and
                    // synchronization options are later rendered.
                    parameters.DefaultComparisonOptions = ((ComparisonOptionsContainer)optionsContainerTemp).ComparisonOptions;
                    parameters.DefaultSynchronizationOptions = ((ComparisonOptionsContainer)optionsContainerTemp).SynchronizationOptions;
                }
                catch (Exception)
                {
                    res = false;
                }
            }
            return res;
        }
        
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters msParams = (CompareCommandLineParameters)model.Parameters;
            return msParams.CompFile;
        }
        
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            CompareCommandLineParameters msParams = (CompareCommandLineParameters)model.Parameters;
            msParams.CompFile = value as string;
        }
        #endregion

        /// <summary>
        /// Picks the schema project filter for Schema comparisons and the data project filter for
        /// every other type.
        /// </summary>
        private string GetProjFileFilter(ComparisonType comparisonType)
        {
            if (comparisonType == ComparisonType.Schema)
                return CompareSR.ScompFileFilter;
            return CompareSR.DcompFileFilter;
        }
    }

    /// <summary>
    /// Handles the arguments file attribute; choosing a file that does not exist yet creates it.
    /// </summary>
    public class ArgumentsFileAttributeDialogValueConverter : IAttributeDialogValueConverter
    {
        #region IAttributeDialogValueConverter Members

        public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            // The open-file dialog starts from the current ArgFile and filters by the arguments
            // file extension.
            if (CmdSettingsEditorUtils.GetOpenFileDialogValue(out newValue, parameters.ArgFile, new object[] { DbStringsRes.ArgFileFilter }))
            {
                string fileName = newValue.ToString();
                // A new file name is written out through SaveArgFile with null arguments; this
                // needs the model to be a ComparisonCmdEditorModel, or the cast throws.
                if (!System.IO.File.Exists(fileName))
                    ((ComparisonCmdEditorModel)model).SaveArgFile(fileName, null, null);

                return true;
            }
            return false;
        }
        
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters msParams = (CompareCommandLineParameters)model.Parameters;
            return msParams.ArgFile;
        }
        
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            CompareCommandLineParameters msParams = (CompareCommandLineParameters)model.Parameters;
            msParams.ArgFile = value as string;
        }
        #endregion
    }

    /// <summary>
    /// Handles the report output path; the kind of dialog depends on the report type chosen.
    /// </summary>
    public class ReportFileAttributeDialogValueConverter : IAttributeDialogValueConverter
    {
        #region IAttributeDialogValueConverter Members

        public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            // CSV reports go to a folder, so a folder browser is shown; other types get a
            // save-file dialog filtered by the report format and starting at the current
            // ReportFile.
            if (((ComparisonReportOptionGroup)parameters.ReportOptionGroup).ReportType != ReportType.Csv)
                return CmdSettingsEditorUtils.GetSaveFileDialogValue(out newValue, parameters.ReportFile, new object[] { ComparisonReportFormatHelper.GetReportFileFilter(parameters.ReportOptionGroup) });
            else
                return CmdSettingsEditorUtils.GetFolderBrowserDialogValue(out newValue, null);
        }
        
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters msParams = (CompareCommandLineParameters)model.Parameters;
            return msParams.ReportFile;
        }
        
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            CompareCommandLineParameters msParams = (CompareCommandLineParameters)model.Parameters;
            msParams.ReportFile = value as string;
        }
        #endregion
    }
}

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
    /// <summary>
    /// Supplies the choices for which objects a report includes, mapped to and from
    /// ReportIncludeObjects.
    /// </summary>
    internal class ReportIncludeObjectsAttributeEnumerableValueConverter : IAttributeEnumerableValueConverter
    {
        #region IAttributeValueConverter Members

        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            return parameters.ReportOptionGroup.IncludeObjects;
        }

        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            // The value must be a SourceItem whose Key is a ReportIncludeObjects; other types
            // throw on the casts.
            parameters.ReportOptionGroup.IncludeObjects = (ReportIncludeObjects)((SourceItem)value).Key;
        }

        public ObservableCollection<SourceItem> GetEnumerableSource(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            ObservableCollection<SourceItem> result = new ObservableCollection<SourceItem>();
            // Every enum value is offered except Filtered for Data comparisons; for Schema
            // comparisons all values appear.
            foreach (ReportIncludeObjects includeObjects in Enum.GetValues(typeof(ReportIncludeObjects)))
                if (includeObjects != ReportIncludeObjects.Filtered || parameters.ComparisonType != ComparisonType.Data)
                    result.Add(new SourceItem { Key = includeObjects, Value = GetIncludeObjectsName(includeObjects) });
            return result;
        }

        /// <summary>
        /// Returns the localized display text for each known value; any other value yields null.
        /// </summary>
        private string GetIncludeObjectsName(ReportIncludeObjects includeObjects)
        {
            switch (includeObjects)
            {
                case ReportIncludeObjects.All:
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportIncludeObjects_All_Text;
                case ReportIncludeObjects.Diff:
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportIncludeObjects_Diff_Text;
                case ReportIncludeObjects.SelectForSync:
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportIncludeObjects_SelectForSync_Text;
                case ReportIncludeObjects.Filtered:
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportIncludeObjects_Filtered_Text;
                default:
                    return null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Supplies the choices for how script differences are shown in the report, mapped to and from
    /// ScriptDiffs.
    /// </summary>
    internal class ScriptDiffsStyleAttributeEnumerableValueConverter : IAttributeEnumerableValueConverter
    {
        #region IAttributeValueConverter Members

        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            return parameters.ReportOptionGroup.ScriptDiffsStyle;
        }

        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            parameters.ReportOptionGroup.ScriptDiffsStyle = (ScriptDiffs)((SourceItem)value).Key;
        }

        public ObservableCollection<SourceItem> GetEnumerableSource(CmdEditorBuilderModel model)
        {
            ObservableCollection<SourceItem> result = new ObservableCollection<SourceItem>();
            // All ScriptDiffs values are listed, with no filtering by comparison type.
            foreach (ScriptDiffs scriptDiffs in Enum.GetValues(typeof(ScriptDiffs)))
                result.Add(new SourceItem { Key = scriptDiffs, Value = GetScriptDiffsName(scriptDiffs) });
            return result;
        }

        /// <summary>
        /// Unknown values map to a null display name through the default branch.
        /// </summary>
        private string GetScriptDiffsName(ScriptDiffs scriptDiffs)
        {
            string name;
            switch (scriptDiffs)
            {
                case ScriptDiffs.RemovedAddedLines:
                    name = CompareSR.ComparisonCommandLineSettingsEditor_ScriptDiffsStyle_RemovedAddedLines_Text;
                    break;
                case ScriptDiffs.CrossedOutWords:
                    name = CompareSR.ComparisonCommandLineSettingsEditor_ScriptDiffsStyle_CrossedOutWords_Text;
                    break;
                default:
                    name = null;
                    break;
            }
            return name;
        }
        #endregion
    }

    /// <summary>
    /// Supplies the report format choices and keeps the report file extension in step with the
    /// chosen format.
    /// </summary>
    public class ReportTypeAttributeEnumerableValueConverter : IAttributeEnumerableValueConverter
    {
        #region IAttributeValueConverter Members
        
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            return parameters.ReportOptionGroup.ReportType;
        }
        
        /// <summary>
        /// After storing the type, the file extension is changed: "report.html" switched to Excel
        /// becomes "report.xls", while "report" with no known extension becomes "report.xls" by
        /// appending.
        /// </summary>
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            ( ( ComparisonReportOptionGroup )parameters.ReportOptionGroup ).ReportType = (ReportType)((SourceItem)value).Key;

            if (IsFileHasReportExt(parameters.ReportFile))
            {
                // For CSV, GetExtByReportType returns null, and ChangeExtension with null removes
                // the extension, so "report.html" becomes "report".
                parameters.ReportFile = System.IO.Path.ChangeExtension(parameters.ReportFile, GetExtByReportType(( ( ComparisonReportOptionGroup )parameters.ReportOptionGroup ).ReportType));
            }
            else
            {
                // Appending null leaves the name unchanged; a null ReportFile with Excel chosen
                // becomes ".xls", since concatenating null yields the other operand.
                parameters.ReportFile += GetExtByReportType(( ( ComparisonReportOptionGroup )parameters.ReportOptionGroup ).ReportType);
            }
        }
        
        public ObservableCollection<SourceItem> GetEnumerableSource(CmdEditorBuilderModel model)
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)model.Parameters;
            // Only report types whose flags are set in EnabledReports are offered.
            return GetReportEnumValues( ( ( ComparisonReportOptionGroup )parameters.ReportOptionGroup ).EnabledReports );
        }

        private ObservableCollection<SourceItem> GetReportEnumValues(ReportType enabledReports)
        {
            ObservableCollection<SourceItem> result = new ObservableCollection<SourceItem>();
            // Distinct removes repeated entries that Enum.GetValues returns when two enum names
            // share one value.
            foreach (ReportType reportType in System.Linq.Enumerable.Distinct((ReportType[])Enum.GetValues(typeof(ReportType))))
                if (reportType != ReportType.None && (enabledReports & reportType) == reportType)
                    result.Add(new SourceItem { Key = reportType, Value = GetReportName(reportType) });
            return result;
        }

        /// <summary>
        /// PdfExcel breaks out of the switch to the final null, like unknown values, so it has no
        /// display text.
        /// </summary>
        private string GetReportName(ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.Excel:
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportType_Excel_Text;
                case ReportType.Html:
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportType_Html_Text;
                case ReportType.Xml:
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportType_Xml_Text;
                case ReportType.XmlForExcel:
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportType_XmlForExcel_Text;
                case ReportType.PdfExcel:
                    break;
                case ReportType.Csv:
                    return CompareRes.ComparisonCommandLineSettingsEditor_ReportType_Csv_Text;
                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// XmlForExcel and Xml share ".xml"; Csv, PdfExcel and unknown types give null, which
        /// SetValueToModel uses to strip or leave the extension.
        /// </summary>
        private string GetExtByReportType(ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.Excel:
                    return ".xls";
                case ReportType.Html:
                    return ".html";
                case ReportType.XmlForExcel:
                case ReportType.Xml:
                    return ".xml";
                case ReportType.PdfExcel:
                    break;
                default:
                    return null;
            }
            return null;
        }
        /// <summary>
        /// The comparison is case-sensitive: "R.HTML" is not recognised, so switching type appends
        /// a new extension instead of replacing it.
        /// </summary>
        private bool IsFileHasReportExt(string file)
        {
            string fileExt = Path.GetExtension(file);
            if (fileExt == ".csv" || fileExt == ".xls" || fileExt == ".html" || fileExt == ".xml")
                return true;
            return false;
        }
        #endregion
    }
}
