/*
 * Hosts a schema-comparison document: it fills a grid with one row per compared object, lets the
 * user pick each object's operation and whether it goes into the script, shows the DDL of the
 * focused object side by side, and drives synchronization and report generation. The constructor
 * builds the grid editors and subscribes to option-change and document-saved events, which Dispose
 * detaches. When a comparison completes, OnComparisonDone binds the synchronization object and
 * prepares the details panel, and FillResultsGrid adds rows through AddRow. Row edits go through
 * SetIncludeInScript or gridView_CheckChanged into the row's SchemaComparisonObject, its Operation
 * and UpdateOperation cells, its owned children and the included-count label. Commands registered
 * in RegisterCommandHandlers change grouping, hex view, column sorting and DDL formatting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart;
using Devart.SytaTor;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Compare.ObjectsFilter;
using Devart.SytaTor.Compare.Model;
using Devart.SytaTor.Compare.UI;
using Devart.SytaTor.LanguageService;
using ComparisonUI;
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.SytaTor.Compare.Wizards;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Repository;
using Devart.SytaTor.ScriptSupport;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using System.IO;
using Microsoft.Win32;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Abstract base for schema comparison documents. Subclasses can hide report options,
	/// details-panel buttons and owner columns through the virtual flags, and can change how DDL
	/// text and grid rows are produced by overriding GetDdlText and AddRow.
	/// </summary>
	public abstract class SchemaComparisonControl : ComparisonControl<SchemaComparisonObject>
	{
		/// <summary>
		/// Image list with 24x16 images for the Status column icons. GetImageIndex turns an image
		/// number into an index in this list, and Dispose releases the list.
		/// </summary>
		private readonly ImageListHelper unspecifiedImages = new ImageListHelper(new Size(24, 16));
		/// <summary>
		/// Skin color passed with every operation icon lookup in GetOperationImageIndex, so all
		/// four operation icons share one look.
		/// </summary>
		private const SkinColors OperationImageSkinColor = (SkinColors)15;
		/// <summary>
		/// Check style given to the Include column editor in InitializeComponent2.
		/// </summary>
		private const CheckStyles IncludeCheckStyle = (CheckStyles)(-2);

		#region Initialization members
		
		/// <summary>
		/// Operation column editor, created in SetupGridContent. The constructor and
		/// InitializeComponent2 use it, so it must already exist when they run. Its item list is
		/// rebuilt on every popup by cbAction_QueryPopUp.
		/// </summary>
		private RepositoryItemImageComboBox cbOperation;
		/// <summary>
		/// Filled in the constructor with one item per ComparisonState, where both the value and
		/// the text are the state's display name.
		/// </summary>
		private RepositoryItemImageComboBox cbStatusIcon; //icons for objects comparison status (Different, Identical, etc) that shows in "Status" column
		/// <summary>
		/// Editor of the Include column, whose cells hold the SchemaComparisonObject itself rather
		/// than a bool.
		/// </summary>
		private RepositoryItemCheckEditInclude ckIncludeInScript;
		/// <summary>
		/// Built in OnComparisonChanged from the source provider's server information. GetDdlText
		/// uses it only when formatDdl is on; formatterTarget does the same for the target side.
		/// </summary>
		private ICodeFormatter formatterSource;
		private ICodeFormatter formatterTarget;
		/// <summary>
		/// Object-type filter strip docked on the left. It starts hidden, and ClickShowHideFilter
		/// and ShowProgressBar change its visibility.
		/// </summary>
		private TypeFilterSelectorControl filterControl;
		/// <summary>
		/// Set by ClickShowHideFilter to the opposite of the filter strip's visibility. It lets
		/// ShowProgressBar keep the strip hidden after progress ends when the user had closed it.
		/// </summary>
		private bool comparisonBarVisible;
		protected SchemaCompareGridView mainView;

		/// <summary>
		/// Side-by-side DDL viewer. It stays null when no text compare service exists or during an
		/// autotest run, so every use checks it first.
		/// </summary>
		private ITextCompareControl sqlTextControl;
		/// <summary>
		/// Whether table columns and constraints are sorted by name in the DDL view. It is loaded
		/// from options in the constructor and in Refresh, and flipped by the
		/// SortColumnsAlphabetical command.
		/// </summary>
		private bool sortByNameDefault;
		private bool formatDdl;
		/// <summary>
		/// When true, UpdateSqlText shows both DDL texts as hex dumps instead of plain text.
		/// </summary>
		private bool useHex;
		/// <summary>
		/// True while a group checkbox is being toggled, so SetIncludedCount skips the per-row
		/// recounts until GridView_GroupCheckToggled does a single final count.
		/// </summary>
		private bool disableUpdate;
		/// <summary>
		/// docsCount and focusedIndex drive search cycling: SearchTarget resets them, and
		/// NextTarget moves focusedIndex through the ItemCount slots.
		/// </summary>
		private int docsCount;
		private int focusedIndex;

		protected override Type MainViewType
		{
			get { return typeof(SchemaCompareGridView); }
		}

		protected override Type SourceTargetDetailPanelType
		{
			get { return typeof(SchemaComparisonDetailsPanel); }
		}

		/// <summary>
		/// Narrows the base comparison to SchemaComparison. The cast throws if the base ever holds
		/// a different kind of comparison.
		/// </summary>
		protected new SchemaComparison Comparison
		{
			get { return (SchemaComparison)base.Comparison; }
		}

		/// <summary>
		/// mainView is assigned before InitializeComponent2 because that method wires grid events
		/// on it. The three editors are added to Components so they are disposed with the control.
		/// </summary>
		public SchemaComparisonControl(IIocContainer container)
			: base(container)
		{
			mainView = (SchemaCompareGridView)MainView;
			InitializeComponent2();
			InitializeComponent();

			Components.Add(cbOperation);
			Components.Add(cbStatusIcon);
			Components.Add(ckIncludeInScript);
			PanelTop.ArrowButtonToolTip = CompareSR.SchemaCompareArrowButtonHint;

			#region Initialize combobox

			// Pairs each comparison state with an image number. unspecifiedImages resolves that
			// number to an index in its own list, so the combo box can show the icon for the state
			// name that AddRow writes into the Status cell.
			List<ValueTuple<ComparisonState, int>> comparisonStates = new()
			{
				new ValueTuple<ComparisonState, int>(ComparisonState.Identical, 1839),
				new ValueTuple<ComparisonState, int>(ComparisonState.Different, 1838),
				new ValueTuple<ComparisonState, int>(ComparisonState.SourceOnly, 1840),
				new ValueTuple<ComparisonState, int>(ComparisonState.TargetOnly, 1841),
				new ValueTuple<ComparisonState, int>(ComparisonState.Unknown, 1816),
				new ValueTuple<ComparisonState, int>(ComparisonState.Inconsistent, 1817)
			};
			comparisonStates.ForEach(iconData =>
			{
				string name = CompareUtils.GetComparisonStateName(iconData.Item1);
				cbStatusIcon.Items.Add(new ImageComboBoxItem(name, name, unspecifiedImages.GetImageIndex(iconData.Item2)));
			});

			// Default operation items in the order Nothing, Drop, Create, Alter. Each item's value
			// is the same display name that AddRow and SetUpdateOperation write into the Operation
			// cell, so the cell text matches an item.
			List<SyncActions> syncActions = new() { SyncActions.Nothing, SyncActions.Drop, SyncActions.Create, SyncActions.Alter };
			syncActions.ForEach(action =>
			{
				string name = CompareUtils.GetOperationName(action);
				cbOperation.Items.Add(new ImageComboBoxItem(name, name, GetOperationImageIndex(action)));
			});
			#endregion

			((EditorContainer)grid).RepositoryItems.Add(cbStatusIcon);
			((EditorContainer)grid).RepositoryItems.Add(cbOperation);
			((EditorContainer)grid).RepositoryItems.Add(ckIncludeInScript);
			AutoScrollMinSize = new Size(400, 200);
			// Unsubscribed in Dispose. Without that, the shared option service would keep this
			// control alive after it closes.
			ServiceManager.Options.OptionsChanged += Options_OptionsChanged;
			HelpKeyword = DbHelpKeywords.SchemaComparison;
			// The option value is unboxed straight to bool, so the option must exist and hold a
			// bool.
			sortByNameDefault = (bool)ServiceManager.Options.GetValue("SchemaCompareDocument", "ComparerSortColumnsDefault");
			formatDdl = (bool)ServiceManager.Options.GetValue("SchemaCompareDocument", "ComparerFormatDdl");
			// Every document's save raises this event, so the handler checks that the saved
			// document is this one.
			ServiceManager.Documents.DocumentSaved += ServiceProvider_DocumentSaved;
		}

		#endregion

		#region Overrides

		public override string ShortcutContext
		{
			get
			{
				// Keyboard shortcuts use the text-compare context only while focus is inside the
				// DDL viewer; otherwise the grid context applies.
				return (sqlTextControl == null || !((Control)sqlTextControl).ContainsFocus) ? "Comparison" : "TextComparer";
			}
		}

		public override int ItemCount
		{
			// Two searchable slots: the grid at index 0 and the DDL viewer at index 1.
			get { return 2; }
		}

		public override ITextSearchProvider NextTarget
		{
			get
			{
				// Wraps focusedIndex modulo ItemCount. With a viewer present, SearchTarget sets
				// focusedIndex and docsCount to 1. The next call then wraps to 0 and returns the
				// grid, and the call after that reaches 1, which equals docsCount, and returns
				// null. Without a viewer both start at -1: the first call returns the grid and the
				// second returns null through the null-conditional.
				focusedIndex++;
				if (focusedIndex >= ItemCount)
					focusedIndex = 0;
				return (focusedIndex == docsCount) ? null : (focusedIndex == 0) ? (ITextSearchProvider)grid : sqlTextControl?.SearchTarget;
			}
		}

		public override ITextSearchProvider SearchTarget
		{
			get
			{
				ITextSearchProvider searchProvider = null;
				// Each new search restarts the cycle. It starts in the viewer when one exists and
				// otherwise returns no target.
				docsCount = focusedIndex = -1;

				if (sqlTextControl != null)
				{
					searchProvider = sqlTextControl.SearchTarget;
					docsCount = focusedIndex = 1;
				}

				return searchProvider;
			}
		}

		protected virtual bool AllowIncludeOptions
		{
			get { return true; }
		}

		protected virtual bool ViewWhiteSpaceVisible
		{
			get { return true; }
		}

		protected virtual bool ViewHexVisible
		{
			get { return true; }
		}

		public override IDocumentView DocumentView
		{
			set
			{
				// Assigning a view recreates the DDL viewer, and CreateTextComparer disposes any
				// previous one first.
				base.DocumentView = value;
				CreateTextComparer();
			}
		}

		/// <summary>
		/// Each call resolves a separate formatter, so the source and target formatters can hold
		/// different server information.
		/// </summary>
		private ICodeFormatter GetFormatterForCode(IServerInformation serverInformation)
		{
			ICodeFormatter formatter = Container.Resolve<ICodeFormatter>();
			formatter.ServerInformation = serverInformation;
			return formatter;
		}

		/// <summary>
		/// The filter strip starts hidden. Its close button and filter changes are routed to
		/// ClickShowHideFilter and OnFilterChanged.
		/// </summary>
		private void InitializeComponent()
		{
			// filterControl
			TypeFilterSelectorControl filterSelector = new TypeFilterSelectorControl(grid)
			{
				Dock = DockStyle.Left,
				Margin = new Padding(0),
				Visible = false
			};
			filterControl = filterSelector;
			filterControl.CloseFilterControl += filterControl_CloseFilterControl;
			filterControl.FilterChanged += filterControl_FilterChanged;
			Controls.Add(filterControl);
		}

		protected virtual bool ViewOwnerColumnVisible
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Folds three user-type kinds into one name for the ObjectType column, so they group
		/// together. For example, "UserTableType" and "ClrType" rows both show as
		/// "UserDefinedType", while "Table" stays as it is.
		/// </summary>
		public static string GetObjectType(SchemaComparisonObject comparisonObject)
		{
			string objectType = comparisonObject.ObjectType;
			if (objectType == "UserDataType" || objectType == "UserTableType" || objectType == "ClrType")
				return "UserDefinedType";
			else
				return comparisonObject.ObjectType;
		}

		#endregion

		#region Synchronization

		/// <summary>
		/// Does nothing when a synchronization already exists, so it can be called after every
		/// comparison. OnComparisonDone re-initializes the existing instance itself.
		/// </summary>
		public void InitializeSynchronization()
		{
			if (Synchronization != null)
				return;

			SchemaSynchronization schemaSynchronization = (SchemaSynchronization)Container.Resolve<ISchemaSynchronization>();
			schemaSynchronization.RaiseEvents = true;
			schemaSynchronization.Initialize(Comparison);
			schemaSynchronization.ErrorProvider = (IErrorProvider)Document;
			schemaSynchronization.DocumentBaseName = Path.GetFileNameWithoutExtension(Document.Name);

			// Issues loaded with the document are put into the new synchronization's warnings
			// cache, so they show up again without a new run.
			if (loadedDocumentIssues != null)
				((IIssuesCacheProvider)schemaSynchronization.Warnings).IssuesCache.AddRange(loadedDocumentIssues);

			Synchronization = schemaSynchronization;
		}

		/// <summary>
		/// Maps a single operation to its icon index. Values outside the four listed cases,
		/// including combined flags, get index 0.
		/// </summary>
		public static int GetOperationImageIndex(SyncActions operation)
		{
			switch (operation)
			{
				case SyncActions.Drop:
					return ServiceManager.Images.GetImageIndex(1805, OperationImageSkinColor);
				case SyncActions.Create:
					return ServiceManager.Images.GetImageIndex(1804, OperationImageSkinColor);
				case SyncActions.Alter:
					return ServiceManager.Images.GetImageIndex(1803, OperationImageSkinColor);
				case SyncActions.Nothing:
					return ServiceManager.Images.GetImageIndex(1806, OperationImageSkinColor);
				default:
					return 0;
			}
		}

		#endregion

		protected override IPopupProvider CreatePopupProvider()
		{
			return new SchemaComparisonPopupProvider();
		}

		#region Comparison

		/// <summary>
		/// Each comparison reports its errors through the document and its progress through a new
		/// status bar provider.
		/// </summary>
		protected override IStorageComparison CreateComparison()
		{
			if (Document != null)
				Tracer.WriteInfoLine("{0} (SchemaComparisonControl): Creating Comparison.", Document.Name);

			SchemaComparison comparison = (SchemaComparison)Container.Resolve<ISchemaComparison>();
			comparison.StatusBarProvider = new ComparisonStatusBarProvider();
			comparison.ErrorProvider = (IErrorProvider)Document;
			return comparison;
		}

		#region Exceptions

		/// <summary>
		/// Handled exceptions return true so the base handler does nothing more. Synchronization
		/// failures show a message box, duplicate-object errors go to the error list, and
		/// script-builder exceptions go there only when they carry a model and an error of Error
		/// category. Everything else, including warning-level builder errors, goes to the base
		/// handler.
		/// </summary>
		protected override bool HandleException(object sender, Exception ex)
		{
			if (ex is SynchronizationException)
			{
				ServiceManager.Messages.ShowError(this, CompareSR.ComparisonSyncFailed);
				return true;
			}

			if (ex is Devart.SytaTor.Repository.ObjectAlreadyExistsException)
			{
				ServiceManager.ErrorList.Add(new Error((IErrorProvider)Document, ErrorCategory.Error, ex.Message, null, new TextSpan()));
				return true;
			}

			ScriptObjectBuilderException scriptObjectBuilderException = ex as ScriptObjectBuilderException;
			if (scriptObjectBuilderException != null && scriptObjectBuilderException.Model != null && scriptObjectBuilderException.Error?.Category == ErrorCategory.Error)
			{
				scriptObjectBuilderException.Error.ErrorProvider = (IErrorProvider)Document;
				ServiceManager.ErrorList.Add(scriptObjectBuilderException.Error);
				return true;
			}

			return base.HandleException(sender, ex);
		}
		#endregion


		/// <summary>
		/// Reads the saved grouping. The finally block runs even if reading the attribute throws,
		/// and it turns any group type other than ObjectType, Operation, Status or empty into
		/// Status. For example, a saved "Owner" becomes "Status", while an empty value stays empty,
		/// which means no grouping.
		/// </summary>
		protected override void ReadCustomTag(XmlReader reader)
		{
			if (string.Compare(reader.Name, "GroupType", StringComparison.OrdinalIgnoreCase) == 0)
			{
				try
				{
					if (reader.MoveToAttribute(ValueAttribute))
						this.Comparison.CurrentGroupType = reader.Value;
				}
				finally
				{
					string currentGroupType = this.Comparison.CurrentGroupType;

					if (!(currentGroupType == "ObjectType") && !(currentGroupType == "Operation") && !(currentGroupType == "Status") && !string.IsNullOrEmpty(this.Comparison.CurrentGroupType))
					{
						this.Comparison.CurrentGroupType = "Status";
					}
				}
			}
		}

		/// <summary>
		/// The wizard gets the current synchronization, and it gets the target's connection support
		/// only when the target is a database metadata provider.
		/// </summary>
		protected override IWizard CreateSynchronizationWizard()
		{
			if (Document != null)
				Tracer.WriteInfoLine("{0} (SchemaComparisonControl): Creating SynchronizationWizard...", Document.Name);

			var wiz = Container.Resolve<SchemaSynchronizationWizard>();
			wiz.SetDatabaseSynchronization(Synchronization);
			wiz.ConnectionSupport = (Comparison.TargetProvider as IDatabaseMetadataProvider)?.ConnectionSupport;
			wiz.Document = Document;
			return wiz;
		}

		/// <summary>
		/// A row can be checked only if its object allows toggling, and it is not both Identical
		/// and set to Nothing.
		/// </summary>
		protected override bool IsRowCanBeIncludedInScript(DataRow row)
		{
			SchemaComparisonObject obj = (SchemaComparisonObject)row["Object"];
			return !(obj.Operation == SyncActions.Nothing && obj.State == ComparisonState.Identical) && obj.AllowToggleOperation;
		}

		protected override bool IsRowIncludedInScript(DataRow row)
		{
			return ((SchemaComparisonObject)row["Object"]).IncludeInScript;
		}

		/// <summary>
		/// Synchronization is refused while a project source has unsaved changes. Otherwise the
		/// target connection is opened here, when the target has one.
		/// </summary>
		protected override bool CanSynchronize()
		{
			SchemaComparison schemaComparison = Comparison;

			if (schemaComparison.ProjectProvider != null && schemaComparison.IsProjectModified)
			{
				ServiceManager.Messages.ShowMessage(null, CompareSR.Comparison_ProjectModified, ServiceManager.Messages.DefaultCaption,
					new string[] { GlossaryRes.OkButton }, 0, 0, MessageIcon.Warning);
				return false;
			}

			(Comparison.TargetProvider as IDatabaseMetadataProvider)?.ConnectionSupport?.Open();

			return true;
		}

		/// <summary>
		/// After a completed, uncancelled run against the server that needs a refresh, every
		/// included object is unchecked. In all other cases, the objects filter applied in
		/// DoSynchronize is reset.
		/// </summary>
		protected override void OnSynchronizationDone(DatabaseSynchronization<SchemaComparisonObject> syncOperation)
		{
			SynchronizeType target = (SynchronizeType)Synchronization.Options.GetValue("SynchronizeType");

			if (!Synchronization.CancelRequested && syncOperation.HasCompleted && target == SynchronizeType.ExecuteAgainstServer && NeedRefreshAfterSynchronization)
			{
				foreach (IComparisonObject obj in Synchronization.ComparisonObjects)
					if (obj.IncludeInScript)
						obj.IncludeInScript = false;
			}
			else
			{
				Comparison.ResetObjectsFilter();
			}
			base.OnSynchronizationDone(syncOperation);
		}

		#endregion
		#region Command handling
		/// <summary>
		/// The four GroupBy commands share one execute handler and one status handler, which tell
		/// them apart by command.Name. The project item commands are registered only when the
		/// projects module is present.
		/// </summary>
		protected override void RegisterCommandHandlers()
		{
			base.RegisterCommandHandlers();
			RegisterCommandHandlers("ComparisonFilter", "DocumentCompare", null, FilterComparison_Execute);
			RegisterCommandHandlers("SchemaComparisonGroupBy", "DocumentCompare", SchemaComparisonGroupBy_Execute, SchemaComparisonGroupBy_QueryStatus);
			RegisterCommandHandlers("ComparisonGroupBy", "DocumentCompare", null, DocumentCommand_QueryStatus);
			RegisterCommandHandlers("ComparisonGroupByType", "DocumentCompare", ComparisonGroupByObjectType_Execute, ComparisonGroupByType_QueryStatus);
			RegisterCommandHandlers("ComparisonGroupByOperation", "DocumentCompare", ComparisonGroupByObjectType_Execute, ComparisonGroupByType_QueryStatus);
			RegisterCommandHandlers("ComparisonGroupByStatus", "DocumentCompare", ComparisonGroupByObjectType_Execute, ComparisonGroupByType_QueryStatus);
			RegisterCommandHandlers("ComparisonGroupByNoGroup", "DocumentCompare", ComparisonGroupByObjectType_Execute, ComparisonGroupByType_QueryStatus);


			RegisterCommandHandlers("ResetOperationToDefault", "DocumentCompare", ResetOperationToDefault_Execute, ResetOperationToDefault_QueryStatus);
			RegisterCommandHandlers("ExpandAll", "DocumentCompare", ExpandAll_Execute, DocumentCommand_QueryStatus);
			RegisterCommandHandlers("CollapseAll", "DocumentCompare", CollapseAll_Execute, DocumentCommand_QueryStatus);
			RegisterCommandHandlers("ScriptPreview", "DocumentCompare", ScriptPreview_Execute, ScriptPreview_QueryStatus);
			RegisterCommandHandlers("HexView", "DocumentCompare", ViewHex_Execute, ViewHex_QueryStatus);
			RegisterCommandHandlers("SortColumnsAlphabetical", "DocumentCompare", SortColumnsByAlphabet_Execute, SortColumnsByAlphabet_QueryStatus);
			RegisterCommandHandlers("ComparisonFormatDdl", "DocumentCompare", SetFormating_Execute, SetFormating_QueryStatus);
			RegisterCommandHandlers("ObjectsFilter", "DocumentCompare", ShowHideFilterBar_Execute, ShowHideFilterBar_QueryStatus);

			if (ServiceManager.Modules.IsModuleRegistered(CommonModules.ProjectsGuid))
			{
				RegisterCommandHandlers("ComparisonEditProjectSourceItem", "TextCompare", OpenProjectItem_Execute, OpenProjectItem_QueryStatus);
				RegisterCommandHandlers("ComparisonEditProjectTargetItem", "TextCompare", OpenProjectItem_Execute, OpenProjectItem_QueryStatus);
			}
		}
		#endregion

		/// <summary>
		/// With force set, the operation comes from the row's Operation cell text, which the combo
		/// box has just changed, and it replaces the object's operation. Without force, only
		/// inclusion changes.
		/// </summary>
		protected override void SetIncludeInScript(int rowHandle, bool include, bool force)
		{
			DataRow row = mainView.GetDataRow(rowHandle);
			SchemaComparisonObject obj = (SchemaComparisonObject)row["Object"];
			SyncActions operation = GetSyncAction(row["Operation"] as string);

			// Decides whether the header check states need recomputing. Forced: only when the
			// chosen operation differs from the current one. Including: unless the operation is
			// already Create. Excluding: unless it is already Nothing. For example, unforced
			// exclusion of an object set to Alter gives true.
			bool shouldUpdateItemCheckState = force ? operation != obj.Operation :
				include ? SyncActions.Create != obj.Operation : obj.Operation != SyncActions.Nothing;

			obj.IncludeInScript = include;
			if (force)
				obj.Operation = operation;
			// Taken in with no operation (its box cleared by a click), it gets its default one back, as a click on the box gives it.
			else if (include && obj.Operation == SyncActions.Nothing)
				obj.ResetOperation();

			// The operation is written back to both cells. AcceptChanges then clears the row's
			// modified state so the edit is not left pending in the DataTable.
			row["UpdateOperation"] = obj.Operation;
			row["Operation"] = CompareUtils.GetOperationName(obj.Operation);
			row.AcceptChanges();

			// Owned child rows follow the parent before the include count is recomputed, so the
			// count includes the changes made to them.
			SetChildrenIncludedInScript(obj);

			if (shouldUpdateItemCheckState)
				mainView.UpdateCheckStates(mainView.Columns["Include"]);

			SetIncludedCount();

			base.SetIncludeInScript(rowHandle, include, force);
		}

		#region Tooltips

		/// <summary>
		/// Warning tooltips appear on every cell except Status. Objects in the Unknown state get
		/// the error title and image, and all others get the warning title and image.
		/// </summary>
		protected override void GetToolTipInfo(ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			GridHitInfo hitInfo = mainView.CalcHitInfo(e.ControlMousePosition);
			if (!hitInfo.InRowCell || hitInfo.Column.FieldName == "Status")
				return;

			DataRow row = mainView.GetDataRow(hitInfo.RowHandle);
			if (row == null)
				return;

			SchemaComparisonObject comparisonObject = row["Object"] as SchemaComparisonObject;
			// comparisonObject comes from an as-cast and is used without a null check, so every
			// data row's Object cell is expected to hold a SchemaComparisonObject.
			if (!string.IsNullOrEmpty(comparisonObject.WarningMessage))
			{
				int imageIndex = comparisonObject.State == ComparisonState.Unknown ? 20 : 21;
				string title = comparisonObject.State == ComparisonState.Unknown ? GlossaryRes.Error : GlossaryRes.Warning;
				e.Info = new ToolTipControlInfo(mainView, comparisonObject.WarningMessage, title)
				{
					ToolTipImage = ServiceManager.Images.GetImage(imageIndex)
				};
			}
		}
		#endregion

		#region enable-disable menu commands 
		/// <summary>
		/// Synchronization is blocked while a refresh is pending, while a synchronization job is
		/// starting or running, or after a comparison cancel request.
		/// </summary>
		protected override bool AllowSynchronize()
		{
			if (!base.AllowSynchronize())
				return false;

			SchemaComparison schemaComparison = Comparison;
			return !(schemaComparison == null || schemaComparison.NeedRefresh || (Synchronization != null
				&& (Synchronization.IsInJobThread || Synchronization.IsInStartThread)) || schemaComparison.IsCancelRequested);
		}

		#endregion
		/// <summary>
		/// Column order matters because AddRow fills rows through a positional ItemArray. Include
		/// and Object both hold the same SchemaComparisonObject: one is for the check editor and
		/// one for lookups in code.
		/// </summary>
		protected override void SetupGridContent()
		{
			Tracer.WriteInfoLine("(SchemaComparisonControl): Setting Grid Content.");

			base.SetupGridContent();
			gridContent.Columns.Add("SourceObject", typeof(string));
			gridContent.Columns.Add("SourceOwner", typeof(string));
			gridContent.Columns.Add("Status", typeof(string));
			gridContent.Columns.Add("Include", typeof(SchemaComparisonObject));
			gridContent.Columns.Add("Operation", typeof(string));
			gridContent.Columns.Add("TargetObject", typeof(string));
			gridContent.Columns.Add("TargetOwner", typeof(string));
			gridContent.Columns.Add("ObjectType", typeof(string));
			gridContent.Columns.Add("Object", typeof(SchemaComparisonObject));
			gridContent.Columns.Add("UpdateOperation", typeof(SyncActions));

			((BaseView)MainView).PopulateColumns();

			// The editors are created after PopulateColumns so they can be attached to the columns
			// it just generated.
			ckIncludeInScript = new RepositoryItemCheckEditInclude();
			cbOperation = new RepositoryItemImageComboBox();
			cbStatusIcon = new RepositoryItemImageComboBox();

			cbOperation.SmallImages = ServiceManager.Images.ImageList;
			cbStatusIcon.SmallImages = unspecifiedImages.ImageList;

			MainView.Columns["ObjectType"].ColumnEdit = cbType;
			MainView.Columns["ObjectType"].OptionsFilter.AllowFilter = false;

			MainView.Columns["Include"].ColumnEdit = ckIncludeInScript;

			MainView.Columns["Status"].ColumnEdit = cbStatusIcon;

			MainView.Columns["Operation"].ColumnEdit = cbOperation;
		}

		/// <summary>
		/// The active row filter is cleared when the chosen filter is the "nothing excluded" one.
		/// When the find text is not empty, the filter button is enabled and focus moves to the
		/// first matching row.
		/// </summary>
		protected override void ApplyFilter()
		{
			base.ApplyFilter();
			FiltersCollection filters = filterControl.CurrentFilters;
			Comparison.ObjectsFilter = filters;
			mainView.ActiveFilterString = filters != null && filters.Name != CompareSR.ObjectFilterNothingExcluded ? filters.Filter : null;
			mainView.FindFilterText = FilterControl.Text;
			mainView.BestFitColumns();
			mainView.CalcColumnsWidths();
			SetIncludedCount();
			bool isEmpty = mainView.FindFilterText.IsNullOrEmpty();
			pbFilter.Enabled = !isEmpty;
			if (!isEmpty)
				FilterControlUtils.NavigateToFirstRow(mainView);
		}

		/// <summary>
		/// The wizard edits a copy of the comparison rather than the live one. An empty grid,
		/// unless the connection changed, makes it offer synchronization only. A cancelled
		/// comparison with no result objects also adds SkipCompare.
		/// </summary>
		protected override void OverrideChangeProperties()
		{
			if (Document != null)
				Tracer.WriteInfoLine("{0} (SchemaComparisonControl): Change properties.", Document.Name);

			var wiz = Container.Resolve<ISchemaComparisonWizard>() as SchemaComparisonWizard;
			if (Comparison != null)
			{
				var clone = (SchemaComparison)Container.Resolve<ISchemaComparison>();
				Comparison.CopyTo(clone);
				wiz.SchemaComparison = clone;
				if (!ConnectionChanged)
					wiz.Controller.CompareOperations = gridContent.Rows.Count == 0 ? CompareOperationType.SynchronizationOnly : CompareOperationType.All;

				if (Comparison.IsCancelRequested)
				{
					if(Comparison.Result == null || Comparison.Result.ComparisonObjects == null || Comparison.Result.ComparisonObjects.Count==0)
						wiz.Controller.CompareOperations |= CompareOperationType.SkipCompare;
				}
			}
			else
				wiz.SchemaComparison = (SchemaComparison)Container.Resolve<ISchemaComparison>();
			if (Synchronization != null)
				wiz.SchemaSynchronization = (SchemaSynchronization)Synchronization;

			wiz.Document = Document;
			wiz.SetProperty("Caption", CompareSR.SchemaComparisonWizardChangePropertiesCaption);
			wiz.Execute();
		}

		/// <summary>
		/// Clears both DDL panes before a run. A run that describes the objects again also clears
		/// the synchronization context, so no state from the previous run is reused.
		/// </summary>
		internal override bool ComparisonStart(bool needDescribe)
		{
			sqlTextControl?.SetTexts(string.Empty, string.Empty, null);

			if (needDescribe)
			{
				SchemaSynchronization schemaSynchronization = Synchronization as SchemaSynchronization;
				if (schemaSynchronization != null)
					schemaSynchronization.ClearContext();
			}
			SetIncludeColumnVisible();

			return base.ComparisonStart(needDescribe);
		}

		/// <summary>
		/// Detaches the shared-service event handlers and disposes the DDL viewer and the image
		/// list before the base dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ServiceManager.Options.OptionsChanged -= Options_OptionsChanged;
				ServiceManager.Documents.DocumentSaved -= ServiceProvider_DocumentSaved;
				DisposeSqlTextControl(ref sqlTextControl);
				unspecifiedImages.TryDispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Rows are added inside one BeginDataUpdate/EndDataUpdate pair, so the grid refreshes
		/// once. AddRow returns null for filtered or hidden objects, and SetUpdateOperation ignores
		/// null.
		/// </summary>
		protected override void FillResultsGrid()
		{
			mainView.BeginDataUpdate();
			try
			{
				foreach (SchemaComparisonObject compObject in Comparison.Result.ComparisonObjects)
					SetUpdateOperation(compObject, AddRow(compObject));
			}
			finally
			{
				mainView.EndDataUpdate();
			}
			SetIncludedCount();
		}

		#region sqlControl and details panel

		/// <summary>
		/// A focus change restarts the update timer instead of refreshing the details at once, so
		/// fast scrolling causes a single update.
		/// </summary>
		protected override void OnMainViewFocusedRowChanged(FocusedRowChangedEventArgs e)
		{
			RestartUpdateTimer(UpdateTimerInterval);
			OnMainViewFocusedColumnChanged(this, new FocusedColumnChangedEventArgs(null, null));
		}

		/// <summary>
		/// Does nothing more without a document. Otherwise it reloads the DDL panes, then the
		/// details toolbar labels, then the document's resource objects.
		/// </summary>
		protected override void UpdateDetails()
		{
			base.UpdateDetails();

			if (Document == null)
				return;

			UpdateSqlText();
			SortColumnsAndConstraintsVisible();
			Document.UpdateResourceObjects();
		}

		protected override void UpdateGrouping()
		{
			mainView.SetGroupMode(Comparison.CurrentGroupType);
		}

		/// <summary>
		/// Both sides must name a schema. Otherwise a warning goes to the error list, shown without
		/// taking focus, and the comparison does not start.
		/// </summary>
		protected override bool CanCompare()
		{
			if (string.IsNullOrEmpty(Comparison.SourceProvider.SchemaName) || string.IsNullOrEmpty(Comparison.TargetProvider.SchemaName))
			{
				ServiceManager.ErrorList.Add(new Error(Document, ErrorCategory.Warning, CompareSR.Comparison_EmptyDatabseName, Document.Moniker, new TextSpan(0, 0, 0, 0)));
				ServiceManager.ErrorList.Window.ShowNoActivate();
				return false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Rebuilds both formatters from the new providers' server information. It also registers
		/// session options when the comparison's options can hold option groups.
		/// </summary>
		protected override void OnComparisonChanged()
		{
			SchemaComparison schemaComparison = Comparison;
			if (schemaComparison != null)
			{
				formatterSource = GetFormatterForCode(schemaComparison.SourceProvider?.ServerInformation);
				formatterTarget = GetFormatterForCode(schemaComparison.TargetProvider?.ServerInformation);
				if (schemaComparison.Options is IOptionGroupsContainer optionGroupsContainer)
				{
					optionGroupsContainer.RegisterOptionGroup(new SchemaComparisonSessionOptionGroup());
				}
			}
			base.OnComparisonChanged();
		}

		/// <summary>
		/// The filter strip gets the comparison's object types in sorted order, together with the
		/// saved filter collection.
		/// </summary>
		protected override void UpdateMainView()
		{
			base.UpdateMainView();
			SchemaComparison schemaComparison = Comparison;
			if (schemaComparison != null)
			{
				var list = new List<string>(schemaComparison.GetObjectTypes(true));
				list.Sort();
				filterControl.SetSupportedObjectTypes(list);
				filterControl.LoadFilters((FiltersCollection)schemaComparison.ObjectsFilter);
			}
		}

		/// <summary>
		/// InitializeSynchronization returns early when a synchronization already exists, so
		/// Initialize is called again here to bind it to the fresh comparison. The details panel is
		/// built only once, on the first completed comparison.
		/// </summary>
		protected override void OnComparisonDone(ComparisonOperation comparisonOperation)
		{
			if (comparisonOperation.HasCompleted && !comparisonOperation.CancelRequested)
			{
				InitializeSynchronization();

				Synchronization.Initialize(Comparison);
				Synchronization.DocumentBaseName = Path.GetFileNameWithoutExtension(Document.Name);
			}

			base.OnComparisonDone(comparisonOperation);

			if (!((SchemaComparisonDetailsPanel)DetailsToolbar).IsInitialized)
				InitializeDetailsPanel();
		}

		#region synchronization methods

		/// <summary>
		/// Applies the objects filter, collects sync actions and runs the wizard. The filter is
		/// reset when the wizard is aborted. Otherwise a strategy is built from the wizard's
		/// options and the base runs it.
		/// </summary>
		protected override void DoSynchronize(bool runInMainThread)
		{
			if (Document != null)
				Tracer.WriteInfoLine("{0} (SchemaComparisonControl): Synchronizing...", Document.Name);

			SchemaSynchronization schemaSynchronization = (SchemaSynchronization)Synchronization;
			Comparison.ApplyObjectsFilter();
			schemaSynchronization.GetSyncActions();
			schemaSynchronization.DocumentBaseName = Path.GetFileNameWithoutExtension(Document.Name);
			DatabaseSynchronizationWizard<SchemaComparisonObject> wizard = (DatabaseSynchronizationWizard<SchemaComparisonObject>)CreateSynchronizationWizard();
			wizard.Document = Document;
			wizard.Execute();

			// Parsed as (not modified and options changed) or warnings changed, so changed
			// warnings alone mark the document modified.
			if (!Document.Modified && wizard.AreOptionsChanged || wizard.AreWarningsChanged)
				Document.SetModified(true);

			if (wizard.Aborted)
			{
				Comparison.ResetObjectsFilter();
				return;
			}

			SynchronizeType target = (SynchronizeType)schemaSynchronization.Options.GetValue("SynchronizeType");
			// Executing against a data-file target whose described data is outdated is refused
			// with a message.
			if (target == SynchronizeType.ExecuteAgainstServer && Comparison.TargetProvider.Type == StorageTypes.DataFile && Comparison.Describer.IsOutdated)
			{
				throw new MessageException(CompareSR.ReceivedDataIsOutdated);
			}

			SynchronizationFactoryParameters parameters = new SynchronizationFactoryParameters
			{
				SourceProvider = Comparison.SourceProvider,
				TargetProvider = Comparison.TargetProvider,
				DefaultFileName = wizard.DatabaseSynchronization.DefaultSynchronizationFilePath,
				Options = wizard.Options,
				Moniker = Document.Moniker,
				TargetDependencies = Comparison.TargetDependencies
			};

			ISchemaSynchronizationStrategy strategyForSynchronize = (ISchemaSynchronizationStrategy)Container.Resolve<ISynchronizationStrategyFactory>("SchemaCompare", Container).CreateStrategy(parameters);
			strategyForSynchronize.ErrorProvider = (IErrorProvider)Document;

			// The runInMainThread argument is replaced: the base runs on the main thread only for
			// an active-database target executed against the server.
			runInMainThread = Comparison.TargetProvider.Type == StorageTypes.ActiveDatabase && target == SynchronizeType.ExecuteAgainstServer;

			schemaSynchronization.SynchronizationStrategy = strategyForSynchronize;

			base.DoSynchronize(runInMainThread);

			if (Document != null)
				Tracer.WriteInfoLine("{0}: Synchronization completed.", Document.Name);
		}

		#endregion

		/// <summary>
		/// While progress shows, the filter strip and filter button are hidden. Afterwards the
		/// strip comes back only if the user had not closed it, and the viewer is made visible
		/// again.
		/// </summary>
		protected override void ShowProgressBar(bool show)
		{
			base.ShowProgressBar(show);
			filterControl.Visible = !show && !comparisonBarVisible;
			pbFilter.Visible = !show;

			if (!show && sqlTextControl != null)
				((Control)sqlTextControl).Visible = true;
			HelpKeyword = show ? DbHelpKeywords.DataComparisonProgress : HelpKeyword = DbHelpKeywords.SchemaComparison;
		}

		/// <summary>
		/// Report grouping follows the grid grouping for Status and ObjectType. Operation grouping
		/// and no grouping both give an ungrouped report.
		/// </summary>
		protected override ComparisonReportOptionGroup CreateComaprisonReportOptions()
		{
			ComparisonReportOptionGroup options =  base.CreateComaprisonReportOptions();
			options.FilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), CompareUtils.PrepareDocumentNameForReport(Document.Name));
			options.CanIncludeComparisonSettings = AllowIncludeOptions;
			options.IncludeObjects = ReportIncludeObjects.ComparisonData;
			switch (Comparison.CurrentGroupType)
			{
				case "Status": options.GroupMode = GroupMode.ByState; break;
				case "ObjectType": options.GroupMode = GroupMode.ByObjectType; break;
				default: options.GroupMode = GroupMode.None; break;
			}
			return options;
		}

		protected override void GenerateComparisonReport()
		{
			if (Document != null)
				Tracer.WriteInfoLine("{0} (SchemaComparisonControl): Generate comparison report.", Document.Name);

			ComparisonReportOptionGroup options = CreateComaprisonReportOptions();
			// The report dialog's settings live under the shell's registry root, per user.
			string subKey = ServiceManager.Shell.GetRegistryRoot() + @"Dialogs\SchemaComparisonReportForm";
			RegistryKey key = Registry.CurrentUser.OpenSubKey(subKey);
			options.Load(key);

			// The folder of the previously saved report path is reused, and the file name is
			// always the document name without its extension (the report's own is added). Without a saved path, the user's Personal folder is used.
			string folderPath = !string.IsNullOrEmpty(options.FilePath) ?
				Path.GetDirectoryName(options.FilePath) : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			options.FilePath = Path.Combine(folderPath, CompareUtils.PrepareDocumentNameForReport(Document.Name));
			SchemaComparisonReportForm reportForm = new SchemaComparisonReportForm(Container, options, Document, Comparison);

			if (reportForm.ShowDialog() == DialogResult.OK)
			{
				// The key is created when missing and then opened again for writing, since the key
				// read earlier is read-only or null.
				if (key == null)
					Registry.CurrentUser.CreateSubKey(subKey);
				options.Save(Registry.CurrentUser.OpenSubKey(subKey, true));

				IReportRenderer renderer = CreateRenderer(options);
				try
				{
					// The objects filter is applied only for rendering and is reset in finally,
					// whatever the outcome.
					Comparison.ApplyObjectsFilter();
					Comparison.ReportBuilder.RenderReport(renderer);
					ServiceManager.Messages.ShowInformation(ServiceManager.MainWindow, CompareSR.ComparisonReportGenerateSuccess);

					if (options.ViewReportAfterGeneration)
					{
						try
						{
							// Opening the report is best-effort: shell, missing-file and disposed
							// errors become a warning. Any other error is rethrown to the outer
							// handler, which deletes the report file.
							Process.Start(renderer.ReportPath);
						}
						catch (Exception ex)
						{
							if (ex is Win32Exception || ex is FileNotFoundException || ex is ObjectDisposedException)
							{
								ServiceManager.Messages.ShowWarning(null, ex.Message);
							}
							else
								throw;

						}
					}
				}
				catch (Exception ex)
				{
					// A failed render leaves no partial report file. I/O, argument and access
					// errors are rethrown as MessageException with the same message.
					if (System.IO.File.Exists(renderer.ReportPath))
						System.IO.File.Delete(renderer.ReportPath);

					if (ex is IOException || ex is ArgumentException || ex is UnauthorizedAccessException)
						throw new MessageException(ex.Message, ex);
					else
						throw;
				}
				finally
				{
					(renderer as IDisposable)?.Dispose();

					Comparison.ResetObjectsFilter();
				}
			}
		}

		/// <summary>
		/// Custom order applies only to the Status or Operation column while it is grouped. For
		/// example, grouping by Status puts "only in source" groups before "different" ones. A
		/// value missing from the list gets IndexOf -1, so it sorts first.
		/// </summary>
		protected override void OnCustomColumnSort(CustomColumnSortEventArgs e)
		{
			//apply custom group sorting only if grouping by this column is enabled
			string columnName = e.Column.FieldName;
			if (columnName == "ObjectType")
			{
				base.OnCustomColumnSort(e);
			}
			else if (columnName == "Status" || columnName == "Operation")
			{
				if (e.Column.GroupIndex > -1)
				{
					IList<string> orderedList = null;
					if (columnName == "Status")
						orderedList = s_statusOrder;
					else if (columnName == "Operation")
						orderedList = s_operationOrder;

					e.Result = orderedList.IndexOf((string)e.Value1).CompareTo(orderedList.IndexOf((string)e.Value2));
					e.Handled = true;
				}
			}
		}

		#region progress bar
		/// <summary>
		/// Progress for comparison runs is reported by a presenter bound to the current comparison.
		/// </summary>
		protected override IComparisonProgressViewPresenter CreateProgressViewPresenter(ComparisonOperationType operationType)
		{
			return new ComparisonProgressPresenter(operationType, Comparison);
		}

		/// <summary>
		/// Synchronization progress uses the current synchronization, which must be a
		/// SchemaSynchronization.
		/// </summary>
		protected override IComparisonProgressViewPresenter CreateProgressViewPresenter(SynchronizeType synchronizeType)
		{
			SchemaSynchronization schemaSynchronization = (SchemaSynchronization)Synchronization;
			return new SynchronizationProgressPresenter(synchronizeType, schemaSynchronization);
		}

		#endregion

		/// <summary>
		/// Temporarily changes the shared comparison options: no delimiters, the current sort flag
		/// and the side. In finally, UseDelimiter gets its saved value back, while IsTarget and
		/// SortColumnsAndConstraints are set to false whatever they held before.
		/// </summary>
		protected virtual string GetDdlText(SchemaComparisonObject comparisonObject, bool isSource)
		{
			IOptionGroup options = Comparison.Options;
			bool useDelimiterBackup = (bool)options.GetValue("UseDelimiter");
			options.SetValue("UseDelimiter", false);
			options.SetValue("SortColumnsAndConstraints", sortByNameDefault);
			try
			{
				options.SetValue("IsTarget", !isSource);

				string ddlText;
				// Tables are rendered from a clone, so anything done to the object while producing
				// DDL stays off the object shown in the grid.
				if (comparisonObject.Source?.ObjectType == "Table" || comparisonObject.Target?.ObjectType == "Table")
				{
					SchemaComparisonObject comparisonObject2 = (SchemaComparisonObject)comparisonObject.Clone();

					// The engine's sides hold DDL text, not a table model (DbTable waits for the
					// database object model), so there are no indexes to sort here:
					// (comparisonObject2.Source as DbTable)?.Indexes.Sort();
					// (comparisonObject2.Target as DbTable)?.Indexes.Sort();
					ddlText = Comparison.GetDdlText(comparisonObject2, isSource);
				}
				else
				{
					ddlText = Comparison.GetDdlText(comparisonObject, isSource);
				}

				// Formatting is optional and per side. When that side's object provides session
				// information, its ANSI quotes setting is used so quoted identifiers are formatted
				// correctly.
				ICodeFormatter codeFormatter = isSource ? formatterSource : formatterTarget;
				if (formatDdl && codeFormatter != null)
				{
					CodeFormatterSettings codeFormatterSettings = new CodeFormatterSettings(Container);
					if ((isSource ? comparisonObject.Source : comparisonObject.Target) is ISessionInformationProvider provider)
						codeFormatterSettings.AnsiQuotes = provider.AnsiQuotes;
					ddlText = codeFormatter.FormatText(ddlText, null, codeFormatterSettings);
				}

				return ddlText;
			}
			finally
			{
				options.SetValue("UseDelimiter", useDelimiterBackup);
				options.SetValue("IsTarget", false);
				options.SetValue("SortColumnsAndConstraints", false);
			}
		}

		#region View settings

		/// <summary>
		/// Reloads the default column-sort setting from options before the base refresh, which
		/// drops any toggle made with the command.
		/// </summary>
		protected override void Refresh()
		{
			sortByNameDefault = (bool)ServiceManager.Options.GetValue("SchemaCompareDocument", "ComparerSortColumnsDefault");
			base.Refresh();
		}

		#endregion

		#region grid content filling
		/// <summary>
		/// Returns null for objects excluded by the filter or not meant for display. The ItemArray
		/// order must match the columns added in SetupGridContent.
		/// </summary>
		protected virtual DataRow AddRow(SchemaComparisonObject compObject)
		{
			if (compObject.ExcludedByFilter || !compObject.IsShowInControl)
				return null;

			string sourceName = string.Empty;
			string sourceSchemaName = string.Empty;
			string targetName = string.Empty;
			string targetSchemaName = string.Empty;

			if (compObject.Source != null)
			{
				SchemaObjectDefinition source = compObject.Source;
				sourceName = source.Name;
				sourceSchemaName = source.SchemaName;
			}

			if (compObject.Target != null)
			{
				SchemaObjectDefinition target = compObject.Target;
				targetName = target.Name;
				targetSchemaName = target.SchemaName;
			}

			DataRow newRow = gridContent.NewRow();
			newRow.ItemArray = new object[]
				{
													sourceName,
													sourceSchemaName,
													CompareUtils.GetComparisonStateName(compObject.State),
													compObject,
													CompareUtils.GetOperationName(compObject.Operation),
													targetName,
													targetSchemaName,
													GetObjectType(compObject),
													compObject,
													compObject.Operation
				};

			// A Database object is inserted at position 0, so it comes before all other rows in
			// data order.
			if (compObject.ObjectType == "Database")
				gridContent.Rows.InsertAt(newRow, 0);
			else
				gridContent.Rows.Add(newRow);
			return newRow;
		}
		#endregion

		#region details panel

		/// <summary>
		/// Runs only when the base handled the layout click. It clears and reloads the DDL panes,
		/// then activates the form and gives focus to the components of the details panel.
		/// </summary>
		protected override bool OnDetailsLayoutClick()
		{
			if (base.OnDetailsLayoutClick())
			{
				sqlTextControl?.SetTexts(string.Empty, string.Empty, null);
				UpdateDetails();
				Form form = PanelDetails.FindForm();
				form.Activate();
				form.Focus();
				form.Enabled = false;
				form.Enabled = true;
				if (PanelDetails.Container != null)
				{
					foreach (object component in PanelDetails.Container.Components)
						if (component is Control control)
							control.Focus();
				}
				return true;
			}
			return false;
		}

		#endregion
		#region sqlControl and details panel

		/// <summary>
		/// Sets both owner columns to ViewOwnerColumnVisible inside one BeginUpdate/EndUpdate pair.
		/// </summary>
		private void SetIncludeColumnVisible()
		{
			mainView.BeginUpdate();
			try
			{
				MainView.Columns["SourceOwner"].Visible = MainView.Columns["TargetOwner"].Visible = ViewOwnerColumnVisible;
			}
			finally
			{
				mainView.EndUpdate();
			}
		}

		/// <summary>
		/// Group rows and a missing viewer both lead to clearing. When there is no viewer, the
		/// null-conditional turns the clearing call into no call at all.
		/// </summary>
		private void UpdateSqlText()
		{
			if (sqlTextControl == null || !mainView.IsDataRow(mainView.FocusedRowHandle))
			{
				sqlTextControl?.SetTexts(null, null, Comparison.Options);
				return;
			}

			SchemaComparisonObject comparisonObject = (SchemaComparisonObject)mainView.GetDataRow(mainView.FocusedRowHandle)["Object"];
			string sourceText = comparisonObject.Source != null ? GetDdlText(comparisonObject, true) : null;
			string targetText = comparisonObject.Target != null ? GetDdlText(comparisonObject, false) : null;

			// Both texts become ASCII bytes, where any non-ASCII character becomes '?'. The wider
			// address width of the two is used for both dumps so their lines align. For example, a
			// short source next to a long target gets the long one's width.
			if (useHex)
			{
				byte[] sourceBytes = string.IsNullOrEmpty(sourceText) ? Array.Empty<byte>() : Encoding.ASCII.GetBytes(sourceText);
				byte[] targetBytes = string.IsNullOrEmpty(targetText) ? Array.Empty<byte>() : Encoding.ASCII.GetBytes(targetText);
				int addressWidth = Math.Max(HexFormatter.GetAddressWidth(sourceBytes), HexFormatter.GetAddressWidth(targetBytes));
				sourceText = HexFormatter.Format(sourceBytes, addressWidth);
				targetText = HexFormatter.Format(targetBytes, addressWidth);
			}

			bool showIgnoredDifference = (bool)ServiceManager.Options.GetValue("SchemaCompareDocument", "ComparerShowIgnoredDifference");
			// Identical objects show no difference marks unless the user chose to see ignored
			// differences.
			sqlTextControl.ShowDifferences = showIgnoredDifference || comparisonObject.State != ComparisonState.Identical;
			sqlTextControl.SetTexts(sourceText, targetText, GetTextCompareOptions(sourceText, targetText, comparisonObject, showIgnoredDifference));
		}

		/// <summary>
		/// Works on a clone of the comparison options, so the changes here do not leak into the
		/// comparison. Ignore settings change only when both texts are present.
		/// </summary>
		private IOptionGroup GetTextCompareOptions(string sourceText, string targetText, SchemaComparisonObject comparisonObject, bool showIgnoredDifference)
		{
			IOptionGroup options = (IOptionGroup)((ICloneable)Comparison.Options).Clone();
			if (!string.IsNullOrEmpty(sourceText) && !string.IsNullOrEmpty(targetText))
			{
				if (showIgnoredDifference)
				{
					// Showing ignored differences turns off every ignore setting. Otherwise only
					// case is compared exactly, and only for object types that IsSourceObject
					// rejects.
					options.SetValue("IgnoreCase", false);
					options.SetValue("IgnoreWhiteSpace", false);
					options.SetValue("IgnoreComments", false);
				}
				else if (!SytaTorUtils.IsSourceObject(comparisonObject.ObjectType))
				{
					options.SetValue("IgnoreCase", false);
				}
			}

			options.SetValue("SourceServerInformation", Comparison.SourceProvider.ServerInformation);
			options.SetValue("TargetServerInformation", Comparison.TargetProvider.ServerInformation);
			return options;
		}

		/// <summary>
		/// Recreates and attaches the viewer, gives it to the details panel and fills it. The
		/// options handler calls this again when document options change.
		/// </summary>
		private void InitializeDetailsPanel()
		{
			CreateTextComparer();
			AttachTextComparer();

			SchemaComparisonDetailsPanel sqlDetailsPanel = (SchemaComparisonDetailsPanel)DetailsToolbar;
			sqlDetailsPanel.SetComparisonControl(sqlTextControl);
			SortColumnsAndConstraintsVisible();
			UpdateSqlText();
		}

		/// <summary>
		/// Shows "does not exist" for a missing side. A focused group row, with a negative handle,
		/// hides the labels. The sort-columns button appears only for tables.
		/// </summary>
		private void SortColumnsAndConstraintsVisible()
		{
			SchemaComparisonDetailsPanel sqlDetailsPanel = (SchemaComparisonDetailsPanel)DetailsToolbar;
			sqlDetailsPanel.SortColumns = sortByNameDefault;
			sqlDetailsPanel.FormatDdl = formatDdl;
			if (mainView.FocusedRowHandle < 0)
			{
				DetailsToolbar.SetLabelsVisible(false);
				return;
			}
			DataRow currentRow = mainView.GetDataRow(mainView.FocusedRowHandle);
			if (currentRow != null)
			{
				SchemaComparisonObject comparisonObject = (SchemaComparisonObject)currentRow["Object"];
				if (comparisonObject.Source != null)
				{
					DetailsToolbar.SourceObjectName = comparisonObject.GetObjectFullName(comparisonObject.Source, null);
					DetailsToolbar.SourceObjectType = comparisonObject.Source.ObjectType;
				}
				else
				{
					DetailsToolbar.SourceObjectName = CompareSR.ObjectDoesNotExist;
					DetailsToolbar.SourceObjectType = string.Empty;
				}

				if (comparisonObject.Target != null)
				{
					DetailsToolbar.TargetObjectName = comparisonObject.GetObjectFullName(comparisonObject.Target, null);
					DetailsToolbar.TargetObjectType = comparisonObject.Target.ObjectType;
				}
				else
				{
					DetailsToolbar.TargetObjectName = CompareSR.ObjectDoesNotExist;
					DetailsToolbar.TargetObjectType = string.Empty;
				}

				sqlDetailsPanel.SortColumnsVisible = comparisonObject.ObjectType == "Table";
				sqlDetailsPanel.ViewWhiteSpaceVisible = ViewWhiteSpaceVisible;
				sqlDetailsPanel.ViewHexVisible = ViewHexVisible;

				DetailsToolbar.ComparisonState = comparisonObject.State;
				DetailsToolbar.SetLabelsVisible(true);
			}
		}

		/// <summary>
		/// No viewer is created while an autotest is running. When the service is missing, the
		/// method returns before disposal, so any existing viewer is kept.
		/// </summary>
		private void CreateTextComparer()
		{
			if (ServiceManager.Features.IsAvailable("Autotest") && ((IIocContainerBuilder)ServiceManager.Container).IsRegistered<IRunnable>("AutoTest") 
				&& ServiceManager.Container.Resolve<IRunnable>("AutoTest").IsRunning)
				return;

			ITextCompareService textCompareService = ServiceManager.TryGetService<ITextCompareService>();
			if (textCompareService == null)
				return;

			DisposeSqlTextControl(ref sqlTextControl);
			sqlTextControl = textCompareService.CreateControl(ServiceManager.GetService<ILanguageService>());
			// In autotest builds the service may give no control, and the read-only setting is
			// then skipped.
			if (ServiceManager.Features.IsAvailable("Autotest") && sqlTextControl == null)
				return;

			sqlTextControl.ReadOnly = true;
		}

		/// <summary>
		/// Attaches only a viewer that has no parent yet, so calling this again does not create it
		/// twice. Layout is suspended while it is sized to the panel and brought to the front.
		/// </summary>
		private void AttachTextComparer()
		{
			if (sqlTextControl != null)
			{
				Control control = sqlTextControl as Control;
				if (control != null && control.Parent == null)
				{
					PanelDetails.SuspendLayout();
					control.Size = PanelDetails.Size;
					control.Name = "TextComparerControl";
					sqlTextControl.Create(PanelDetails);
					control.BringToFront();
					PanelDetails.ResumeLayout();
				}
			}
		}

		/// <summary>
		/// Detaches the control from its parent before disposal. It then clears the caller's field
		/// through ref, so later null checks see that it is gone.
		/// </summary>
		private static void DisposeSqlTextControl(ref ITextCompareControl sqlControl)
		{
			if (sqlControl == null)
				return;

			Control control = sqlControl as Control;
			if (control != null)
				control.Parent = null;

			(sqlControl as IDisposable)?.Dispose();

			sqlControl = null;
		}
		#endregion
		#region other public methods

		/// <summary>
		/// Reverses CompareUtils.GetOperationName by comparing display strings, where "Update" maps
		/// to Alter. Any other text, including the None item, gives Nothing.
		/// </summary>
		public static SyncActions GetSyncAction(string operationName)
		{
			if (operationName == GlossaryRes.Drop)
				return SyncActions.Drop;
			else if (operationName == GlossaryRes.Create)
				return SyncActions.Create;
			else if (operationName == GlossaryRes.Update)
				return SyncActions.Alter;
			return SyncActions.Nothing;
		}
		#endregion

		#region private methods
		/// <summary>
		/// The grouping list uses display names. The empty and unknown group types show as "No
		/// groups", and GroupNameToGroupType turns that name back into an empty type.
		/// </summary>
		private string GroupTypeToGroupName(string groupType)
		{
			switch (groupType)
			{
				case "Status":
					return CompareSR.Status;
				case "ObjectType":
					return CompareSR.GroupByObjectType;
				case "Operation":
					return GlossaryRes.Operation;
				default:
					return CompareSR.NoGroups;
			}
		}

		private string GroupNameToGroupType(string groupName)
		{
			if (groupName == CompareSR.Status)
				return "Status";
			if (groupName == CompareSR.GroupByObjectType)
				return "ObjectType";
			if (groupName == GlossaryRes.Operation)
				return "Operation";
			return string.Empty;
		}

		#region InitializeComponent
		/// <summary>
		/// Wires grid events and configures the operation and include editors between BeginInit and
		/// EndInit, so the grid does not re-layout on each setting.
		/// </summary>
		private void InitializeComponent2()
		{
			((ISupportInitialize)grid).BeginInit();
			mainView.BeginInit();
			SuspendLayout();
			// 
			// gridView
			// 
			#region gridView
			mainView.GroupFormat = @"[#image] {1}";
			// Check toggles on rows update the comparison objects through gridView_CheckChanged.
			// The group check events bracket bulk toggles with disableUpdate.
			mainView.CheckChanged += gridView_CheckChanged;
			mainView.BeforeGroupCheckToggle += GridView_BeforeGroupCheckToggle;
			mainView.GroupCheckToggled += GridView_GroupCheckToggled;
			#endregion

			#region RepositoryItemImageComboBoxAction
			cbOperation.Name = "cbOperation";
			cbOperation.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			cbOperation.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
			cbOperation.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Default;
			cbOperation.HotTrackItems = true;
			// Choosing an operation, double-clicking to cycle it, and opening the popup are each
			// handled below. The popup shows only the operations allowed for the row.
			cbOperation.EditValueChanged += cbAction_EditValueChanged;
			cbOperation.DoubleClick += cbAction_DoubleClick;
			cbOperation.QueryPopUp += cbAction_QueryPopUp;
			#endregion

			#region RepositoryItemCheckEdit
			ckIncludeInScript.Name = "ckIncludeInScript";
			ckIncludeInScript.CheckStyle = IncludeCheckStyle;
			#endregion

			#region SchemaComparisonControl
			Name = "SchemaComparisonControl";
			#endregion
			((ISupportInitialize)grid).EndInit();
			mainView.EndInit();
			ResumeLayout(true);
		}

		/// <summary>
		/// Document option changes rebuild the details panel, which also recreates the viewer. Text
		/// option changes only reload the DDL panes.
		/// </summary>
		private void Options_OptionsChanged(object sender, OptionsChangedEventArgs e)
		{
			if (e.OptionGroupId == "SchemaCompareDocument")
				InitializeDetailsPanel();
			else if (e.OptionGroupId == "Text")
				UpdateSqlText();
		}
		#endregion
		#endregion
		#region Event handlers
		/// <summary>
		/// Refresh notifications from the selection are ignored, so an unchanged selection does not
		/// restart the update timer again.
		/// </summary>
		protected override void OnMainViewSelectionChanged(DevExpress.Data.SelectionChangedEventArgs e)
		{
			// #81827 eliminate repetitive selection
			if (e.Action == System.ComponentModel.CollectionChangeAction.Refresh)
				return; //do nothing

			RestartUpdateTimer(UpdateTimerInterval);
		}

		/// <summary>
		/// CloseEditor commits the chosen value to the row first, because SetIncludeInScript reads
		/// the new operation from the Operation cell. Any choice other than None includes the
		/// object.
		/// </summary>
		private void cbAction_EditValueChanged(object sender, EventArgs e)
		{
			mainView.CloseEditor();
			if (mainView.GetDataRow(mainView.FocusedRowHandle) == null)
				return;

			ImageComboBoxEdit imageComboBoxEdit = sender as ImageComboBoxEdit;
			SetIncludeInScript(mainView.FocusedRowHandle, (string)imageComboBoxEdit.Value != CompareSR.None, true);
			UpdateDetails();
		}

		/// <summary>
		/// Double-click moves to the next item and wraps to the first. For example, with three
		/// items, index 2 goes to 0.
		/// </summary>
		private void cbAction_DoubleClick(object sender, EventArgs e)
		{
			ImageComboBoxEdit imageComboBoxEdit = (ImageComboBoxEdit)sender;
			if (imageComboBoxEdit.Properties.Items.Count <= 0)
				return;

			int selectedIndex = imageComboBoxEdit.SelectedIndex < imageComboBoxEdit.Properties.Items.Count - 1 ? imageComboBoxEdit.SelectedIndex + 1 : 0;
			imageComboBoxEdit.SelectedIndex = selectedIndex;
		}

		/// <summary>
		/// Rebuilds the list from the object's allowed operation flags, in the order Nothing, Drop,
		/// Create, Alter. Nothing is offered only when toggling is allowed or there is no object.
		/// </summary>
		private void cbAction_QueryPopUp(object sender, CancelEventArgs e)
		{
			SchemaComparisonObject compObj = (SchemaComparisonObject)mainView.GetFocusedDataRow()["Object"];
			ImageComboBoxEdit comboBoxEdit = (ImageComboBoxEdit)sender;
			comboBoxEdit.Properties.Items.Clear();

			SyncActions operations = SchemaComparisonObject.GetOperations(compObj);
			if ((operations & SyncActions.Nothing) == SyncActions.Nothing)
				if (compObj == null || compObj.AllowToggleOperation)
				{
					var item = new ImageComboBoxItem(CompareUtils.GetOperationName(SyncActions.Nothing),
									CompareUtils.GetOperationName(SyncActions.Nothing),
									GetOperationImageIndex(SyncActions.Nothing));
					comboBoxEdit.Properties.Items.Add(item);
				}

			if ((operations & SyncActions.Drop) == SyncActions.Drop)
			{
				var item = new ImageComboBoxItem(CompareUtils.GetOperationName(SyncActions.Drop),
								CompareUtils.GetOperationName(SyncActions.Drop),
								GetOperationImageIndex(SyncActions.Drop));
				comboBoxEdit.Properties.Items.Add(item);
			}

			if ((operations & SyncActions.Create) == SyncActions.Create)
			{
				var item = new ImageComboBoxItem(CompareUtils.GetOperationName(SyncActions.Create),
								CompareUtils.GetOperationName(SyncActions.Create),
								GetOperationImageIndex(SyncActions.Create));
				comboBoxEdit.Properties.Items.Add(item);
			}

			if ((operations & SyncActions.Alter) == SyncActions.Alter)
			{
				var item = new ImageComboBoxItem(CompareUtils.GetOperationName(SyncActions.Alter),
							CompareUtils.GetOperationName(SyncActions.Alter),
							GetOperationImageIndex(SyncActions.Alter));
				comboBoxEdit.Properties.Items.Add(item);
			}
			comboBoxEdit.Update();
		}

		#region check objects
		/// <summary>
		/// Handles the CheckChanged event of the grid view.
		/// </summary>
		private void gridView_CheckChanged(object sender, CheckChangedEventArgs e)
		{
			// e.RowIndex indexes the DataTable rows, not grid row handles. Checked restores the
			// default operation, unchecked sets Nothing, and any other state changes only the
			// children and the count.
			DataRow row = gridContent.Rows[e.RowIndex];
			SchemaComparisonObject obj = gridContent.Rows[e.RowIndex]["Include"] as SchemaComparisonObject;
			if (e.CheckState == CheckState.Checked)
			{
				ResetOperationToDefault(row);
			}
			else if (e.CheckState == CheckState.Unchecked)
			{
				obj.IncludeInScript = false;
				obj.Operation = SyncActions.Nothing;
				row["UpdateOperation"] = obj.Operation;
				row["Operation"] = CompareUtils.GetOperationName(obj.Operation);
			}
			SetChildrenIncludedInScript(obj);
			// The first change marks the document modified, with the internal modified flag set
			// around that call and cleared afterwards.
			if (!Document.Modified)
			{
				Document.SetModified_internal(true);
				Document.SetModified(true);
				Document.SetModified_internal(false);
			}
			SetIncludedCount();
		}

		/// <summary>
		/// Suppresses recounting while the group toggle checks each row in the group.
		/// </summary>
		private void GridView_BeforeGroupCheckToggle(object sender, GroupCheckToggledEventArgs e)
		{
			disableUpdate = true;
		}

		/// <summary>
		/// Recounts once and refreshes the details after the whole group has been toggled.
		/// </summary>
		private void GridView_GroupCheckToggled(object sender, GroupCheckToggledEventArgs e)
		{
			disableUpdate = false;
			SetIncludedCount();
			UpdateDetails();
		}

		#endregion

		private void ServiceProvider_DocumentSaved(IDocument doc)
		{
			if (Document == doc)
				filterControl.OnDocumentSaved();
		}

		#region auxiliary methods

		/// <summary>
		/// The included figure counts only checkable rows that are still visible after filtering,
		/// while the total is every row in the table. For example, with 5 rows of which 2 visible
		/// checkable rows are included, the label gets 2 and 5.
		/// </summary>
		private void SetIncludedCount()
		{
			if (disableUpdate)
				return;

			int includedCount = 0;
			int docsCount = gridContent.Rows.Count;
			for (int rowInd = 0; rowInd < docsCount; rowInd++)
			{
				SchemaComparisonObject row = gridContent.Rows[rowInd]["Include"] as SchemaComparisonObject;
				if (ComparisonStateCheckable(row) &&
					mainView.IsValidRowHandle(mainView.GetRowHandle(rowInd)))
				{
					if (row.IncludeInScript)
						includedCount++;
				}
			}

			PanelTop.SelectedObjectsText = string.Format(System.Globalization.CultureInfo.InvariantCulture, CompareSR.SchemaCompareTopPanelSection, includedCount, docsCount);
		}

		/// <summary>
		/// Objects that exist on one side only and Different objects can be checked. Identical
		/// objects count only when they are set to Drop.
		/// </summary>
		private bool ComparisonStateCheckable(SchemaComparisonObject obj)
		{
			ComparisonState comparisonState = obj.State;
			return comparisonState == ComparisonState.SourceOnly || comparisonState == ComparisonState.TargetOnly ||
				   comparisonState == ComparisonState.Different ||
				   (comparisonState == ComparisonState.Identical && obj.Operation == SyncActions.Drop);
		}

		/// <summary>
		/// Scans every row for objects owned by obj. Children copy the operation and inclusion only
		/// when the parent exists on one side only, so they are created or dropped along with it.
		/// </summary>
		private void SetChildrenIncludedInScript(SchemaComparisonObject obj)
		{
			if (!obj.HasChildren)
				return;

			mainView.BeginDataUpdate();
			try
			{
				for (int i = 0; i < gridContent.Rows.Count; i++)
				{
					DataRow r = gridContent.Rows[i];
					SchemaComparisonObject child = r["Include"] as SchemaComparisonObject;
					if (child.Owner == obj)
					{
						if (obj.State == ComparisonState.SourceOnly || obj.State == ComparisonState.TargetOnly)
						{
							child.Operation = obj.Operation;
							child.IncludeInScript = obj.IncludeInScript;
							SetUpdateOperation(child, r);
						}
					}
				}
			}
			finally
			{
				mainView.EndDataUpdate();
			}
		}

		/// <summary>
		/// Writes the object's operation into both operation cells. A row set to Nothing also has
		/// its object excluded from the script.
		/// </summary>
		private void SetUpdateOperation(SchemaComparisonObject obj, DataRow row)
		{
			if (row == null) return;
			row["UpdateOperation"] = obj.Operation;
			row["Operation"] = CompareUtils.GetOperationName(obj.Operation);
			if (obj.Operation == SyncActions.Nothing)
			{
				SchemaComparisonObject rowObj = row["Object"] as SchemaComparisonObject;
				if (rowObj != null) rowObj.IncludeInScript = false;
			}
		}

		/// <summary>
		/// Restores the object's default operation and includes it only if that default is not
		/// Nothing.
		/// </summary>
		private static void ResetOperationToDefault(DataRow row)
		{
			SchemaComparisonObject obj = row["Object"] as SchemaComparisonObject;
			if (obj == null) return;

			obj.ResetOperation();
			obj.IncludeInScript = (obj.Operation != SyncActions.Nothing);
			row["Operation"] = CompareUtils.GetOperationName(obj.Operation);
			row["UpdateOperation"] = obj.Operation;
		}

		/// <summary>
		/// Toggles the filter strip and remembers whether the user left it closed, for
		/// ShowProgressBar.
		/// </summary>
		private void ClickShowHideFilter()
		{
			filterControl.Visible = !filterControl.Visible;
			comparisonBarVisible = !filterControl.Visible;
		}
		#endregion
		#region Commands support

		/// <summary>
		/// Shared status for commands that need only a valid comparison.
		/// </summary>
		private void DocumentCommand_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			command.Enabled = IsValidComparison;
			command.Visible = true;
		}

		/// <summary>
		/// With no grouped columns only the NoGroup command is checked. Otherwise the command whose
		/// field matches the first grouped column is checked.
		/// </summary>
		private void ComparisonGroupByType_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			if (!IsValidComparison)
			{
				command.Enabled = false;
				return;
			}

			command.Enabled = true;
			if (mainView.GroupedColumns.Count == 0)
			{
				command.Checked = command.Name == "ComparisonGroupByNoGroup";
			}
			else if (command.Name == "ComparisonGroupByType")
			{
				command.Checked = mainView.GroupedColumns[0].FieldName == "ObjectType";
			}
			else if (command.Name == "ComparisonGroupByOperation")
			{
				command.Checked = mainView.GroupedColumns[0].FieldName == "Operation";
			}
			else if (command.Name == "ComparisonGroupByStatus")
			{
				command.Checked = mainView.GroupedColumns[0].FieldName == "Status";
			}
		}

		/// <summary>
		/// Maps the command name to a group type, with NoGroup giving an empty type, applies it and
		/// marks the document modified, since the grouping is saved with it.
		/// </summary>
		private void ComparisonGroupByObjectType_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			this.Comparison.CurrentGroupType = command.Name == "ComparisonGroupByType" ? "ObjectType" : command.Name == "ComparisonGroupByOperation" ? "Operation" : command.Name == "ComparisonGroupByStatus" ? "Status" : string.Empty;
			mainView.SetGroupMode(Comparison.CurrentGroupType);
			Document.SetModified(true);
		}

		private void ExpandAll_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			mainView.ExpandAllGroups();
		}

		private void CollapseAll_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			mainView.CollapseAllGroups();
		}

		/// <summary>
		/// Resets every row, marked modified, inside both update brackets so the grid redraws once.
		/// </summary>
		private void ResetOperationToDefault_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			mainView.BeginUpdate();
			mainView.BeginDataUpdate();
			try
			{
				foreach (DataRow row in gridContent.Rows)
				{
					ResetOperationToDefault(row);
				}
				Document.SetModified(true);
			}
			finally
			{
				mainView.EndDataUpdate();
				mainView.EndUpdate();
			}
		}

		/// <summary>
		/// Enabled only when at least one row's object has been changed from its default.
		/// </summary>
		private void ResetOperationToDefault_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			if (!command.Visible)
				command.Visible = true;

			command.Enabled = false;
			foreach (DataRow row in gridContent.Rows)
			{
				SchemaComparisonObject obj = row["Object"] as SchemaComparisonObject;
				if ((obj != null) && obj.IsModified)
				{
					{
						command.Enabled = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Registered as the status query of ComparisonFilter, so that command is always hidden in
		/// this document.
		/// </summary>
		private void FilterComparison_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			command.Visible = false;
		}

		private void SchemaComparisonGroupBy_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			// customArg carries the selected display name from the list command, and
			// GroupNameToGroupType turns it into a group type.
			IListCommand listCommand = (IListCommand)command;
			var str = customArg.ToString();

			this.Comparison.CurrentGroupType = GroupNameToGroupType(str);
			mainView.SetGroupMode(Comparison.CurrentGroupType);
			Document.SetModified(true);
		}

		private void SchemaComparisonGroupBy_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			if (!IsValidComparison)
			{
				command.Enabled = false;
				return;
			}
			command.Enabled = true;

			IListCommand listCommand = (IListCommand)command;
			// The list offers the four group names, and the selected item reflects the current
			// grouping.
			Action<IListCommandLoadParams> loadAction2 = (IListCommandLoadParams p) =>
			{
				p.Items = new[]
				{
					CompareSR.Status,
					CompareSR.GroupByObjectType,
					GlossaryRes.Operation,
					CompareSR.NoGroups
				};
			};
			listCommand.LoadAction = loadAction2;
			listCommand.SelectedItem = GroupTypeToGroupName(Comparison.CurrentGroupType);
		}

		private void ScriptPreview_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			// Hidden and disabled together when refresh is not possible, no comparison exists, or
			// dependency analysis is disabled.
			command.Visible = command.Enabled = CanRefresh() && Comparison != null &&
				   !SytaTorUtils.GetOptionValue(Comparison.Options, "DisableDependencyAnalysis", false);
		}

		private void ScriptPreview_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			IWindow scriptWnd = (IWindow)ServiceManager.Windows.FindToolWindow(ToolWindows.ScriptPreview);
			scriptWnd.Show();
		}

		private void SetFormating_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			command.Visible = mainView.IsDataRow(mainView.FocusedRowHandle);
			command.Enabled = true;
			command.Checked = formatDdl;
		}

		private void SetFormating_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			formatDdl = !formatDdl;
			UpdateDetails();
		}

		private void SortColumnsByAlphabet_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			// Visible only when a side of the focused object is a table. A data row handle with no
			// row leaves visibility as it was.
			if (mainView.FocusedRowHandle < 0)
			{
				command.Visible = false;
			}
			else
			{
				DataRow currentRow = mainView.GetDataRow(mainView.FocusedRowHandle);
				if (currentRow != null)
				{
					SchemaComparisonObject comparisonObject = (SchemaComparisonObject)currentRow["Object"];
					command.Visible = (comparisonObject.Source != null && comparisonObject.SourceType == "Table") ||
									  (comparisonObject.Target != null && comparisonObject.TargetType == "Table");
				}
			}
			command.Enabled = true;
			command.Checked = sortByNameDefault;
		}

		private void SortColumnsByAlphabet_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			sortByNameDefault = !sortByNameDefault;
			UpdateDetails();
		}

		private void ViewHex_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			// The details toolbar's hex button is kept in step before the panes are reloaded.
			useHex = !useHex;
			((SchemaComparisonDetailsPanel)DetailsToolbar).SetHexPushed(useHex);
			UpdateDetails();
		}

		private void ViewHex_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			command.Enabled = command.Visible = true;
			command.Checked = useHex;
		}
		#endregion

		#region OpenProjectItem
		/// <summary>
		/// Changes nothing unless exactly one row is selected. It can only make the command visible
		/// and enabled, never hide it.
		/// </summary>
		private void OpenProjectItem_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			if (mainView.GetSelectedRows().Length != 1)
				return;

			bool isSourceItem = command.Name == "ComparisonEditProjectSourceItem";
			DataRow row = mainView.GetDataRow(mainView.FocusedRowHandle);
			if (row != null && mainView.IsDataRow(mainView.FocusedRowHandle))
			{
				SchemaComparisonObject obj = (SchemaComparisonObject)row["Object"];
				var dbObj = isSourceItem ? obj.Source : obj.Target;
				if (dbObj != null && dbObj.Location != null)
					command.Visible = command.Enabled = true;
			}
		}

		/// <summary>
		/// Opens the project file that holds the chosen side's object in its code view and puts the
		/// caret at the start of the object's text span.
		/// </summary>
		private void OpenProjectItem_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			bool isSourceItem = command.Name == "ComparisonEditProjectSourceItem";
			DataRow row = mainView.GetDataRow(mainView.FocusedRowHandle);
			if (row != null && mainView.IsDataRow(mainView.FocusedRowHandle))
			{
				SchemaComparisonObject obj = (SchemaComparisonObject)row["Object"];
				var dbObj = isSourceItem ? obj.Source : obj.Target;
				if (dbObj != null && dbObj.Location != null)
				{
					IDocumentWindow w = ServiceManager.UIShell.OpenEditor(dbObj.Location.Moniker,
						this.Document.DocumentFactoryId,
						new DocumentData { View = "Code" }, true);
					if (w != null)
					{
						ITextEditor textEditor = w.Document.Window.Views.Find("Code").Control as ITextEditor;
						if (textEditor != null)
						{
							textEditor.CaretPosition = dbObj.Location.TextSpan.Start;
						}
					}
				}
			}
		}
		#endregion

		#region FilterBar
		/// <summary>
		/// The filter bar command is always available, and its check mark shows whether the strip
		/// is visible.
		/// </summary>
		private void ShowHideFilterBar_QueryStatus(ICommand command, ref CommandStatus status, object customArg)
		{
			command.Visible = true;
			command.Checked = filterControl.Visible;
			status = CommandStatus.Enabled;
		}

		private void ShowHideFilterBar_Execute(ICommand command, ref CommandStatus status, object customArg)
		{
			ClickShowHideFilter();
			command.Checked = filterControl.Visible;
			status = CommandStatus.Enabled;
		}
		#endregion

		#endregion

		private void filterControl_FilterChanged(object sender, EventArgs e)
		{
			OnFilterChanged(sender, e);
		}

		private void filterControl_CloseFilterControl(object sender, EventArgs e)
		{
			ClickShowHideFilter();
		}

		#region Static Fields
		/// <summary>
		/// Group order for Status grouping. The entries are the display strings written into the
		/// cells, so they must match CompareUtils' state names.
		/// </summary>
		private static readonly List<string> s_statusOrder = new List<string>() {
			CompareSR.OnlySource,
			GlossaryRes.Different,
			CompareSR.OnlyTarget,
			GlossaryRes.Identical,
			GlossaryRes.Inconsistent,
			GlossaryRes.Unknown
		};

		/// <summary>
		/// Group order for Operation grouping: Create, Alter, Drop, then Nothing, using the same
		/// display names as the Operation cells.
		/// </summary>
		private static readonly List<string> s_operationOrder = new List<string>() {
			CompareUtils.GetOperationName(SyncActions.Create),
			CompareUtils.GetOperationName(SyncActions.Alter),
			CompareUtils.GetOperationName(SyncActions.Drop),
			CompareUtils.GetOperationName(SyncActions.Nothing)
		};
		#endregion
	}
}
