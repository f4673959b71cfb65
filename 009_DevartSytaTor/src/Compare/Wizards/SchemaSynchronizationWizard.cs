/*
 * Schema-specific synchronization wizard that registers its page sequence, decides which pages
 * appear and whether each is valid, and can export its settings as a command-line configuration.
 * OnOptionsSet caches the typed SchemaSynchronization and sets flags that stay true once set,
 * recording whether there are additional dependencies and resolvable warnings; CanShowPage uses
 * them to include the dependencies and issues pages. The output page sets DisablePages and calls
 * UpdatePages, so that for a snapshot overwrite no page follows the output page. The
 * DisableDependencyAnalysis option makes the output page invalid and hides the navigation panel.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using Devart.SytaTor;
using Devart.SytaTor.Compare.UI;
using Devart.Shell;
using Devart.SytaTor.Compare.ConsoleMode;
using Devart.SytaTor.Compare.UI.Wizards;
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.SytaTor.Compare.UI.Wizards.SchemaSynchronization;
using Devart.SytaTor.Resources;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.Utils;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Compare.Wizards
{
	public class SchemaSynchronizationWizard : DatabaseSynchronizationWizard<SchemaComparisonObject>
	{
		private bool isSuppressNamingConflictPageRegistered;
		/// <summary>
		/// Set to true in OnOptionsSet once additional dependencies exist and never reset in this
		/// class, so the dependencies page stays available even if later options leave none.
		/// </summary>
		private bool addDependencies;

		/// <summary>
		/// Set by the output page from its execute-to-database choice for snapshot targets; read by
		/// CanShowPage.
		/// </summary>
		[DynamicPropertyExcludes(ExcludeMode.ExcludeAll)]
		private bool disablePages;

		/// <summary>
		/// Typed view of the base databaseSynchronization, assigned in OnOptionsSet; the forwarding
		/// methods dereference it, so they need OnOptionsSet to have run first.
		/// </summary>
		private SchemaSynchronization schemaSynchronization;

		[DynamicPropertyExcludes(ExcludeMode.ExcludeAll)]
		public bool DisablePages
		{
			get => disablePages;
			set => disablePages = value;
		}

		public SchemaSynchronizationWizard(IIocContainer container) : base(container)
		{
			HeaderImageId = 1830;
			Name = "SchemaSynchronizationWizard";
			MinimalSizeCorrection = new Point(190, 14);
		}
		public ICollection<ISchemaComparisonObject> GetAdditionalDependencies()
		{
			return schemaSynchronization.GetAdditionalDependencies();
		}
		public bool IsDependencyCheckEnable(SchemaComparisonObject comparisonObject)
		{
			return schemaSynchronization.IsDependencyCheckEnable(comparisonObject);
		}
		#region Overrides of WizardWithPages

		/// <summary>
		/// Works like addDependencies, but for resolvable warnings; decides whether the issues page
		/// is shown.
		/// </summary>
		private bool addIssues;

		/// <inheritdoc />
		protected override string WizardCaption => CompareSR.SchemaSynchronizationWizardCaption;
		/// <inheritdoc />
		protected override void OnOptionsSet()
		{
			base.OnOptionsSet();
			// The cast throws if the base synchronization is not a SchemaSynchronization.
			schemaSynchronization = (SchemaSynchronization)databaseSynchronization;
			// Only recomputed while false: once true it stays true across repeated option sets.
			if (!addDependencies)
			{
				addDependencies = ((SchemaSynchronization)databaseSynchronization).GetAdditionalDependencies().Count > 0;
			}
			if (!addIssues)
			{
				addIssues = databaseSynchronization.Warnings.Resolvable.Any();
			}
		}
		/// <summary>
		/// These type properties are virtual, so a derived wizard can swap in its own pages;
		/// OptionsPageType defaults to GeneralPageType.
		/// </summary>
		protected virtual Type GeneralPageType => typeof(DatabaseSynchronizationOptionsPage<SchemaComparisonObject>);
		protected virtual Type OutputPageType => typeof(SchemaSynchronizationOutputPage);

		protected virtual Type SummaryPageType => typeof(SchemaSynchronizationSummaryPage);

		protected virtual Type OptionsPageType => GeneralPageType;

		public IDictionary<IDbObject, DependencyInfo> GetDependencyReasons(SchemaComparisonObject obj)
		{
			return schemaSynchronization.GetDependencyReasons(obj);

		}

		protected override bool AllowSaveDocument => true;
		protected override bool AllowSaveToCommandLine =>
			ServiceManager.Features.IsAvailable("SchemaComparerCmd") && ServiceManager.Shell.IdeType != IdeType.EclipseStandalone;

		public override void SaveAsCommandLine()
		{
			// A new synchronization is resolved and initialized from the current one's result,
			// options and providers; its Options supply the default options written for a saved
			// document.
			ISchemaSynchronization schemaSynchronizationClone = Container.Resolve<ISchemaSynchronization>();
			((SchemaSynchronization)schemaSynchronizationClone).Initialize(
				((SchemaSynchronization)schemaSynchronization).ComparisonResult,
				((SchemaSynchronization)schemaSynchronization).Options,
				((SchemaSynchronization)schemaSynchronization).SourceProvider,
				((SchemaSynchronization)schemaSynchronization).TargetProvider);

			
			schemaSynchronizationClone.DocumentBaseName = ((SchemaSynchronization)schemaSynchronization).DocumentBaseName;
			// If the synchronization is not an ISchemaMappingProvider or any link in the chain is
			// null, schemaMap is null.
			IDictionary<string, IList<SchemaMappingObject>> schemaMap = (schemaSynchronization as ISchemaMappingProvider)?.SchemaMapping?.MappingData?.SchemasMap;

			ComparisonReportFormatHelper reportFormatHelper = Container.Resolve<ComparisonReportFormatHelper>();
			reportFormatHelper.Initialize(ComparisonType.Schema);
			SynchronizeType synchronizeType = Options.GetValue<SynchronizeType>("SynchronizeType");
			string synchronizationFileName = Options.GetValue<string>("SynchronizationFileName");
			// Counts as saved only when a document exists and is not new; only then are default
			// options and the comparison file name written.
			bool savedDocument = Document != null && !Document.IsNew;
			// SyncFile is null for direct database synchronization; otherwise it is the chosen
			// file name, or the default path when that name is null or empty.
			CompareCommandLineParameters parameters = new CompareCommandLineParameters
			{
				ComparisonType = ComparisonType.Schema,
				DefaultComparisonOptions = savedDocument ? ((ComparisonOptionsContainer)schemaSynchronizationClone.Options).ComparisonOptions : null,
				DefaultSynchronizationOptions = savedDocument ? ((ComparisonOptionsContainer)schemaSynchronizationClone.Options).SynchronizationOptions : null,
				ComparisonOptions = ((ComparisonOptionsContainer)Options).ComparisonOptions,
				SynchronizationOptions = ((ComparisonOptionsContainer)Options).SynchronizationOptions,
				SyncFile = synchronizeType == SynchronizeType.ToDatabase
					? null
					: !string.IsNullOrEmpty(synchronizationFileName) ? synchronizationFileName : DatabaseSynchronization.DefaultSynchronizationFilePath,
				SynchronizeType = synchronizeType,
				CompFile = savedDocument ? Document.FileName : null,
				ReportOptionGroup = reportFormatHelper.OptionGroup,
				TargetProvider = schemaSynchronization.TargetProvider,
				SourceProvider = schemaSynchronization.SourceProvider,
				SchemasMap = schemaMap
			};

			// The editor dialog is modal over the wizard window and is disposed when it closes.
			using (CmdSettingsEditorForm form = new CmdSettingsEditorForm(Container.Resolve<Devart.SytaTor.Compare.CommandLineSettingsEditor.ComparisonCmdEditorBuilder>("SchemaCompare", Container, parameters).EditorModel, 1830, UISR.SchemaComparison))
			{
				form.ShowDialog(Window);
			}
		}

		/// <inheritdoc />
		protected override void RegisterPages()
		{
			// Registration order sets the default page sequence; these ids are the strings that
			// CanShowPage and IsPageValid match.
			RegisterPage(OutputPageType, "PageDatabaseSynchronizationOutput", GlossaryRes.Output,
				CompareSR.DatabaseSynchronizationOutputPage_Description, DbHelpKeywords.SchemaSynchronizationOutputPage);
			RegisterPage(OptionsPageType, "PageSchemaSynchronizationOptions", CompareSR.SchemaSynchronizationOptionsPageCaption,
				CompareSR.DatabaseSynchronizationOptionsPage_Description, DbHelpKeywords.SchemaSynchronizationOptionsPage);
			RegisterPage(typeof(SchemaSynchronizationDependenciesPage), "PageSchemaSynchronizationDependencies", CompareSR.SchemaSynchronizationDependenciesPage_Caption,
				CompareSR.SchemaSynchronizationDependenciesPage_Description, DbHelpKeywords.SchemaSynchronizationDependenciesPage);
			RegisterPage(typeof(SchemaSynchronizationIssuesPage), "PageDatabaseSynchronizationIssues", CompareSR.SynchronizationIssuesPage_Caption,
				CompareSR.SynchronizationIssuesPage_Description, DbHelpKeywords.SchemaSynchronizationIssuesPage);
			RegisterPage(typeof(SchemaSynchronizationAddtionalScriptsPage), "PageDatabaseSynchronizationAdditionalScripts", CompareSR.SchemaSynchronizationAddtionalScriptsPage_Caption,
				CompareSR.SchemaSynchronizationAddtionalScriptsPage_Description, DbHelpKeywords.SchemaSynchronizationAdditionalScriptsPage);
			RegisterPage(SummaryPageType, "PageDatabaseSynchronizationSummary", CompareSR.DatabaseSynchronizationSummaryPage_Caption,
				CompareSR.DatabaseSynchronizationSummaryPage_Description, DbHelpKeywords.SchemaSynchronizationSummaryPage);
		}

		/// <inheritdoc />
		protected override bool CanShowPage(bool forward, string currentPageId, string candidateId)
		{
			// ImmediateExecution hides every further page; with disablePages, moving forward from
			// the output page shows nothing, so a checked snapshot overwrite makes the output page
			// the last one.
			if (ImmediateExecution || (disablePages && forward && currentPageId == "PageDatabaseSynchronizationOutput"))
				return false;

			switch (candidateId)
			{
				case "PageSchemaSynchronizationDependencies":
					// Shown only if OnOptionsSet found additional dependencies.
					return addDependencies;
				case "PageDatabaseSynchronizationIssues":
					// Shown only if OnOptionsSet found resolvable warnings.
					return addIssues;
				default:
					return base.CanShowPage(forward, currentPageId, candidateId);
			}
		}

		/// <inheritdoc />
		protected override bool IsPageValid(string pageId)
		{
			switch (pageId)
			{
				case "PageDatabaseSynchronizationIssues":
					return IsIssuesPageValid();
				case "PageDatabaseSynchronizationOutput":
					// Invalid while DisableDependencyAnalysis is set, matching the output page's
					// own CanContinue check.
					return base.IsPageValid(pageId) && !Options.GetValue<bool>("DisableDependencyAnalysis");
				default:
					return base.IsPageValid(pageId);
			}
		}

		/// <inheritdoc />
		protected override bool ShowNavigationPanel()
		{
			return base.ShowNavigationPanel() 
				&& !Options.GetValue<bool>("DisableDependencyAnalysis");
		}

		/// <inheritdoc />
		protected override bool IsWizardValid()
		{
			// Direct synchronization into a folder target needs the AffectedFileReadOnly option;
			// without it, both messages are shown on separate lines and the wizard is invalid.
			if (TargetProvider.Type == StorageTypes.Folder
				&& Options.GetValue<SynchronizeType>("SynchronizeType") == SynchronizeType.ToDatabase
				&& !Options.GetValue<bool>("AffectedFileReadOnly"))
			{
				System.Text.StringBuilder str = new System.Text.StringBuilder(CompareSR.DataSynchronizationOptions_AffectedFileReadOnly)
					.AppendLine()
					.Append(CompareSR.DataSynchronizationOptions_AffectedFileReadOnlyWarning);

				ServiceManager.Messages.ShowWarning(Window, str.ToString());
				return false;
			}
			return base.IsWizardValid();
		}
		#endregion

		private bool IsIssuesPageValid()
		{
			// Checks each resolvable warning in turn; the first nonempty message is shown as an
			// error over the main window and ends the check, so later warnings are skipped. With
			// no resolvable warnings the page is valid.
			foreach (var warning in databaseSynchronization.Warnings.Resolvable)
			{
				var conf = warning.ResolveConfiguration;
				var config = conf.CheckValid();
				if (!string.IsNullOrEmpty(config))
				{
					ServiceManager.Messages.ShowError(
						ServiceManager.MainWindow,
						config
					);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Works the pages out again after a page changed what follows it (DisablePages).
		/// </summary>
		public void UpdatePages()
		{
			// Called by the output page after it sets DisablePages, so that CanShowPage sees the
			// new flag when the sequence is rebuilt.
			ChangeSequence();
		}
	}
}
