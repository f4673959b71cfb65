/*
 * Configures the schema-comparison command-line editor by extending the shared comparison builder.
 * It reports the main attribute "schemacompare", turns on the object filter, and adds
 * IncludeSyncScript and ScriptDiffsStyle to the report attribute group that the base class builds.
 * For these keys and IncludeComparisonSettings it supplies display names, a value editor, enabled
 * states and dependency checkers. Every other key goes to the base implementation, so unmatched
 * keys keep their inherited behaviour.
 */
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
	public class SchemaComparisonCmdEditorBuilder : ComparisonCmdEditorBuilder
	{
		public SchemaComparisonCmdEditorBuilder(Devart.Shell.IIocContainer container, Compare.ConsoleMode.CompareCommandLineParameters parameters)
			: base(container, parameters)
		{
		}

		public sealed override string MainAttributeName => "schemacompare";

		protected override bool HasObjectFilter => true;

		protected override CmdAttributeModel BuildReportAttributes()
		{
			// The base result must be a CmdCompositeAttributeModel or the cast throws; the two
			// extra attributes are appended after whatever children the base already added.
			CmdCompositeAttributeModel currentAttribute = (CmdCompositeAttributeModel)base.BuildReportAttributes();
			CmdAttributeModel includeSyncScriptModel = base.GetAttributeModel("IncludeSyncScript", currentAttribute, false, true);
			currentAttribute.Add(includeSyncScriptModel);
			includeSyncScriptModel.CustomAttributeToolTip = CompareSR.CmdLineDescIncludeSyncScript;
			// ScriptDiffsStyle is created with both flags false, unlike IncludeSyncScript, which
			// gets true as its last argument.
			currentAttribute.Add(base.GetAttributeModel("ScriptDiffsStyle", currentAttribute, false, false));

			return currentAttribute;
		}

		protected override AttributeDependencyChecker GetAttributeDependencyCheker(string attributeKey)
		{
			switch (attributeKey)
			{
				case "IncludeComparisonSettings":
					// IncludeComparisonSettings passes CheckReportType both SyncScript and
					// DbSizeScript, while the two script attributes below pass it only SyncScript.
					return new AttributeDependencyChecker(delegate (Devart.SytaTor.BaseCommandLineParameters parameters) { return CheckReportType(parameters, ReportType.SyncScript, ReportType.DbSizeScript); });
				case "IncludeSyncScript":
					return new AttributeDependencyChecker(delegate (Devart.SytaTor.BaseCommandLineParameters parameters) { return CheckReportType(parameters, ReportType.SyncScript); });
				case "ScriptDiffsStyle":
					return new AttributeDependencyChecker(delegate (Devart.SytaTor.BaseCommandLineParameters parameters) { return CheckReportType(parameters, ReportType.SyncScript); });
				default:
					return base.GetAttributeDependencyCheker(attributeKey);
			}
		}

		protected override string GetAttributeName(string attributeKey)
		{
			switch (attributeKey)
			{
				case "IncludeSyncScript":
					return CompareRes.ComparisonCommandLineSettingsEditor_IncludeSyncScript;
				case "ScriptDiffsStyle":
					return CompareRes.ComparisonCommandLineSettingsEditor_ScriptStyle;
				default:
					return base.GetAttributeName(attributeKey);
			}
		}

		protected override CmdAttributeValueModel GetAttributeValueModel(string attributeKey)
		{
			switch (attributeKey)
			{
				case "ScriptDiffsStyle":
					return new CmdAttributeEnumerableValueModel(base.BuilderModel, new ScriptDiffsStyleAttributeEnumerableValueConverter());
				default:
					return base.GetAttributeValueModel(attributeKey);
			}
		}

		protected override bool GetAttributeEnabledStatus(string attributeKey)
		{
			ComparisonReportOptionGroup reportOption = ((ConsoleMode.CompareCommandLineParameters)base.BuilderModel.Parameters).ReportOptionGroup;
			switch (attributeKey)
			{
				case "IncludeSyncScript":
					// A null ReportOptionGroup yields false, so the attribute starts disabled
					// instead of throwing.
					return reportOption?.IncludeSyncScript ?? false;
				case "ScriptDiffsStyle":
					return true;
				default:
					return base.GetAttributeEnabledStatus(attributeKey);
			}
		}
	}
}
