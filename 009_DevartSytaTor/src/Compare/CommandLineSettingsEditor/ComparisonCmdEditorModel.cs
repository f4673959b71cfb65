/*
 * Holds the editor's live state for a comparison and turns it into text. GetCmdText renders the
 * visible command. GetParametersText and SaveArgFile produce and write an arguments file.
 * OnCommandLineFileSaved writes an arguments file relative to a saved command file when none
 * exists yet. All rendering goes through one CompareCommandLineGenerator resolved with the same
 * parameters object, and formatting flags such as NeedAssemblyName are switched on that object
 * around some calls. The keys passed to the generator come from AttributesToEnabledStatus, and
 * ShouldIncludeAttribute applies per-key rules for the visible command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.ConsoleMode;
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
    public class ComparisonCmdEditorModel : CmdEditorBuilderModel
    {
        public CompareCommandLineGenerator CommandLineGenerator;

        public ComparisonCmdEditorModel(IIocContainer container, CompareCommandLineParameters parameters) : base(container, parameters)
        {
            // Resolved once from the container with the same parameters object the base model
            // receives.
            CommandLineGenerator = container.Resolve<CompareCommandLineGenerator>(container, parameters);
        }

        /// <summary>
        /// Saves three formatting flags, then forces line feeds between attributes, keeps default
        /// option values and drops the assembly name. It renders the fixed key list from
        /// GetParametersOptionsList and restores the flags in finally, so the parameters are
        /// unchanged even if rendering throws.
        /// </summary>
        public string GetParametersText()
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)Parameters;

            bool useLineFeedBetweenAttributesValue = parameters.UseLineFeedBetweenAttributes;
            bool skipDefaultOptionsValue = parameters.SkipDefaultOptionsValue;
            bool needAssemblyName = parameters.NeedAssemblyName;

            parameters.UseLineFeedBetweenAttributes = true;
            parameters.SkipDefaultOptionsValue = false;
            parameters.NeedAssemblyName = false;

            try
            {
                return CommandLineGenerator.GetCommandLineText(GetParametersOptionsList(parameters.ComparisonType));
            }
            finally
            {
                parameters.UseLineFeedBetweenAttributes = useLineFeedBetweenAttributesValue;
                parameters.SkipDefaultOptionsValue = skipDefaultOptionsValue;
                parameters.NeedAssemblyName = needAssemblyName;
            }
        }

        /// <summary>
        /// With argfile on, only argfile and PowerShell are rendered, so the command points at the
        /// arguments file. Otherwise the command name comes first, followed by every accepted key
        /// except argfile. Example: a Schemas comparison with source, target and log enabled gives
        /// schemacompare plus those three keys.
        /// </summary>
        public override string GetCmdText()
        {
            CompareCommandLineParameters parameters = (CompareCommandLineParameters)Parameters;
            List<string> optionsList = new List<string>();
            StringBuilder resultBuilder = new StringBuilder();
            if (AttributesToEnabledStatus["argfile"])
            {
                optionsList.AddRange(AttributesToEnabledStatus.Where(IsArgFileAttribute).Select(el => el.Key));
            }
            else
            {
                optionsList.Add(parameters.ComparisonType == ComparisonType.Schemas ? "schemacompare" : "datacompare");
                optionsList.AddRange(AttributesToEnabledStatus.Where(IsCommandAttribute).Select(el => el.Key));
            }

            resultBuilder.Append(CommandLineGenerator.GetCommandLineText(optionsList));
            // Execute details are appended only when the target is a database metadata provider,
            // using the sync file, the provider's schema name and its connection support.
            if (parameters.TargetProvider is IDatabaseMetadataProvider provider)
            {
                AppendExecute(resultBuilder, parameters.SyncFile, provider.SchemaName, provider.ConnectionSupport);
            }
            // ShouldIncludeAttribute keeps pause out of the generator list, so it is added here as
            // its own final line.
            if (AttributesToEnabledStatus["pause"])
            {
                resultBuilder.AppendLine().Append("pause");
            }
            return resultBuilder.ToString();
        }

        public override string GetGeneratorType() => "Comparison";

        /// <summary>
        /// Most keys pass when enabled. HideUnmodifiedColumns passes when its own switch is off and
        /// both report and IncludeObjectsData are on. The two sync report flags pass when off, with
        /// report on and a Sync report type. errorcode, execute and pause never pass.
        /// </summary>
        private bool ShouldIncludeAttribute(ref KeyValuePair<string, bool> attribute)
        {
            switch (attribute.Key)
            {
                case "HideUnmodifiedColumns":
                    return !attribute.Value && IsAttributeEnabled("report") && IsAttributeEnabled("IncludeObjectsData");
                case "IncludeSyncWarnings":
                case "IncludeSyncScript":
                    return !attribute.Value && IsAttributeEnabled("report") && ((CompareCommandLineParameters)Parameters).ReportOptionGroup?.ReportType == ReportType.Sync;
                case "errorcode":
                case "execute":
                case "pause":
                    return false;
                default:
                    return attribute.Value;
            }
        }

        /// <summary>
        /// A key missing from the dictionary counts as disabled instead of throwing.
        /// </summary>
        private bool IsAttributeEnabled(string attributeKey)
        {
            return AttributesToEnabledStatus.TryGetValue(attributeKey, out bool enabled) && enabled;
        }

        /// <summary>
        /// Bad file-name or directory characters raise MessageException. A relative path is
        /// resolved against directory when one is given. The file is written, replacing any
        /// existing one, with content, or with GetParametersText when content is null.
        /// </summary>
        public void SaveArgFile(string argFilePath, string directory = null, string content = null)
        {
            switch (FileUtils.ValidatePath(ref argFilePath, null, ValidatePathOptions.CheckPathNotEmpty))
            {
                case ValidatePathResult.InvalidFileNameChars:
                    throw new MessageException(string.Format(Devart.Shell.ErrorsRes.FileNameHasInvalidCharacters, FileUtils.GetInvalidCharsString()));
                case ValidatePathResult.InvalidCharactersInDirectory:
                    throw new MessageException(string.Format(Devart.Shell.ErrorsRes.InvalidFolderName, FileUtils.GetInvalidCharsString(true)));
            }

            if (!string.IsNullOrEmpty(directory) && !System.IO.Path.IsPathRooted(argFilePath))
            {
                argFilePath = System.IO.Path.Combine(directory, argFilePath);
            }
            System.IO.File.WriteAllText(argFilePath, content ?? GetParametersText());
        }

        /// <summary>
        /// Virtual so subclasses can change the keys written to an arguments file; the command name
        /// always comes first.
        /// </summary>
        protected virtual List<string> GetParametersOptionsList(ComparisonType comparisonType)
        {
            return new List<string>()
            {
                comparisonType == ComparisonType.Schemas ? "schemacompare" : "datacompare",
                "source",
                "target",
                "compoptions",
                "sync",
                "syncoptions"
            };
        }

        /// <summary>
        /// Adds descriptions for four keys on top of the base set; syncoptions and syncfile reuse
        /// caption resources as their descriptions.
        /// </summary>
        protected override void InitializeDescriptions()
        {
            base.InitializeDescriptions();
            attributeDescriptions.Add("compoptions", Devart.SytaTor.CompareSR.ComparisonCommandLineSettingsEditor_ComparisonOptionsDescription);
            attributeDescriptions.Add("syncoptions", Devart.SytaTor.CompareSR.ComparisonCommandLineSettingsEditor_Synchronization);
            attributeDescriptions.Add("syncfile", Devart.SytaTor.CompareSR.ComparisonCommandLineSettingsEditor_SynchronizationFile);
            attributeDescriptions.Add("argfile", Devart.SytaTor.CompareSR.ComparisonCommandLineSettingsEditor_ArgumentsFileDescription);
        }

        /// <summary>
        /// Runs with NeedAssemblyName off and sets it to true at the end. With argfile on and
        /// ArgFile set, the file is resolved against the saved file's folder and written only if
        /// absent, so an existing one is kept. It lists the command name plus every enabled key
        /// except argfile, without ShouldIncludeAttribute filtering.
        /// </summary>
        protected override void OnCommandLineFileSaved(string fileName)
        {
            Parameters.NeedAssemblyName = false;
            CompareCommandLineParameters parameters = ((CompareCommandLineParameters)Parameters);
            if (AttributesToEnabledStatus["argfile"] && !string.IsNullOrEmpty(parameters.ArgFile))
            {
                List<string> optionsList = new List<string>()
                {
                    parameters.ComparisonType == ComparisonType.Schemas ? "schemacompare" : "datacompare",
                };
                optionsList.AddRange(AttributesToEnabledStatus.Where(el => el.Value && el.Key != "argfile").Select(el => el.Key));
                if (!System.IO.File.Exists(System.IO.Path.IsPathRooted(parameters.ArgFile) ? parameters.ArgFile : System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName) ?? string.Empty, parameters.ArgFile)))
                {
                    SaveArgFile(parameters.ArgFile, System.IO.Path.GetDirectoryName(fileName), CommandLineGenerator.GetCommandLineText(optionsList));
                }
            }
            Parameters.NeedAssemblyName = true;
        }

        /// <summary>
        /// Used only when argfile is enabled, so the command then carries only argfile and
        /// PowerShell.
        /// </summary>
        private bool IsArgFileAttribute(KeyValuePair<string, bool> attribute)
        {
            return (attribute.Key == "argfile" || attribute.Key == "PowerShell") && ShouldIncludeAttribute(ref attribute);
        }

        private bool IsCommandAttribute(KeyValuePair<string, bool> attribute)
        {
            return attribute.Key != "argfile" && ShouldIncludeAttribute(ref attribute);
        }
    }
}
