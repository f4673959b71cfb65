/*
 * Runs the data synchronization wizard on top of the generic database synchronization wizard for
 * data comparison objects. RegisterPages calls each action from GetRegisterPagesActions in list
 * order. Each action registers one page type read from a virtual property, so a subclass can
 * replace a page or change the list. Before the wizard finishes, IsWizardValid asks the user to
 * confirm a direct database synchronization and names the database and server that will change.
 * SaveAsCommandLine collects the comparison, options, providers and document state into
 * command-line parameters and shows them in a modal settings editor.
 */
namespace Devart.SytaTor.Compare.Wizards
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Globalization;
	using System.Text;
	using System.Windows.Forms;
	using DevExpress.XtraEditors;
	using Devart.SytaTor;
	using Devart.SytaTor.Compare.CommandLineSettingsEditor;
	using Devart.SytaTor.Compare.UI.Wizards.DataSynchronization;
	using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
	using Devart.SytaTor.DbObjects;
	using Devart.SytaTor.UI.CommandLineSettingsEditor;
	using Devart.SytaTor.Utils;
	using Devart.SytaTor.Compare.ConsoleMode;
	using Devart.Shell;
	using Devart.SytaTor.Compare.Data.Synchronization;
	public class DataSynchronizationWizard : DatabaseSynchronizationWizard<DataComparisonObject>
	{
		public DataSynchronizationWizard(IIocContainer container)
			: base(container)
		{
			base.Name = "DataSynchronizationWizard";
			HeaderImageId = new System.Nullable<int>(1831);
			MinimalSizeCorrection = new Point(190, 14);
		}
		/// <summary>
		/// Returns false when the user declines the confirmation, and then the base validation is
		/// skipped; otherwise the base class decides.
		/// </summary>
		protected override bool IsWizardValid()
		{
			string message;
			// Options without a synchronization type ask no question.
			if (this.Options.IsOptionSupported("SynchronizeType") && this.Options.GetValue<SynchronizeType>("SynchronizeType") == SynchronizeType.SynchronizeDatabase)
			{
				// The placeholder in the confirmation text is filled with the database and server
				// description from GetTargetSchemasToChange.
				message = string.Format(CultureInfo.InvariantCulture, SytaTor.CompareSR.DataSynchronizationWizardConfirmation, GetTargetSchemasToChange());
				if (!ServiceManager.Messages.AskQuestion(Window, message))
				{
					return false;
				}
			}
			return base.IsWizardValid();
		}
		protected virtual Type OutputPage
		{
			get
			{
				return typeof(DataSynchronizationOutputPage);
			}
		}
		protected virtual Type OptionsPage
		{
			get
			{
				return typeof(DataSynchronizationOptionsPage);
			}
		}
		protected virtual Type SummaryPage
		{
			get
			{
				return typeof(Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization.DatabaseSynchronizationSummaryPage<DataComparisonObject>);
			}
		}
		protected virtual Type IssuesPage
		{
			get
			{
				return typeof(DataSynchronizationIssuesPage);
			}
		}
		protected virtual Type AdditionalScriptsPage
		{
			get
			{
				return typeof(Devart.SytaTor.Compare.Wizards.DataSynchronizationAdditionalScriptsPage);
			}
		}
		protected override string WizardCaption
		{
			get
			{
				return SytaTor.CompareSR.DataSynchronizationWizardCaption;
			}
		}
		/// <summary>
		/// Builds the text as the database name, a space, then the formatted server name. The
		/// server comes from the target provider when the direction is source to target, and from
		/// the source provider otherwise. The database-name call gets the negated direction flag.
		/// For example, a database named Sales gives "Sales " followed by the server text from the
		/// format string.
		/// </summary>
		protected virtual string GetTargetSchemasToChange()
		{
			StringBuilder result;
			ComparisonProviderSpecifics providerSpecifics;
			result = new StringBuilder();
			providerSpecifics = this.Container.Resolve<ComparisonProviderSpecifics>();
			result.Append(providerSpecifics.GetDatabaseName(databaseSynchronization, !this.SourceToTargetDirection));
			result.Append(" ");
			result.AppendFormat(SytaTor.CompareSR.SynchorizationDirectionDatabaseServerFormat, providerSpecifics.GetServerName(this.SourceToTargetDirection ? databaseSynchronization.TargetProvider : databaseSynchronization.SourceProvider));
			return result.ToString();
		}
		/// <summary>
		/// Calls the registration actions one after another, so pages are registered in the order
		/// of the list.
		/// </summary>
		protected override void RegisterPages()
		{
			GetRegisterPagesActions().ForEach(delegate(Action a)
			{
				a();
			});
		}
		protected override bool AllowSaveDocument
		{
			get
			{
				return true;
			}
		}
		protected override bool AllowSaveToCommandLine
		{
			get
			{
				// Saving to the command line needs the DataComparerCommandLine feature and is
				// switched off when the shell's IDE type is SSMS.
				return ServiceManager.Features.IsAvailable("DataComparerCommandLine") && ServiceManager.Shell.IdeType != IdeType.SSMS;
			}
		}
		public override void SaveAsCommandLine()
		{
			SynchronizeType synchronizeType;
			bool isDocumentOpened;
			string syncFile;
			CompareCommandLineParameters parameters;
			// A separate synchronization object is resolved and set up from the current comparison
			// result, options and providers; its options later act as the document's defaults.
			IDataSynchronization synchronization = Container.Resolve<IDataSynchronization>();
			synchronization.Initialize(databaseSynchronization.ComparisonResult, databaseSynchronization.Options, databaseSynchronization.SourceProvider, databaseSynchronization.TargetProvider);
			synchronization.DocumentBaseName = databaseSynchronization.DocumentBaseName;
			ComparisonReportFormatHelper reportFormatHelper = Container.Resolve<ComparisonReportFormatHelper>();
			reportFormatHelper.Initialize(ComparisonType.Data);
			synchronizeType = this.Options.GetValue<SynchronizeType>("SynchronizeType");
			// A null or empty file name option falls back to the default synchronization file
			// path.
			string synFile = this.Options.GetValue<string>("SynchronizationFileName");
			if (string.IsNullOrEmpty(synFile))
			{
				synFile = this.DatabaseSynchronization.DefaultSynchronizationFilePath;
			}
			// A document counts as opened only when it exists and is not new. Only then are its
			// options and file name passed; otherwise those parameters are null.
			isDocumentOpened = this.Document != null && !this.Document.IsNew;
			// The file is passed for every synchronization type except direct database
			// synchronization, which gets null.
			syncFile = synchronizeType != SynchronizeType.SynchronizeDatabase ? synFile : null;
			// Both options objects are cast to ComparisonOptionsContainer; an options object of
			// any other type raises InvalidCastException here.
			parameters = new CompareCommandLineParameters
			{
				ComparisonType = ComparisonType.Data,
				DefaultComparisonOptions = isDocumentOpened ? ((ComparisonOptionsContainer)synchronization.Options).ComparisonOptions : null,
				DefaultSynchronizationOptions = isDocumentOpened ? ((ComparisonOptionsContainer)synchronization.Options).SynchronizationOptions : null,
				ComparisonOptions = ((ComparisonOptionsContainer)this.Options).ComparisonOptions,
				SynchronizationOptions = ((ComparisonOptionsContainer)this.Options).SynchronizationOptions,
				SyncFile = syncFile,
				SynchronizeType = synchronizeType,
				CompFile = isDocumentOpened ? Document.FileName : null,
				ReportOptionGroup = reportFormatHelper.OptionGroup,
				SourceProvider = databaseSynchronization.SourceProvider,
				TargetProvider = databaseSynchronization.TargetProvider,
			};
			// The editor model comes from the builder registered under DataCompare, and the using
			// block disposes the form after the modal dialog closes.
			using (CmdSettingsEditorForm settingsEditorForm = new CmdSettingsEditorForm((Container.Resolve<ComparisonCmdEditorBuilder>("DataCompare", Container, parameters).EditorModel), 1831, SytaTor.UISR.DataComparison))
			{
				settingsEditorForm.ShowDialog(Window);
			}
		}
		/// <summary>
		/// Output, options, issues, additional scripts and summary pages, in that order; overriding
		/// this list changes which pages are registered and in what order.
		/// </summary>
		protected virtual List<Action> GetRegisterPagesActions()
		{
			return new List<Action> { RegisterOutputPage, RegisterOptionsPage, RegisterIssuesPage, RegisterAdditionalScriptsPage, RegisterSummaryPage };
		}
		private void RegisterOutputPage()
		{
			RegisterPage(OutputPage, "PageDatabaseSynchronizationOutput", GlossaryRes.Output, SytaTor.CompareSR.DataSynchronizationOutputPage_Description, DbHelpKeywords.DataSynchronizationOutputPage);
		}
		private void RegisterOptionsPage()
		{
			RegisterPage(OptionsPage, "PageDatabaseSynchronizationOptions", GlossaryRes.Options, SytaTor.CompareSR.DataSynchronizationOptionsPage_Description, DbHelpKeywords.DataSynchronizationOptionsPage);
		}
		private void RegisterIssuesPage()
		{
			RegisterPage(IssuesPage, "PageDatabaseSynchronizationIssues", SytaTor.CompareSR.SynchronizationIssuesPage_Caption, SytaTor.CompareSR.SynchronizationIssuesPage_Description,
				DbHelpKeywords.DataSynchronizationIssuesPage);
		}
		private void RegisterAdditionalScriptsPage()
		{
			RegisterPage(AdditionalScriptsPage, "PageDatabaseSynchronizationAdditionalScripts", SytaTor.CompareSR.DatabaseSynchronizationAdditionalScriptsPage_Caption, SytaTor.CompareSR.DatabaseSynchronizationAdditionalScriptsPage_Description,
				DbHelpKeywords.DataSynchronizationAdditionalScriptsPage);
		}
		private void RegisterSummaryPage()
		{
			RegisterPage(SummaryPage, "PageDatabaseSynchronizationSummary", SytaTor.CompareSR.DataSynchronizationSummaryPage_Caption, SytaTor.CompareSR.DataSynchronizationSummaryPage_Description,
				DbHelpKeywords.DataSynchronizationSummaryPage);
		}
	}
}
