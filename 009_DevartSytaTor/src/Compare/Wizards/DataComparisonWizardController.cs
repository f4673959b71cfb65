/*
 * Runs a data-comparison wizard. Pages push values in through SetProperty, the controller
 * validates single pages and then the whole wizard, and Execute opens or renames a comparison
 * document and starts a run in it. The first comparison assigned is stored as a settings baseline.
 * UpdateCompareChanges checks the current providers, result, mapping state and options against
 * that baseline and ORs bits into CompareOperations, which Execute reads to choose describe, remap
 * or compare, or to abort. Initialize must supply the wizard and message service before anything
 * shows a message or reads WizardWindow.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;
using Devart.Shell.Wizards;
using Devart.ComponentModel.Runtime;

using Devart.SytaTor;
using Devart.SytaTor.Resources;

namespace Devart.SytaTor.Compare.Wizards
{
	public class DataComparisonWizardController
	{
		/// <summary>
		/// Builds the baseline storage and fills its Options through the virtual InitializeStorage,
		/// so an override runs before any derived constructor body has assigned its own fields.
		/// </summary>
		public DataComparisonWizardController(IIocContainer container)
		{
			this.IsMappingChanged = false;
			this.connectionsOpened = false;
			this.container = container;
			this.settingsStorage = new DataComparisonSettingsStorage();
			this.InitializeStorage();
		}

		public void Initialize(IWizard wizard, IMessageService messageService)
		{
			this.wizard = wizard;
			this.messageService = messageService;
		}

		public bool IsMappingChanged
		{
			get { return this.isMappingChanged; }
			set { this.isMappingChanged = value; }
		}

		public virtual DataComparison DataComparison
		{
			get
			{
				return this.dataComparison;
			}
			set
			{
				// Only the first assignment is accepted: once a comparison is set, any later set
				// throws, even of null. So the baseline stored next is taken once per controller.
				if (this.dataComparison != null)
				{
					throw new InvalidOperationException();
				}
				this.dataComparison = value;
				this.StoreSettings(this.dataComparison);
			}
		}

		public DataSynchronization DataSynchronization
		{
			get { return this.dataSynchronization; }
			set { this.dataSynchronization = value; }
		}

		public ComparisonDocument<DataComparisonObject> Document
		{
			get { return this.document; }
			set { this.document = value; }
		}

		public CompareOperationType CompareOperations
		{
			get { return this.compareOperations; }
			set { this.compareOperations = value; }
		}

		public bool AllowEditConnections
		{
			get
			{
				return this.allowEditConnections;
			}
			set
			{
				if (value == this.allowEditConnections)
				{
					return;
				}
				this.allowEditConnections = value;
			}
		}

		public List<string> MappingFilterList
		{
			get { return this.mappingFilterList; }
			set { this.mappingFilterList = value; }
		}

		public DataComparisonSettingsStorage ComparisonSettingsStorage
		{
			get
			{
				return this.settingsStorage;
			}
		}

		protected IWin32Window WizardWindow
		{
			get
			{
				// The window is looked up on first use and cached, which requires the wizard
				// passed to Initialize to be the concrete Wizard type for the cast to succeed.
				if (this.wizardWindow == null)
				{
					this.wizardWindow = ((Wizard)this.Wizard).Window;
				}
				return this.wizardWindow;
			}
		}

		protected IWizard Wizard
		{
			get
			{
				return this.wizard;
			}
		}

		protected IMessageService MessageService
		{
			get
			{
				return this.messageService;
			}
		}

		private bool IsComparisonRunning()
		{
			return this.dataComparison != null && this.dataComparison.IsRunning;
		}

		/// <summary>
		/// Copies the given comparison's providers and options into the storage, replacing the
		/// baseline that UpdateCompareChanges and Execute compare against.
		/// </summary>
		public void StoreSettings(DataComparison dataComparison)
		{
			this.settingsStorage.StoreSettings(this.container, dataComparison);
		}

		public bool SetProperty(string propertyName, object value)
		{
			Tracer.WriteInfoLine("DataComparisonWizard: Set property '{0}' = {1}.", new object[]
			{
				propertyName,
				value
			});
			// Each call resolves a fresh metadata provider from the container, binds it to the
			// given connection support and replaces that side's provider. The Comparison property
			// must therefore already be set.
			if (propertyName == "SourceDataConnectionSupport" || propertyName == "TargetDataConnectionSupport")
			{
				IDataConnectionSupport connectionSupport = (IDataConnectionSupport)value;
				IDatabaseMetadataProvider databaseMetadataProvider = this.container.Resolve<IDatabaseMetadataProvider>(new object[0]);
				databaseMetadataProvider.ConnectionSupport = connectionSupport;
				if (propertyName == "SourceDataConnectionSupport")
				{
					this.DataComparison.SourceProvider = databaseMetadataProvider;
				}
				else
				{
					this.DataComparison.TargetProvider = databaseMetadataProvider;
				}
				return true;
			}
			// The schema is set on the provider the connection branch above placed on that side,
			// so that provider must be an IDatabaseMetadataProvider.
			if (propertyName == "SourceSchema" || propertyName == "TargetSchema")
			{
				string schemaName = (string)value;
				if (propertyName == "SourceSchema")
				{
					((IDatabaseMetadataProvider)this.DataComparison.SourceProvider).SchemaName = schemaName;
				}
				else
				{
					((IDatabaseMetadataProvider)this.DataComparison.TargetProvider).SchemaName = schemaName;
				}
				return true;
			}
			// The stored page is what lets Execute and AbortIsRequired unsubscribe it, and it is
			// what makes CheckMappingPageValid inspect the mapping at all.
			if (propertyName == "PageComparisonMapping")
			{
				this.mappingPage = (DataComparisonMappingPage)value;
				return true;
			}
			// This goes through the one-shot DataComparison setter, so it also records the
			// baseline settings.
			if (propertyName == "Comparison")
			{
				this.DataComparison = (DataComparison)value;
				this.DataComparison.StatusBarProvider = new ComparisonStatusBarProvider();
				return true;
			}
			// Unknown property names are reported as not handled rather than ignored silently.
			return false;
		}

		/// <summary>
		/// Bits are only ORed in here, never cleared, so repeated calls from IsPageValid
		/// accumulate.
		/// </summary>
		public virtual void UpdateCompareChanges(DataComparison dataComparison)
		{
			IOptionGroup options = ((DatabaseComparison)dataComparison).Options;
			IOptionGroup options2 = this.settingsStorage.Options;
			IMetadataProvider sourceProvider = this.settingsStorage.SourceProvider;
			IMetadataProvider targetProvider = this.settingsStorage.TargetProvider;
			// Bit 1 is forced when a baseline provider exists and the comparison's differs, when
			// there are no result objects, when mapping isn't done, or when the describer was
			// cancelled. For example, baseline source A with current source B sets bit 1.
			if ((sourceProvider != null && ((DatabaseComparison)dataComparison).SourceProvider != sourceProvider) || (targetProvider != null && ((DatabaseComparison)dataComparison).TargetProvider != targetProvider) || ((DatabaseComparison)dataComparison).Result?.ComparisonObjects == null || ((DatabaseComparison)dataComparison).Result?.ComparisonObjects.Count == 0 || !((DatabaseComparison)dataComparison).Mapper.MappingDone || (((DatabaseComparison)dataComparison).Describer != null && ((DatabaseComparison)dataComparison).Describer.Canceled))
			{
				this.CompareOperations |= (CompareOperationType)1;
			}
			this.CompareOperations |= this.UpdateCompareOperations(dataComparison, options2, options);
		}

		/// <summary>
		/// Starts from the current CompareOperations, so the returned value keeps bits already set.
		/// Describe-option changes add 1, mapping changes add 4 and compare changes add 8; a change
		/// in IgnoreCase alone adds 8.
		/// </summary>
		public virtual CompareOperationType UpdateCompareOperations(DataComparison dataComparison, IOptionGroup etalonOptions, IOptionGroup wizardOptions)
		{
			CompareOperationType compareOperationType = this.CompareOperations;
			bool flag = this.HasDescribeOptionsChanges(etalonOptions, wizardOptions);
			bool flag2 = this.HasMappingOptionsChanges(dataComparison, etalonOptions, wizardOptions);
			bool flag3 = this.HasCompareOptionsChanges(etalonOptions, wizardOptions);
			if (flag)
			{
				compareOperationType |= (CompareOperationType)1;
			}
			if (flag2)
			{
				compareOperationType |= (CompareOperationType)4;
			}
			if (flag3)
			{
				compareOperationType |= (CompareOperationType)8;
			}
			return compareOperationType;
		}

		public virtual void Execute()
		{
			ComparisonProviderSpecifics providerSpecifics = this.container.Resolve<ComparisonProviderSpecifics>(new object[0]);
			// fileName is only filled after a successful SaveDocument, so a saved wizard reuses
			// that path instead of a generated name.
			bool hasFileName = !string.IsNullOrEmpty(this.fileName);
			string name = hasFileName ? this.fileName : providerSpecifics.GenerateComparisonFileName(this.dataComparison);
			if (this.document == null)
			{
				// A first run always includes bit 8. When the wizard was saved, the new document
				// is marked not new and pointed at the saved file.
				this.CompareOperations |= (CompareOperationType)8;
				this.document = this.CreateDocument(hasFileName ? System.IO.Path.GetFileNameWithoutExtension(name) : name);
				if (this.document == null)
				{
					Tracer.WriteErrorLine("DataComparisonWizard: Cannot create document.");
					return;
				}
				if (hasFileName)
				{
					this.document.IsNew = false;
					this.document.FileName = name;
					this.document.Name = name;
				}
			}
			else if (this.document.IsNew && !string.Equals(System.IO.Path.GetFileNameWithoutExtension(this.document.FileName), name, StringComparison.Ordinal))
			{
				// An unsaved document whose file name no longer matches the freshly generated name
				// gets a new moniker, so its title follows the current connections.
				name = DocumentUtils.GenerateMoniker(name, ".dcomp");
				this.document.FileName = name;
				this.document.Name = name;
			}
			// Bits are refreshed against the baseline before deciding what to hand to the
			// document.
			this.UpdateCompareChanges(this.DataComparison);
			this.DataComparison.ErrorProvider = this.document;
			if (this.mappingPage != null)
			{
				this.mappingPage.Unsubscribe();
			}
			// With no bits set the document keeps its current comparison, and only
			// ExcludeNewAddedObjects is copied across below.
			if (this.CompareOperations != (CompareOperationType)0)
			{
				this.document.Comparison = this.DataComparison;
			}
			IOptionGroup options = this.DataComparison.Options;
			bool optionsChanged = !OptionsUtils.OptionsEqual(this.settingsStorage.Options, options);
			if (optionsChanged && this.CompareOperations == (CompareOperationType)0)
			{
				this.document.Comparison.Options.SetValue("ExcludeNewAddedObjects", this.DataComparison.Options.GetValue("ExcludeNewAddedObjects"));
			}
			bool providersChanged = (this.settingsStorage.SourceProvider != null && this.DataComparison.SourceProvider != this.settingsStorage.SourceProvider) || (this.settingsStorage.TargetProvider != null && this.DataComparison.TargetProvider != this.settingsStorage.TargetProvider);
			// The non-short-circuit | evaluates every operand. The document is flagged modified
			// when it is new, when a provider or option differs from the baseline, or when mapping
			// was changed.
			if (this.document.IsNew | providersChanged | optionsChanged || this.IsMappingChanged)
			{
				this.document.SetModified(true);
			}
			// 13 is 1|4|8. If none of these bits is set there is nothing to run, so the wizard is
			// aborted and no comparison starts.
			if (((int)this.CompareOperations & 13) == 0)
			{
				((Wizard)this.wizard).Abort();
				return;
			}
			bool describe = ((int)this.CompareOperations & 1) == 1;
			// resetMap needs bit 4 without bit 1: a value of 12 gives describe false and resetMap
			// true, 5 gives describe true and resetMap false, and 8 gives both false.
			bool resetMap = !describe && ((int)this.CompareOperations & 4) == 4;
			bool customMapped = false;
			// Scans for any object the user mapped by hand, table-level or column-level.
			if (this.DataComparison.Result != null && this.DataComparison.Result.ComparisonObjects != null)
			{
				foreach (IComparisonObject comparisonObject in this.DataComparison.Result.ComparisonObjects)
				{
					DataComparisonObject dataComparisonObject = comparisonObject as DataComparisonObject;
					if (dataComparisonObject != null && (dataComparisonObject.CustomMapped || dataComparisonObject.CustomColumnMapped))
					{
						customMapped = true;
						break;
					}
				}
			}
			// The old map is cleared only when a provider changed, no mapping page was registered,
			// there is no hand mapping, and a result exists.
			if (providersChanged && this.mappingPage == null && !customMapped && this.DataComparison.Result?.ComparisonObjects != null)
			{
				this.DataComparison.ClearMap();
			}
			this.DataComparison.Mapper.ResetMapType = resetMap ? ResetMapType.ReloadObjectDefinition : ResetMapType.None;
			this.document.StartComparison(describe);
		}

		public bool AbortIsRequired()
		{
			// A result that exists while no document has been created yet counts as work that
			// would be lost.
			bool hasResult = this.dataComparison != null && this.dataComparison.Result?.ComparisonObjects != null && this.dataComparison.Result?.ComparisonObjects.Count > 0 && this.document == null;
			// The | evaluates both sides. If a run is active, connections were opened without a
			// document, or an orphan result exists, the user is asked, and on yes the comparison
			// is cancelled.
			if ((this.IsComparisonRunning() || (this.connectionsOpened && this.document == null)) | hasResult)
			{
				if (this.messageService.AskQuestion(this.WizardWindow, DbStringsRes.AbortWizard))
				{
					if (this.mappingPage != null)
					{
						this.mappingPage.Unsubscribe();
					}
					this.dataComparison.Cancel();
					return true;
				}
			}
			else if (!(bool)((IPropertyProvider)this.wizard).GetProperty("Modified") || this.messageService.AskQuestion(this.WizardWindow, DbStringsRes.AbortWizard))
			{
				return true;
			}
			// False means the user declined and the wizard should stay open.
			return false;
		}

		public virtual bool IsWizardValid()
		{
			// The options check runs first, and the mapping check runs only if it passes; each
			// shows its own error.
			return this.CheckOptionsPageValid() && this.CheckMappingPageValid();
		}

		public virtual bool IsPageValid(string pageId)
		{
			if (pageId == "PageDataComparisonOptions")
			{
				if (!this.CheckComparisonOptionsValid())
				{
					return false;
				}
			}
			else if (pageId == "PageDataComparisonConnections")
			{
				// Checks run from cheapest to costliest: provider validity, file-provider
				// validity, then opening both connections.
				if (!this.CheckConnectionsValid())
				{
					return false;
				}
				if (this.DataComparison.SourceProvider.Type == StorageTypes.File && !this.DataComparison.SourceProvider.IsValid())
				{
					return false;
				}
				if (this.DataComparison.TargetProvider.Type == StorageTypes.File && !this.DataComparison.TargetProvider.IsValid())
				{
					return false;
				}
				try
				{
					this.DataComparison.SourceProvider.Open();
					this.DataComparison.TargetProvider.Open();
				}
				catch (Exception ex)
				{
					// Any open failure is handled and shown, and the page stays invalid, so
					// connectionsOpened is set only when both opens succeed.
					ServiceManager.HandleException(this, ex);
					return false;
				}
				this.connectionsOpened = true;
			}
			// Every page that passes refreshes the CompareOperations bits.
			this.UpdateCompareChanges(this.DataComparison);
			return true;
		}

		public void SaveAsCommandLine(IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			// Opens the command-line editor for the current document and comparison with the
			// providers passed in.
			new ComparisonUI.DataCompareCommandLineEditor(this.container, ((Wizard)this.wizard).Window).ShowEditor<DataComparisonObject>(this.Document, this.DataComparison, sourceProvider, targetProvider);
		}

		public void SaveArgumentsFile(string fileName, IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			// Uses the same editor to write the command line to fileName instead of showing it.
			new ComparisonUI.DataCompareCommandLineEditor(this.container, ((Wizard)this.wizard).Window).SaveCommandLine<DataComparisonObject>(fileName, this.Document, this.DataComparison, sourceProvider, targetProvider);
		}

		public void SaveDocument()
		{
			IResult iResult = this.DataComparison.ValidateMetadataProviders();
			// A validation result at or above severity 15 stops the save with its description.
			if (iResult != null && (int)iResult.Severity >= 15)
			{
				throw new MessageException(iResult.Description);
			}
			if (this.Document != null)
			{
				// A copy replaces the document's comparison for Save As. On success the old one is
				// disposed and the name is kept; on failure the old one is restored and the copy
				// disposed. Either way the document holds exactly one comparison.
				DatabaseComparison databaseComparison = (DatabaseComparison)this.container.Resolve<IDataComparison>(new object[0]);
				this.DataComparison.CopyTo(databaseComparison);
				DatabaseComparison comparison = this.Document.Comparison;
				this.Document.Comparison = databaseComparison;
				if (ServiceManager.Documents.SaveDocument(this.Document, SaveOptions.SaveAs, null))
				{
					this.fileName = this.Document.Name;
					comparison.Dispose();
					return;
				}
				else
				{
					this.Document.Comparison = comparison;
					databaseComparison.Dispose();
					return;
				}
			}
			else
			{
				string text = this.fileName;
				if (string.IsNullOrEmpty(text))
				{
					text = ((this.Document != null) ? System.IO.Path.GetFileNameWithoutExtension(this.Document.FileName) : this.DataComparison.ProviderSpecifics.GenerateComparisonFileName((IStorageComparison)this.DataComparison));
				}
				else
				{
					text = System.IO.Path.GetFileNameWithoutExtension(text);
				}
				// Without a document, a temporary one carrying the live comparison is saved under
				// the known or generated name, then closed without saving and disposed by the
				// using block.
				using (ComparisonDocument<DataComparisonObject> comparisonDocument = this.CreateDocument(text))
				{
					comparisonDocument.Comparison = this.DataComparison;
					if (!string.IsNullOrEmpty(this.fileName))
					{
						comparisonDocument.Name = comparisonDocument.FileName = this.fileName;
					}
					else if (this.Document != null)
					{
						comparisonDocument.Name = comparisonDocument.FileName = this.Document.FileName;
					}
					if (ServiceManager.Documents.SaveDocument(comparisonDocument, SaveOptions.SaveAs, null))
					{
						this.fileName = comparisonDocument.Name;
					}
					ServiceManager.Documents.CloseDocument(comparisonDocument, SaveOptions.DontSave);
				}
				return;
			}
		}

		protected virtual bool CheckConnectionsValid()
		{
			// Both sides must be non-null and valid. One error message covers both, and trace
			// lines then name each failing side.
			bool flag = this.DataComparison?.SourceProvider != null && this.DataComparison.SourceProvider.IsValid();
			bool flag2 = this.DataComparison?.TargetProvider != null && this.DataComparison.TargetProvider.IsValid();
			bool flag3 = flag & flag2;
			if (!flag3)
			{
				ServiceManager.Messages.ShowError(((Wizard)this.wizard).CurrentPage as IWin32Window, DbErrorsRes.Comparison_SelectDatabases);
				try
				{
					if (!flag)
					{
						Tracer.WriteErrorLine("DataComparisonWizard: Source connection is invalid.");
					}
					if (!flag2)
					{
						Tracer.WriteErrorLine("DataComparisonWizard: Target connection is invalid.");
					}
				}
				catch
				{
				}
			}
			return flag3;
		}

		protected virtual bool CheckComparisonOptionsValid()
		{
			IOptionGroup options = this.DataComparison.Options;
			bool flag = (bool)options.GetValue("CompareViews");
			bool flag2 = (bool)options.GetValue("CompareTables");
			if (!flag && !flag2)
			{
				this.messageService.ShowError(this.WizardWindow, DbErrorsRes.Comparison_SelectObjectTypes);
				return false;
			}
			// Backup or file storage on either side needs CompareTables. For example, a File
			// source with only CompareViews checked is rejected.
			if ((this.DataComparison.SourceProvider.Type == StorageTypes.Backup || this.DataComparison.TargetProvider.Type == StorageTypes.Backup || this.DataComparison.SourceProvider.Type == StorageTypes.File || this.DataComparison.TargetProvider.Type == StorageTypes.File) && !flag2)
			{
				this.messageService.ShowError(this.WizardWindow, DbErrorsRes.Comparison_BackupViewsComparisonNotSupported);
				return false;
			}
			return true;
		}

		protected bool CheckMappingPageValid()
		{
			if (this.IsComparisonRunning())
			{
				this.messageService.ShowError(this.WizardWindow, CompareSR.WaitWhileCancellingMapping);
				Tracer.WriteInfoLine("DataComparisonWizard: MappingPage is invalid - mapping is not done.");
				return false;
			}
			// Nothing to check yet (no result, no mapping page, or mapping unfinished) counts as
			// valid.
			if (this.DataComparison == null || this.DataComparison.Result?.ComparisonObjects == null || this.DataComparison.Result?.ComparisonObjects.Count == 0 || this.mappingPage == null)
			{
				return true;
			}
			if (!this.DataComparison.Mapper.MappingDone)
			{
				return true;
			}
			bool flag = false;
			bool flag2 = false;
			// Unmapped objects are skipped. An included object with any validity bit of 25 set
			// triggers one confirmation, and on yes every such object is marked as hand-mapped.
			// Other objects count only if included.
			foreach (DataComparisonObject dataComparisonObject in this.DataComparison.Result.ComparisonObjects)
			{
				if (!dataComparisonObject.Unmapped)
				{
					if (dataComparisonObject.IncludeInComparison && (dataComparisonObject.Validity & (DataComparisonObjectValidity)25) != (DataComparisonObjectValidity)0)
					{
						if (!flag)
						{
							if (!this.messageService.AskQuestion(this.WizardWindow, CompareSR.DataComparisonWizard_Proceed))
							{
								return false;
							}
							flag = true;
						}
						dataComparisonObject.CustomMapped = true;
						dataComparisonObject.CustomColumnMapped = true;
					}
					else
					{
						flag2 |= dataComparisonObject.IncludeInComparison;
					}
				}
			}
			// At least one included object without those validity bits is required. If every
			// included object was flagged, the error is shown even after the user agreed.
			if (!flag2)
			{
				this.messageService.ShowError(this.WizardWindow, CompareSR.DataComparisonNoObjects);
				return false;
			}
			return true;
		}

		private bool CheckOptionsPageValid()
		{
			IOptionGroup options = this.DataComparison.Options;
			bool flag = (bool)options.GetValue("CheckIdentical");
			bool flag2 = (bool)options.GetValue("CheckDifferent");
			bool flag3 = (bool)options.GetValue("CheckOnlyInSource");
			bool flag4 = (bool)options.GetValue("CheckOnlyInTarget");
			// At least one record kind must be checked, or the page is rejected.
			if (!(flag | flag2 | flag3 | flag4))
			{
				this.messageService.ShowError(this.WizardWindow, DbErrorsRes.Comparison_SelectKindsOfRecords);
				Tracer.WriteInfoLine("DataComparisonWizard: OptionsPage is invalid.");
				return false;
			}
			return true;
		}

		protected virtual void InitializeStorage()
		{
			// The baseline options are built from the container; derived controllers can supply
			// another option set.
			this.settingsStorage.Options = new DataComparisonOptions(this.container);
		}

		protected virtual bool HasDescribeOptionsChanges(IOptionGroup options1, IOptionGroup options2)
		{
			// Describe-level changes cover only the object kinds compared, views and tables.
			return DataComparisonWizardController.OptionIsChanged<bool>("CompareViews", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("CompareTables", options1, options2);
		}

		protected virtual bool HasMappingOptionsChanges(DataComparison dataComparison, IOptionGroup options1, IOptionGroup options2)
		{
			// Changes in name matching, column filters and object masks all require remapping.
			return DataComparisonWizardController.OptionIsChanged<bool>("MappingIgnoreCase", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("MappingIgnoreSpaces", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("MappingIgnoreUnderscores", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IgnoreLobColumns", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IgnoreComputedColumns", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IgnoreColumnsByMask", options1, options2) || DataComparisonWizardController.OptionIsChanged<string>("MappingColumnsMask", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("ExcludeObjectsByMask", options1, options2) || DataComparisonWizardController.OptionIsChanged<string>("ExcludeObjectsMask", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IncludeObjectsByMask", options1, options2) || DataComparisonWizardController.OptionIsChanged<string>("IncludeObjectsMask", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IgnoreTemporalTableSysColumns", options1, options2);
		}

		protected virtual bool HasCompareOptionsChanges(IOptionGroup options1, IOptionGroup options2)
		{
			// Changes in record kinds, value-matching rules, rounding and tolerance require only a
			// new compare.
			return DataComparisonWizardController.OptionIsChanged<bool>("CheckIdentical", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("CheckDifferent", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("CheckOnlyInSource", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("CheckOnlyInTarget", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IgnoreLeadingSpaces", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IgnoreTrailingSpaces", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("RoundFloatTypes", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IsEmptyStringEqualsNull", options1, options2) || DataComparisonWizardController.OptionIsChanged<int>("RoundFloatTypesUpTo", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IgnoreCase", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IsIgnoreTime", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IgnoreEndOfLine", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("IgnoreInternalSpaces", options1, options2) || DataComparisonWizardController.OptionIsChanged<bool>("ToleranceInterval", options1, options2) || DataComparisonWizardController.OptionIsChanged<decimal>("ToleranceIntervalValue", options1, options2);
		}

		/// <summary>
		/// Support is checked only in options1, and an option it lacks counts as unchanged. Values
		/// are cast to T and compared with Equals, so RoundFloatTypesUpTo 2 against 3 gives true.
		/// </summary>
		protected static bool OptionIsChanged<T>(string optionName, IOptionGroup options1, IOptionGroup options2)
		{
			if (!options1.IsOptionSupported(optionName))
			{
				return false;
			}
			T optionObject = (T)options1.GetValue(optionName);
			T optionObject2 = (T)options2.GetValue(optionName);
			return !optionObject.Equals(optionObject2);
		}

		private ComparisonDocument<DataComparisonObject> CreateDocument(string name)
		{
			// The moniker gets the .dcomp extension, the document opens in the Compare view, and
			// the result is cast to the generic comparison document type.
			return (ComparisonDocument<DataComparisonObject>)ServiceManager.Documents.CreateDocument(DocumentUtils.GenerateMoniker(name, ".dcomp"), (IDocumentData)new DocumentData
			{
				View = "Compare"
			}, default(Guid));
		}

		private DataComparison dataComparison;

		private DataSynchronization dataSynchronization;

		private ComparisonDocument<DataComparisonObject> document;

		private DataComparisonMappingPage mappingPage;

		/// <summary>
		/// The baseline snapshot: providers and options as they were when the comparison was first
		/// assigned.
		/// </summary>
		private readonly DataComparisonSettingsStorage settingsStorage;

		private readonly IIocContainer container;

		private IWizard wizard;

		private IWin32Window wizardWindow;

		private IMessageService messageService;

		/// <summary>
		/// The path of the last successful save, which Execute and SaveDocument reuse.
		/// </summary>
		private string fileName;

		/// <summary>
		/// Set once both connections open on the connections page, and read by AbortIsRequired to
		/// ask before closing.
		/// </summary>
		private bool connectionsOpened;

		private bool isMappingChanged;

		private List<string> mappingFilterList;

		/// <summary>
		/// Starts as 1|4|8, so a fresh controller runs every step unless the bits are replaced.
		/// </summary>
		private CompareOperationType compareOperations = (CompareOperationType)13;

		private bool allowEditConnections = true;
	}
}
