/*
 * Shows the entries of the shell's error list service in a DevExpress grid backed by a nine-column
 * DataTable, with toolbar check buttons that filter rows by kind and by the active document.
 * Added, changed and removed events are queued as PendingErrorAction items and drained by a 300 ms
 * timer in SynchUpdateGrid inside one batched data update. The refreshed handler loads rows
 * directly and sets _dataSetReady; until then the queued events and the Go To and Clear All
 * commands are ignored. _idIndexMap ties each IError to its row index, and the Number column holds
 * index + 1, which DeleteRows reads to find and renumber rows. Per-kind and current-document
 * counters feed the button captions, and column widths and word wrap are kept under the current
 * user's registry root.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Common.Utils;
using Devart.Windows.Forms.XtraBars;
using Devart.Shell.Common;
using SysWinForms = System.Windows.Forms;
using Devart.Shell.Core.Interfaces.Services.Command;

#endregion


namespace ErrorList
{
	/// <summary>
	/// Tool window that shows the error rows and exposes the focused row's error through
	/// SelectedError for IErrorSelectionSource.
	/// </summary>
	internal class ErrorListControl : ToolWindowControlWithToolbar, IErrorSelectionSource
	{
		/// <summary>
		/// Image ids passed to ServiceManager.Images.GetImageIndex; the same ids are stored in the
		/// Image column and matched by the image combo box items in InitializeGrid.
		/// </summary>
		private const int ErrorImage = 20;
		private const int WarningImage = 21;
		private const int MessageImage = 841;
		private const int DocumentImage = 62;

		/// <summary>
		/// Category filter pieces built once in the static constructor and joined by
		/// _btErrorsWarnings_ItemClick.
		/// </summary>
		private static readonly string ErrorsFilter;
		private static readonly string WarningsFilter;
		private static readonly string MessagesFilter;
		private static readonly string NoRowsFilter;

		/// <summary>
		/// Counters raised in CreateTableRow and lowered in RemoveRow for every row in the table,
		/// whatever the active filter hides; _currentDocumentVisibleCount is also rebuilt from
		/// scratch by UpdateCurrentDocumentCount.
		/// </summary>
		private int _warningsVisibleCount;
		private int _errorsVisibleCount;
		private int _messagesVisibleCount;
		private int _currentDocumentVisibleCount;
		/// <summary>
		/// Fires SynchUpdateGrid to drain _invokeMethods; the service event handlers enable it and
		/// SynchUpdateGrid stops it.
		/// </summary>
		private System.Windows.Forms.Timer _asyncDeleteTimer;
		private System.ComponentModel.IContainer _components;
		private GridControl _gridControl;
		private GridView _gridView;
		/// <summary>
		/// Column positions fixed by CreateColumns are used by number everywhere: 0 Image, 1
		/// Number, 2 Description, 3 Location, 4 Line, 5 Column, 6 Error, 7 Category, 8 Moniker.
		/// </summary>
		private DataTable _dataSetErrors;
		private DataSet _dataSet;
		private DataColumn colImage;
		private DataColumn colNumber;
		private DataColumn colDescription;
		private DataColumn colLocation;
		private DataColumn colLine;
		private DataColumn colColumn;
		private DataColumn colError;
		private DataColumn colCategory;
		private DataColumn colMoniker;
		private RepositoryItemHypertextLabel repositoryItemHypertextLabel;
		private RepositoryItemImageComboBox repositoryImageComboBox1;
		private DBarButtonItem _btWarnings;
		private DBarButtonItem _btErrors;
		private DBarButtonItem _btMessages;
		private DBarButtonItem _btActiveDocument;
		private DBarStaticItem _lbPrintedItemsCount;
		/// <summary>
		/// Set by the first refreshed event; service events arriving before it are dropped rather
		/// than queued.
		/// </summary>
		private bool _dataSetReady;
		/// <summary>
		/// Document whose errors the In Active Document button counts and filters on; null when it
		/// has been closed or none was active.
		/// </summary>
		private IDocument _currentDocument;
		private bool _wordWrapChecked;
		/// <summary>
		/// Row index of the last match found by GetLastVisibleRow, tried first on the next lookup;
		/// -1 means no cached row.
		/// </summary>
		private int lastIndex = -1;
		/// <summary>
		/// Row index of each error's DataRow; Dictionary.Add in CreateTableRow throws if the same
		/// error is added twice, and DeleteRows rewrites the indexes after removals.
		/// </summary>
		private readonly Dictionary<IError, int> _idIndexMap = new Dictionary<IError, int>();
		/// <summary>
		/// Grid updates waiting for the timer, run first-in first-out so removals see the indexes
		/// left by earlier adds.
		/// </summary>
		private readonly Queue<PendingErrorAction> _invokeMethods = new Queue<PendingErrorAction>();

		static ErrorListControl()
		{
			// Filter pieces on the Category column that are joined with OR by the toolbar buttons.
			// NoRowsFilter, which matches -1, is used when all the kind buttons are up, so that no rows
			// show.
			string emptyFilerMask = "[{0}] = {1}";

			NoRowsFilter = String.Format(emptyFilerMask, ("Category"), (-1));
			MessagesFilter = String.Format("[{0}] = {1} OR [{0}] = {2}", ("Category"), (4), (0));
			WarningsFilter = String.Format(emptyFilerMask, ("Category"), (3));
			ErrorsFilter = String.Format("[{0}] = {1} OR [{0}] = {2} OR [{0}] = {3} OR [{0}] = {4}", ("Category"), (1), (2), (5), (6));
		}

		/// <summary>
		/// The order of calls matters: InitializeGrid populates grid columns from the table
		/// CreateColumns filled, BuildLayoutFromRegistry then sizes those grid columns, and
		/// InitializeButtons presses the buttons before the first filter is built below.
		/// </summary>
		public ErrorListControl()
		{
			InitializeComponent();

			CreateColumns();

			LocalizeForm();

			InitializeTimer();

			InitializeGrid();

			BuildLayoutFromRegistry();

			InitializeButtons();

			InitializeCommandHandlers();

			HelpKeyword = CommonHelpKeywords.ErrorList;

			IErrorListService service = ServiceManager.ErrorList;
			service.ErrorsAdded += new EventHandler<ErrorListEventArgs>(ErrorsAdded);
			service.ErrorsChanged += new EventHandler<ErrorListEventArgs>(ErrorsChanged);
			service.ErrorsRemoved += new EventHandler<ErrorListEventArgs>(ErrorsRemoved);

			// The document active before the window opened is the current one until another is activated.
			_currentDocument = ServiceManager.Documents?.ActiveDocument;
			// The handlers are attached before Refresh is called, so events it raises already
			// reach this control.
			ErrorListService errorList = ServiceManager.ErrorList as ErrorListService;
			if (errorList != null)
			{
				errorList.AddSelectedHandler(new EventHandler<ErrorListEventArgs>(ErrorList_ForceNavigableErrorsAdded));
				errorList.AddRefreshedHandler(new EventHandler<ErrorListEventArgs>(ErrorList_ForceNavigableErrorsChanged));
				errorList.Refresh();
			}
			// The pressed buttons (In Active Document too) filter the rows from the start.
			_btErrorsWarnings_ItemClick(this, null);

			ServiceManager.Windows.WindowActivated += new WindowEventHandler(Windows_WindowActivated);
			// The command-line shell has no documents.
			if (ServiceManager.Documents != null)
			{
				ServiceManager.Documents.DocumentClosed += new DocumentEventHandler(Documents_DocumentClosed);
				ServiceManager.Documents.DocumentPropertyChanged += new PropertyChangedEventHandler(Documents_DocumentPropertyChanged);
			}
		}

		/// <summary>
		/// Services are looked up with TryGetService so unsubscribing still works when a service is
		/// already gone; the layout is saved before the components are released.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IDocumentService documents = ServiceManager.TryGetService<IDocumentService>();
				if (documents != null)
				{
					documents.DocumentPropertyChanged -= new PropertyChangedEventHandler(Documents_DocumentPropertyChanged);
					documents.DocumentClosed -= new DocumentEventHandler(Documents_DocumentClosed);
				}
				IWindowService windows = ServiceManager.TryGetService<IWindowService>();
				if (windows != null)
				{
					windows.WindowActivated -= new WindowEventHandler(Windows_WindowActivated);
				}
				IErrorListService service = ServiceManager.TryGetService<IErrorListService>();
				if (service != null)
				{
					service.ErrorsAdded -= new EventHandler<ErrorListEventArgs>(ErrorsAdded);
					service.ErrorsChanged -= new EventHandler<ErrorListEventArgs>(ErrorsChanged);
					service.ErrorsRemoved -= new EventHandler<ErrorListEventArgs>(ErrorsRemoved);
					ErrorListService errorList = (ErrorListService)service;
					errorList.RemoveSelectedHandler(new EventHandler<ErrorListEventArgs>(ErrorList_ForceNavigableErrorsAdded));
					errorList.RemoveRefreshedHandler(new EventHandler<ErrorListEventArgs>(ErrorList_ForceNavigableErrorsChanged));
				}
				FinalizeWorkingResources();
				if (_components != null)
					_components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the grid, table, data set and toolbar items; BeginInit/EndInit and
		/// BarManager.BeginUpdate/EndUpdate bracket the setup so properties apply together. The
		/// "{0}" captions here are replaced by LocalizeForm and formatted in InitializeGrid.
		/// </summary>
		private void InitializeComponent()
		{
			_components = new System.ComponentModel.Container();
			_gridControl = new GridControl();
			_gridView = new GridView();
			_dataSetErrors = new DataTable();
			colImage = new DataColumn();
			colNumber = new DataColumn();
			colDescription = new DataColumn();
			colLocation = new DataColumn();
			colLine = new DataColumn();
			colColumn = new DataColumn();
			colError = new DataColumn();
			colCategory = new DataColumn();
			colMoniker = new DataColumn();
			_dataSet = new DataSet();
			_btErrors = new DBarButtonItem();
			_btWarnings = new DBarButtonItem();
			_btMessages = new DBarButtonItem();
			_btActiveDocument = new DBarButtonItem();
			_lbPrintedItemsCount = new DBarStaticItem();
			((ISupportInitialize)(_gridControl)).BeginInit();
			((ISupportInitialize)(_gridView)).BeginInit();
			((ISupportInitialize)(_dataSetErrors)).BeginInit();
			((ISupportInitialize)(_dataSet)).BeginInit();
			BarManager.BeginUpdate();
			SuspendLayout();
			// 
			// _gridControl
			// 
			_gridControl.Dock = SysWinForms.DockStyle.Fill;
			_gridControl.MainView = _gridView;
			_gridControl.Name = "gridControl";
			_gridControl.TabIndex = 0;
			_gridControl.ViewCollection.AddRange(new BaseView[] {
				_gridView});
			_gridControl.DoubleClick += new EventHandler(_dataGrid_DoubleClick);
			_gridControl.KeyDown += new SysWinForms.KeyEventHandler(_dataGrid_KeyDown);
			// 
			// _gridView
			// 
			_gridView.FocusRectStyle = DrawFocusRectStyle.None;
			_gridView.GridControl = _gridControl;
			_gridView.Name = "gridView";
			_gridView.OptionsCustomization.AllowFilter = false;
			_gridView.OptionsCustomization.AllowGroup = false;
			_gridView.OptionsMenu.EnableColumnMenu = false;
			_gridView.OptionsMenu.EnableFooterMenu = false;
			_gridView.OptionsMenu.EnableGroupPanelMenu = false;
			_gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			_gridView.OptionsView.RowAutoHeight = true;
			_gridView.OptionsView.ShowGroupPanel = false;
			_gridView.OptionsView.ShowIndicator = false;
			_gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			_gridView.BorderStyle = BorderStyles.NoBorder;
			_gridView.PopupMenuShowing += new PopupMenuShowingEventHandler(OnShowingGridPopupMenu);
			// 
			// _dataSetErrors
			// 
			_dataSetErrors.TableName = "Errors";
			// 
			// colImage
			// 
			colImage.DataType = typeof(object);
			colImage.ColumnName = "Image";
			// 
			// colNumber
			// 
			colNumber.DataType = typeof(int);
			colNumber.ColumnName = "Number";
			// 
			// colLine
			// 
			colLine.DataType = typeof(int);
			colLine.ColumnName = "Line";
			// 
			// colColumn
			// 
			colColumn.DataType = typeof(int);
			colColumn.ColumnName = "Column";
			// 
			// colError
			// 
			colError.ColumnMapping = MappingType.Element;
			colError.DataType = typeof(object);
			// 
			// colCategory
			// 
			colCategory.ColumnMapping = MappingType.Element;
			colCategory.DataType = typeof(int);
			// 
			// colMoniker
			// 
			colMoniker.DataType = typeof(string);
			colMoniker.ColumnMapping = MappingType.Element;
			// 
			// colDescription
			// 
			colDescription.ColumnName = "Description";
			// 
			// colLocation
			// 
			colLocation.ColumnName = "Location";
			// 
			// _dataSet
			// 
			_dataSet.DataSetName = "ErrorsDataSet";
			_dataSet.Tables.AddRange(new DataTable[] {
				_dataSetErrors});
			// 
			// BarManager
			// 
			BarManager.Items.AddRange(new BarItem[] {
				_btErrors,
				_btWarnings,
				_btMessages,
				_btActiveDocument,
				_lbPrintedItemsCount});
			BarManager.MaxItemId = 5;
			// 
			// ToolBar
			// 
			ToolBar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(_btErrors, true),
				new LinkPersistInfo(_btWarnings, true),
				new LinkPersistInfo(_btMessages, true),
				new LinkPersistInfo(_btActiveDocument, true),
				new LinkPersistInfo(_lbPrintedItemsCount, true)});
			// 
			// _btErrors
			// 
			_btErrors.Id = -2;
			_btErrors.Name = "btErrors";
			_btErrors.Manager = BarManager;
			_btErrors.ButtonStyle = BarButtonStyle.Check;
			_btErrors.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			_btErrors.ItemClick += new ItemClickEventHandler(_btErrorsWarnings_ItemClick);
			_btErrors.Caption = "{0} Errors";
			// 
			// _btWarnings
			// 
			_btWarnings.Id = 4;
			_btWarnings.Name = "btWarnings";
			_btWarnings.Manager = BarManager;
			_btWarnings.ButtonStyle = BarButtonStyle.Check;
			_btWarnings.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			_btWarnings.ItemClick += new ItemClickEventHandler(_btErrorsWarnings_ItemClick);
			_btWarnings.Caption = "{0} Warnings";
			// 
			// _btMessages
			// 
			_btMessages.Id = -3;
			_btMessages.Name = "btMessages";
			_btMessages.Manager = BarManager;
			_btMessages.ButtonStyle = BarButtonStyle.Check;
			_btMessages.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			_btMessages.ItemClick += new ItemClickEventHandler(_btErrorsWarnings_ItemClick);
			_btMessages.Caption = "{0} Messages";
			// 
			// _btActiveDocument
			// 
			_btActiveDocument.Id = -4;
			_btActiveDocument.Name = "btActiveDocument";
			_btActiveDocument.Manager = BarManager;
			_btActiveDocument.ButtonStyle = BarButtonStyle.Check;
			_btActiveDocument.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			_btActiveDocument.ItemClick += new ItemClickEventHandler(_btErrorsWarnings_ItemClick);
			_btActiveDocument.Caption = "{0} In Active Document";
			// 
			// _lbPrintedItemsCount
			// 
			_lbPrintedItemsCount.Id = -5;
			_lbPrintedItemsCount.Name = "lbDesplayedItemsCount";
			_lbPrintedItemsCount.Manager = BarManager;
			_lbPrintedItemsCount.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			_lbPrintedItemsCount.Caption = "{0} of {1} items displayed";
			_lbPrintedItemsCount.Border = BorderStyles.NoBorder;
			// 
			// PanelContent
			// 
			PanelContent.Controls.Add(_gridControl);
			// 
			// ErrorListControl
			// 
			Name = "ErrorListControl";
			Size = new Size(771, 570);
			((ISupportInitialize)(_gridControl)).EndInit();
			((ISupportInitialize)(_gridView)).EndInit();
			((ISupportInitialize)(_dataSetErrors)).EndInit();
			((ISupportInitialize)(_dataSet)).EndInit();
			BarManager.EndUpdate();
			ResumeLayout(false);
		}

		/// <summary>
		/// Copy is registered under both the Standard and ErrorList groups, so the shell's general
		/// Copy command also reaches this grid.
		/// </summary>
		private void InitializeCommandHandlers()
		{
			RegisterCommandHandlers("Copy", "Standard", new CommandHandler(Copy), new CommandHandler(Copy_OnUpdate));
			RegisterCommandHandlers("Copy", "ErrorList", new CommandHandler(Copy), new CommandHandler(Copy_OnUpdate));
			RegisterCommandHandlers("GoToError", "ErrorList", new CommandHandler(GoToError), new CommandHandler(GoToError_OnUpdate));
			RegisterCommandHandlers("WordWrap", "ErrorList", new CommandHandler(WordWrap), new CommandHandler(WordWrap_OnUpdate));
			RegisterCommandHandlers("ClearAll", "ErrorList", new CommandHandler(ClearAll), new CommandHandler(ClearAll_OnUpdate));
		}

		/// <summary>
		/// A row can be navigated when it holds an error whose provider is null or accepts
		/// CanNavigate for it.
		/// </summary>
		private bool SelectedRowCanBeNavigated()
		{
			IError error = SelectedError;
			return error != null && (error.ErrorProvider == null || error.ErrorProvider.CanNavigate(error));
		}

		/// <summary>
		/// Reads the Error column of the focused row's DataRow; returns null only when no row is
		/// selected.
		/// </summary>
		public IError SelectedError
		{
			get
			{
				if (_gridView.SelectedRowsCount <= 0)
					return null;
				return ((IError)(_gridView.GetDataRow(_gridView.FocusedRowHandle)[6]));
			}
		}

		/// <summary>
		/// True only when the grid or one of its child controls, such as an in-place editor, has
		/// focus and the focused view has at least one row.
		/// </summary>
		private bool GridViewAssignedAndVisible
		{
			get
			{
				ColumnView view = null;
				if (ActiveControl == _gridControl || ActiveControl?.Parent == _gridControl)
				{
					view = (ColumnView)_gridControl.FocusedView;
				}

				return view != null && view.RowCount > 0;
			}
		}

		#region ToolWindowControlWithToolbar

		/// <summary>
		/// Hiding the window saves column widths and word wrap, so the layout survives even without
		/// a Dispose.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (!Visible)
			{
				FinalizeWorkingResources();
			}
			base.OnVisibleChanged(e);
		}

		#endregion

		#region Command Handlers

		#region Copy

		private void Copy(ICommand command, ref CommandStatus status, object param)
		{
			StringBuilder result = new StringBuilder();
			ColumnView view = (ColumnView)_gridControl.FocusedView;
			for (int i = 1; i < view.Columns.Count; i++)
				if (view.Columns[i].Visible)
				{
					result.Append(view.GetRowCellDisplayText(view.FocusedRowHandle, view.Columns[i]));
					if (i != view.Columns.Count - 1)
						result.Append(" ");
				}
			if (result.Length > 0)
				ClipboardUtils.SetDataToClipboard(result.ToString(), true);
		}

		private void Copy_OnUpdate(ICommand command, ref CommandStatus status, object param)
		{
			command.Enabled = GridViewAssignedAndVisible;
		}

		#endregion

		#region GoToError

		/// <summary>
		/// Ignored until the first refresh has loaded the rows.
		/// </summary>
		private void GoToError(ICommand command, ref CommandStatus status, object param)
		{
			if (_dataSetReady)
				((ErrorListService)ServiceManager.ErrorList).NavigateToError(SelectedError);
		}

		private void GoToError_OnUpdate(ICommand command, ref CommandStatus status, object param)
		{
			command.Enabled = _gridView.SelectedRowsCount > 0 && SelectedRowCanBeNavigated();
		}

		#endregion

		#region WordWrap

		/// <summary>
		/// Toggles wrapping and applies it at once; the new state is written to the registry only
		/// when the window is hidden or disposed.
		/// </summary>
		private void WordWrap(ICommand command, ref CommandStatus status, object param)
		{
			_wordWrapChecked = !_wordWrapChecked;
			SetWordWrap();
		}

		private void WordWrap_OnUpdate(ICommand command, ref CommandStatus status, object param)
		{
			command.Checked = _wordWrapChecked;
		}

		#endregion

		#region ClearAll

		/// <summary>
		/// Posts SynchUpdateGrid through SyncInvoke so the queued actions are drained without
		/// waiting for the timer tick.
		/// </summary>
		private void ClearAll(ICommand command, ref CommandStatus status, object param)
		{
			if (_dataSetReady)
			{
				ServiceManager.ErrorList.Clear();

				ServiceManager.SyncInvoke.BeginInvoke(
					new EventHandler(SynchUpdateGrid),
					new object[] { null, EventArgs.Empty });
			}
		}

		private void ClearAll_OnUpdate(ICommand command, ref CommandStatus status, object param)
		{
			command.Enabled = _gridView.RowCount > 0;
		}

		#endregion

		#endregion

		#region BuildGrid

		/// <summary>
		/// All four buttons start pressed, so the first filter shows every kind, limited to the
		/// active document when one exists.
		/// </summary>
		private void InitializeButtons()
		{
			_btErrors.ImageIndex = ServiceManager.Images.GetImageIndex(ErrorImage);
			_btWarnings.ImageIndex = ServiceManager.Images.GetImageIndex(WarningImage);
			_btMessages.ImageIndex = ServiceManager.Images.GetImageIndex(MessageImage);
			_btActiveDocument.ImageIndex = ServiceManager.Images.GetImageIndex(DocumentImage);
			_btWarnings.Down = true;
			_btErrors.Down = true;
			_btMessages.Down = true;
			_btActiveDocument.Down = true;
		}

		/// <summary>
		/// Grid columns follow the table order, so indexes here match CreateColumns. Error,
		/// Category and Moniker stay hidden but remain usable in the filter string. The image and
		/// number columns share one scaled width of the image size plus 16.
		/// </summary>
		private void InitializeGrid()
		{
			if (!DesignMode)
			{
				_gridControl.DataSource = this._dataSetErrors;
				_gridView.PopulateColumns(this._dataSetErrors);

				_gridView.Columns[7].VisibleIndex = -1; //"Category" 
				_gridView.Columns[6].VisibleIndex = -1; //"Error" 
				_gridView.Columns[8].VisibleIndex = -1; //"Moniker" 
				GridColumn colImage = _gridView.Columns[0]; //"Image" 
				colImage.Width = ScaleHelper.ScaleHorizontal(ServiceManager.Images.ImageSize.Width + 16);
				GridColumn colNumber = _gridView.Columns[1]; //"Number"
				colNumber.MinWidth = colNumber.Width = colImage.Width;
				GridColumn colDescription = _gridView.Columns[2]; //"Description"
				colDescription.Width = 260;
				_gridView.Columns[3].Width = 180; //"Location"
				_gridView.Columns[4].Width = 50; //"Line"
				_gridView.Columns[5].Width = 50; //"Column"

				colImage.OptionsColumn.AllowSize = false;
				colImage.OptionsColumn.FixedWidth = true;
				_gridView.Columns[1].OptionsColumn.FixedWidth = true;

				// This loop must run before the Description editor is set up, because it is
				// re-enabled for editing below so its hyperlinks can be clicked.
				for (int i = 0; i < _gridView.Columns.Count; i++)
				{
					_gridView.Columns[i].OptionsColumn.AllowEdit = false;
					_gridView.Columns[i].OptionsColumn.AllowMove = false;
				}

				repositoryImageComboBox1 = new RepositoryItemImageComboBox();
				repositoryImageComboBox1.GlyphAlignment = HorzAlignment.Center;

				// The Image column holds an image id; each combo box item maps that id to the
				// glyph index from the shell image list.
				repositoryImageComboBox1.Items.Add(new ImageComboBoxItem(null, WarningImage,
					ServiceManager.Images.GetImageIndex(WarningImage)));
				repositoryImageComboBox1.Items.Add(new ImageComboBoxItem(null, ErrorImage,
					ServiceManager.Images.GetImageIndex(ErrorImage)));
				repositoryImageComboBox1.Items.Add(new ImageComboBoxItem(null, MessageImage,
					ServiceManager.Images.GetImageIndex(MessageImage)));
				repositoryImageComboBox1.SmallImages = ServiceManager.Images.ImageList;

				_gridView.Columns[0].OptionsColumn.ShowCaption = false;
				_gridView.Columns[1].OptionsColumn.ShowCaption = false;

				_gridView.Columns[0].ColumnEdit = repositoryImageComboBox1;

				repositoryItemHypertextLabel = new RepositoryItemHypertextLabel();
				repositoryItemHypertextLabel.OpenHyperlink += new OpenHyperlinkEventHandler(OnOpeningHyperlink);
				repositoryItemHypertextLabel.MouseUp += new SysWinForms.MouseEventHandler(HypertextLabel_MouseUp);
				repositoryItemHypertextLabel.DoubleClick += new EventHandler(_dataGrid_DoubleClick);

				_gridControl.RepositoryItems.AddRange(new RepositoryItem[] {
																				repositoryItemHypertextLabel});
				colDescription.ColumnEdit = repositoryItemHypertextLabel;
				colDescription.OptionsColumn.AllowEdit = true;
				AppearanceObjectEx memoWordWrapAppearance = colDescription.AppearanceCell;
				memoWordWrapAppearance.Name = "memoWordWrap";
				memoWordWrapAppearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;

				// Location uses the same hypertext label but keeps AllowEdit false from the loop
				// above.
				_gridView.Columns[3].ColumnEdit = repositoryItemHypertextLabel;
				_gridView.Columns[3].AppearanceCell.Name = "memoWordWrap";

				// Fills the localized "{0}" captions with the counts, all zero at this point.
				_btErrors.Caption = string.Format(_btErrors.Caption, _errorsVisibleCount);
				_btWarnings.Caption = string.Format(_btWarnings.Caption, _warningsVisibleCount);
				_btMessages.Caption = string.Format(_btMessages.Caption, _messagesVisibleCount);
				_btActiveDocument.Caption = string.Format(_btActiveDocument.Caption, _currentDocumentVisibleCount);
			}
		}

		/// <summary>
		/// The timer starts disabled and is only enabled when a service event is queued.
		/// </summary>
		private void InitializeTimer()
		{
			_asyncDeleteTimer = new System.Windows.Forms.Timer();
			_asyncDeleteTimer.Interval = 300;
			_asyncDeleteTimer.Enabled = false;
			_asyncDeleteTimer.Tick += new EventHandler(SynchUpdateGrid);
		}

		/// <summary>
		/// Applies the toggle to Description and Location: wrapped with default trimming, or one
		/// line ending in an ellipsis. LayoutChanged makes the view lay out its rows again with the
		/// new settings.
		/// </summary>
		private void SetWordWrap()
		{
			GridColumn colDescription = _gridView.Columns[2];
			GridColumn colLocation = _gridView.Columns[3];

			if (_wordWrapChecked)
			{
				colLocation.AppearanceCell.TextOptions.Trimming = colDescription.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.Default;
				colLocation.AppearanceCell.TextOptions.WordWrap = colDescription.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			}
			else
			{
				colLocation.AppearanceCell.TextOptions.Trimming = colDescription.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
				colLocation.AppearanceCell.TextOptions.WordWrap = colDescription.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			}
			_gridControl.MainView.LayoutChanged();
		}

		/// <summary>
		/// The AddRange order fixes the column indexes 0 to 8 that every other method uses by
		/// number; Error, Category and Moniker get fixed names because the filter strings refer to
		/// Category and Moniker by name.
		/// </summary>
		private void CreateColumns()
		{
			colError.ColumnName = ("Error");
			colCategory.ColumnName = ("Category");
			colMoniker.ColumnName = ("Moniker");
			_dataSetErrors.Columns.AddRange(new DataColumn[] {
				colImage,
				colNumber,
				colDescription,
				colLocation,
				colLine,
				colColumn,
				colError,
				colCategory,
				colMoniker
			});
		}

		/// <summary>
		/// Only the displayed columns get localized names; the fixed names set in CreateColumns
		/// stay untouched.
		/// </summary>
		private void LocalizeForm()
		{
			colImage.ColumnName = ShellRes.ErrorListControl_colImage_ColumnName;
			colNumber.ColumnName = ShellRes.ErrorListControl_colNumber_ColumnName;
			colLine.ColumnName = ShellRes.ErrorListControl_colLine_ColumnName;
			colColumn.ColumnName = ShellRes.ErrorListControl_colColumn_ColumnName;
			colDescription.ColumnName = ShellRes.ErrorListControl_colDescription_ColumnName;
			colLocation.ColumnName = ShellRes.ErrorListControl_colLocation_ColumnName;

			_lbPrintedItemsCount.Caption = ShellRes.ErrorListControl_lbDisplayedItemsCount_Caption;
			_btErrors.Caption = ShellRes.ErrorListControl_btErrors_Caption;
			_btWarnings.Caption = ShellRes.ErrorListControl_btWarnings_Caption;
			_btMessages.Caption = ShellRes.ErrorListControl_btMessages_Caption;
			_btActiveDocument.Caption = ShellRes.ErrorListControl_btActiveDocument_Caption;
		}

		#endregion

		#region ErrorList events handlers

		private void AddErrorsToGrid(ErrorListEventArgs e)
		{
			for (int i = 0; i < e.Errors.Count; i++)
				CreateTableRow(e.Errors[i]);
		}

		/// <summary>
		/// Throws KeyNotFoundException if an error has no row in _idIndexMap; DeleteRows sorts and
		/// then empties the index list.
		/// </summary>
		private void MarkErrorsAsInvalid(ErrorListEventArgs e)
		{
			List<int> indexes = new List<int>();
			foreach (IError error in e.Errors)
			{
				indexes.Add(_idIndexMap[error]);
			}
			DeleteRows(indexes);
		}

		/// <summary>
		/// Rewrites each row in place; the Number column keeps its value because UpdateRow only
		/// fills it when empty. AcceptChanges then marks the rows unchanged.
		/// </summary>
		private void UpdateErrorsInGrid(ErrorListEventArgs e)
		{
			for (int i = 0; i < e.Errors.Count; i++)
			{
				int index = _idIndexMap[e.Errors[i]];
				UpdateRow(_dataSetErrors.Rows[index], e.Errors[i]);
			}
			_dataSet.AcceptChanges();
		}

		#endregion

		private void FinalizeWorkingResources()
		{
			PersistColumnWidthesInRegistry();
		}

		/// <summary>
		/// Matches by reference on the Error column. The cached lastIndex is tried first, then rows
		/// are scanned from the end. For example with ten rows, a miss at cached row 4 and the
		/// error at row 7, the scan checks 9, 8, 7, returns 7 and leaves lastIndex at 7; a full
		/// miss leaves it at -1.
		/// </summary>
		private int GetLastVisibleRow(IError error)
		{
			// first try to find the last error or warning or message by reconing that those
			// have been added in order
			int rowCount = _dataSetErrors.Rows.Count;

			if (lastIndex >= 0 && lastIndex < rowCount)
			{
				if (_dataSetErrors.Rows[lastIndex][6] == error)
				{
					return lastIndex;
				}
			}

			// try to resolve errors and warnings that are reverse ordered
			lastIndex = rowCount - 1;
			while (lastIndex >= 0)
			{
				if (_dataSetErrors.Rows[lastIndex][6] == error)
				{
					return lastIndex;
				}
				lastIndex--;
			}
			// couldn't find
			return -1;
		}

		/// <summary>
		/// Captions are rebuilt from the resource strings, since the current captions no longer
		/// hold the "{0}" placeholder.
		/// </summary>
		private void UpdatePanel()
		{
			_btErrors.Caption = string.Format(
				ShellRes.ErrorListControl_btErrors_Caption, _errorsVisibleCount);
			_btErrors.AccessibleDescription = _btErrors.Caption;
			_btWarnings.Caption = string.Format(
				ShellRes.ErrorListControl_btWarnings_Caption, _warningsVisibleCount);
			_btWarnings.AccessibleDescription = _btWarnings.Caption;
			_btMessages.Caption = string.Format(
				ShellRes.ErrorListControl_btMessages_Caption, _messagesVisibleCount);
			_btMessages.AccessibleDescription = _btMessages.Caption;
			_btActiveDocument.Caption = string.Format(
				ShellRes.ErrorListControl_btActiveDocument_Caption, _currentDocumentVisibleCount);
			_btActiveDocument.AccessibleDescription = _btActiveDocument.Caption;

			UpdatePrintedItemsCount();
		}

		/// <summary>
		/// Passes the rows that pass the filter and the total of all rows. With 3 errors, 2
		/// warnings and 1 message and only Errors pressed, the arguments are 3 and 6.
		/// </summary>
		private void UpdatePrintedItemsCount()
		{
			_lbPrintedItemsCount.Caption = string.Format(
				ShellRes.ErrorListControl_lbDisplayedItemsCount_Caption,
				_gridView.RowCount,
				_errorsVisibleCount + _warningsVisibleCount + _messagesVisibleCount);
		}

		/// <summary>
		/// Fills every column of a row from the error: the image id by category, Line and Column as
		/// DBNull when not positive, and the HTML description when the error supplies a non-empty
		/// one.
		/// </summary>
		private void UpdateRow(System.Data.DataRow row, IError error)
		{
			int image = (error.Category.IsError() ?
						 ErrorImage
						 : error.Category == ErrorCategory.Warning ?
						 WarningImage
						 : MessageImage);
			object line = DBNull.Value;
			if (error.Line > 0)
			{
				line = error.Line.ToString();
			}

			object column = DBNull.Value;
			if (error.Column > 0)
			{
				column = error.Column.ToString();
			}

			row[0] = image;
			//if "Number" is null then insert number in row
			if (row[1] == null || row[1] == DBNull.Value)
			{
				// For a new row from CreateTableRow the row is not yet in Rows, so with 4 rows it
				// gets Number 5, which matches the index 4 it will take.
				row[1] = _dataSetErrors.Rows.Count + 1;
			}
			row[2] = (error as IHtmlError)?.HtmlDescription is string s && !String.IsNullOrEmpty(s)
				? s
				: error.Description;
			row[3] = error.Location;
			row[4] = line;
			row[5] = column;
			row[6] = error;
			row[7] = error.Category;
			row[8] = error.Moniker;
		}

		/// <summary>
		/// Adds the row, records its index and raises the counter for its kind; the
		/// current-document counter is raised when the moniker matches or the error's provider is
		/// the document itself.
		/// </summary>
		private void CreateTableRow(IError error)
		{
			System.Data.DataRow row = _dataSetErrors.NewRow();
			UpdateRow(row, error);
			_dataSetErrors.Rows.Add(row);
			_idIndexMap.Add(error, _dataSetErrors.Rows.Count - 1);
			if (error.Category.IsError())
				_errorsVisibleCount++;
			else if (error.Category == ErrorCategory.Warning)
				_warningsVisibleCount++;
			else
				_messagesVisibleCount++;
			if (_currentDocument != null && (_currentDocument.Moniker == error.Moniker || error.ErrorProvider == _currentDocument))
				_currentDocumentVisibleCount++;
		}

		/// <summary>
		/// Selects the row of the first error in the event. If no row holds it yet but the timer is
		/// pending, the queue is drained now and the lookup retried; the restarted timer later
		/// ticks over an empty queue and stops itself.
		/// </summary>
		private void ErrorList_ForceNavigableErrorsAdded(object sender, ErrorListEventArgs e)
		{
			IError error = e.Errors[0];

			int index = GetLastVisibleRow(error);
			if (index < 0)
			{
				if (_asyncDeleteTimer.Enabled)
				{
					_asyncDeleteTimer.Stop();
					try
					{
						SynchUpdateGrid(null, EventArgs.Empty);
					}
					finally
					{
						_asyncDeleteTimer.Start();
					}
				}

				index = GetLastVisibleRow(error);
				if (index < 0)
					return;
			}

			// GetRowHandle turns the data source index into the view's row handle, which differs
			// once the filter hides rows.
			int rowHandle = _gridView.GetRowHandle(index);
			_gridView.FocusedRowHandle = rowHandle;
			_gridView.ClearSelection();
			_gridView.SelectRow(rowHandle);
		}

		/// <summary>
		/// Reads space-separated widths such as "24 24 260 180 50 50 75 75 75" and applies them by
		/// position, skipping columns that cannot be resized, such as the image column; entries
		/// beyond the column count are ignored. A missing Word Wrap value converts to false.
		/// </summary>
		private void BuildLayoutFromRegistry()
		{
			string registryRoot = ServiceManager.Shell.GetRegistryRoot();
			RegistryKey key = Registry.CurrentUser.OpenSubKey(registryRoot + @"Tool Windows\Error List");
			if (key != null)
			{
				string columnsSaveRestore = (string)key.GetValue("Columns width");

				if (columnsSaveRestore != null && columnsSaveRestore != String.Empty)
				{
					string[] array = columnsSaveRestore.Split(' ');
					for (int i = 0; i < array.Length; i++)
					{
						if (i >= _gridView.Columns.Count)
							break;
						if (_gridView.Columns[i].OptionsColumn.AllowSize)
						{
							_gridView.Columns[i].Width = Convert.ToInt32(array[i]);
						}
					}
				}
				_wordWrapChecked = Convert.ToBoolean((string)key.GetValue("Word Wrap"));
			}
			// With nothing saved the rows show unwrapped, as the unchecked Word Wrap says.
			SetWordWrap();
		}

		/// <summary>
		/// Deletes the whole subkey and writes it again, with every column's width in index order,
		/// hidden ones included, joined by spaces. The bool is stored as text, which
		/// BuildLayoutFromRegistry reads back with Convert.ToBoolean. Any failure is only traced,
		/// so hiding or disposing goes on.
		/// </summary>
		private void PersistColumnWidthesInRegistry()
		{
			string registryRoot = ServiceManager.Shell.GetRegistryRoot();
			string registrySubKey = registryRoot + @"Tool Windows\Error List";
			RegistryKey main_key = null;

			try
			{
				main_key = Registry.CurrentUser.OpenSubKey(registrySubKey);
				if (main_key != null)
				{
					main_key.Close();
					Registry.CurrentUser.DeleteSubKeyTree(registrySubKey);
				}

				main_key = Registry.CurrentUser.CreateSubKey(registrySubKey);
				string value = String.Empty;
				for (int i = 0; i < _gridView.Columns.Count; i++)
				{
					if (value != String.Empty)
						value += " ";
					value += _gridView.Columns[i].Width.ToString();
				}
				main_key.SetValue("Columns width", value);
				main_key.SetValue("Word Wrap", _wordWrapChecked);
			}
			catch (Exception ex)
			{
				Tracer.WriteException(ex);
			}
			finally
			{
				main_key?.Close();
			}
		}

		/// <summary>
		/// Lowers the counters from the category and error stored in the row before removing it; a
		/// removed focused row turns off the focused-row appearance until SynchUpdateGrid or the
		/// refreshed handler turns it back on.
		/// </summary>
		private void RemoveRow(int index)
		{
			System.Data.DataRow row = _dataSetErrors.Rows[index];
			ErrorCategory category = (ErrorCategory)row.ItemArray[7];
			bool focusedRow = _gridView.FocusedRowHandle == index;
			if (category.IsError())
				_errorsVisibleCount--;
			else if (category == ErrorCategory.Warning)
				_warningsVisibleCount--;
			else
				_messagesVisibleCount--;

			IError e = (IError)row.ItemArray[6];
			if (_currentDocument != null && (e.Moniker == _currentDocument.Moniker || e.ErrorProvider == _currentDocument))
				_currentDocumentVisibleCount--;
			_dataSetErrors.Rows.RemoveAt(index);
			if (focusedRow)
			{
				_gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
			}
		}

		/// <summary>
		/// One pass from the smallest index removes rows whose Number equals the next pending index
		/// plus one and renumbers the rest. For rows numbered 1 to 5 and indexes [1, 3], rows
		/// numbered 2 and 4 are removed and the survivors become 1, 2, 3 with their map entries
		/// updated. A removal does not advance errorI because the next row shifts into that slot.
		/// The caller's list is emptied on exit.
		/// </summary>
		private void DeleteRows(List<int> listIndexesToDelete)
		{
			if (_gridControl.GridDisposing)
				return;

			listIndexesToDelete.Sort();
			try
			{
				int errorDeleted = 0;
				int errorI = listIndexesToDelete[0];
				while (errorI < _dataSetErrors.Rows.Count)
				{
					if (errorDeleted < listIndexesToDelete.Count &&
						listIndexesToDelete[errorDeleted] + 1 == (int)_dataSetErrors.Rows[errorI][1])
					{
						_idIndexMap.Remove((IError)(_dataSetErrors.Rows[errorI][6]));
						RemoveRow(errorI);
						errorDeleted++;
					}
					else
					{
						_dataSetErrors.Rows[errorI][1] = errorI + 1;
						_idIndexMap[(IError)(_dataSetErrors.Rows[errorI][6])] = errorI;
						errorI++;
					}
				}
			}
			finally
			{
				listIndexesToDelete.Clear();
			}
		}

		/// <summary>
		/// Navigates only when the cursor is over a row cell, so double-clicks on headers or empty
		/// space do nothing.
		/// </summary>
		private void _dataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			if (_gridView.SelectedRowsCount > 0)
			{
				if (_gridView.CalcHitInfo(_gridControl.PointToClient(SysWinForms.Cursor.Position)).InRowCell)
				{
					if (SelectedRowCanBeNavigated())
					{
						((ErrorListService)ServiceManager.ErrorList).NavigateToError(SelectedError);
					}
				}
			}
		}

		private void _dataGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (_gridView.SelectedRowsCount > 0)
			{
				if (e.KeyCode == SysWinForms.Keys.Enter)
				{
					if (SelectedRowCanBeNavigated())
					{
						((ErrorListService)ServiceManager.ErrorList).NavigateToError(SelectedError);
					}
				}
			}
		}

		private void ShowPopup(Point mousePoint)
		{
			ServiceManager.CommandBars.ShowPopup("ErrorListPopup", mousePoint, this);
		}

		/// <summary>
		/// Replaces the grid's own menu with the shell's ErrorListPopup when the click is on a row
		/// or on the empty area below the rows.
		/// </summary>
		private void OnShowingGridPopupMenu(object sender, PopupMenuShowingEventArgs e)
		{
			if (e.HitInfo.InRow || e.HitInfo.HitTest == GridHitTest.EmptyRow)
			{
				e.Allow = false;
				ShowPopup(e.ScreenPoint);
			}
		}

		/// <summary>
		/// Right-clicks on the hypertext label editor open the same shell popup at the cursor.
		/// </summary>
		private void HypertextLabel_MouseUp(object sender, SysWinForms.MouseEventArgs e)
		{
			if (e.Button == SysWinForms.MouseButtons.Right)
				ShowPopup(SysWinForms.Cursor.Position);
		}

		/// <summary>
		/// ORs the pieces for the pressed kind buttons; with Errors and Warnings pressed the result
		/// is the ErrorsFilter text followed by " OR [Category] = 3". With In Active Document
		/// pressed and a moniker, the whole OR is parenthesized and ANDed with the Moniker column,
		/// single quotes doubled: Warnings only with moniker a'b gives "([Category] = 3) AND
		/// [Moniker] = 'a''b'".
		/// </summary>
		private void _btErrorsWarnings_ItemClick(object sender, ItemClickEventArgs e)
		{
			StringBuilder filterString = new StringBuilder();

			if (_btErrors.Down)
			{
				filterString.Append(ErrorsFilter);
			}
			if (_btWarnings.Down)
			{
				if (filterString.Length == 0)
				{
					filterString.Append(WarningsFilter);
				}
				else
				{
					filterString.Append(" OR ").Append(WarningsFilter);
				}
			}
			if (_btMessages.Down)
			{
				if (filterString.Length == 0)
				{
					filterString.Append(MessagesFilter);
				}
				else
				{
					filterString.Append(" OR ").Append(MessagesFilter);
				}
			}
			string moniker = _currentDocument?.Moniker;
			if (_btActiveDocument.Down && moniker != null && filterString.Length > 0)
			{
				filterString.Insert(0, '(').Insert(filterString.Length, ')')
					.Append(" AND [").Append("Moniker").Append("] = '").Append(moniker.Replace("'", "''")).Append('\'');
			}

			// An empty filter would show every row, so NoRowsFilter is used to show none.
			_gridView.ActiveFilterString = filterString.Length == 0 ? NoRowsFilter : filterString.ToString();

			UpdatePrintedItemsCount();
		}

		/// <summary>
		/// Marks the link as handled so the editor does not open it, and opens it in a new window
		/// instead.
		/// </summary>
		private void OnOpeningHyperlink(object sender, OpenHyperlinkEventArgs e)
		{
			e.Handled = true;
			MiscUtils.OpenLinkNewWindow(e.Link);
		}

		#region Document tracking

		/// <summary>
		/// Closing the current document clears it, so its count drops to zero and the filter loses
		/// its document condition.
		/// </summary>
		private void Documents_DocumentClosed(IDocument document)
		{
			if (_currentDocument == document)
			{
				_currentDocument = null;
				UpdateCurrentDocumentCount();
			}
		}

		/// <summary>
		/// Re-filters when the current document's moniker changes while the document filter is on,
		/// so the filter follows the new moniker.
		/// </summary>
		private void Documents_DocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			IDocument document = (IDocument)sender;
			if (_btActiveDocument.Down && document == _currentDocument && e.PropertyName == nameof(IDocument.Moniker))
			{
				_btErrorsWarnings_ItemClick(this, null);
			}
		}

		/// <summary>
		/// Only document windows change the current document; activating tool windows keeps the
		/// previous one.
		/// </summary>
		private void Windows_WindowActivated(IWindow window)
		{
			IDocument document = (window as IDocumentWindow)?.Document;
			if (document != null && document != _currentDocument)
			{
				_currentDocument = document;
				UpdateCurrentDocumentCount();
			}
		}

		/// <summary>
		/// Recounts the current document's rows with the same match rule as CreateTableRow, then
		/// refreshes the captions and re-applies the filter.
		/// </summary>
		private void UpdateCurrentDocumentCount()
		{
			_currentDocumentVisibleCount = 0;
			if (_dataSetErrors.Rows != null)
			{
#pragma warning disable S4158
				foreach (object o in _dataSetErrors.Rows)
				{
					IError error = (IError)((System.Data.DataRow)o).ItemArray[6];
					if (_currentDocument != null && (error.Moniker == _currentDocument.Moniker || error.ErrorProvider == _currentDocument))
						_currentDocumentVisibleCount++;
				}
#pragma warning restore S4158
			}

			UpdatePanel();

			_btErrorsWarnings_ItemClick(this, null);
		}
		#endregion

		/// <summary>
		/// Adds the reported errors straight to the table instead of queuing them, and marks the
		/// data as ready so later service events are queued.
		/// </summary>
		private void ErrorList_ForceNavigableErrorsChanged(object sender, ErrorListEventArgs e)
		{
			if (_gridControl.GridDisposing || _gridControl.IsDisposed)
				return;

			_gridView.BeginDataUpdate();
			_dataSetErrors.BeginLoadData();

			AddErrorsToGrid(e);

			_dataSetReady = true;

			_dataSetErrors.EndLoadData();
			_gridView.EndDataUpdate();

			_gridView.OptionsSelection.EnableAppearanceFocusedRow = true;

			UpdatePanel();
		}

		/// <summary>
		/// Enabling an already running timer does not restart it, so a burst of events is drained
		/// together on the next tick.
		/// </summary>
		private void ErrorsAdded(object sender, ErrorListEventArgs e)
		{
			if (_dataSetReady)
			{
				_asyncDeleteTimer.Enabled = true;
				_invokeMethods.Enqueue(
					new PendingErrorAction(this.AddErrorsToGrid, e));
			}
		}

		private void ErrorsChanged(object sender, ErrorListEventArgs e)
		{
			if (_dataSetReady)
			{
				_asyncDeleteTimer.Enabled = true;
				_invokeMethods.Enqueue(
					new PendingErrorAction(this.UpdateErrorsInGrid, e));
			}
		}

		private void ErrorsRemoved(object sender, ErrorListEventArgs e)
		{
			if (_dataSetReady)
			{
				_asyncDeleteTimer.Enabled = true;
				_invokeMethods.Enqueue(
					new PendingErrorAction(this.MarkErrorsAsInvalid, e));
			}
		}

		/// <summary>
		/// Runs every queued action in arrival order inside one data-update bracket, so the grid
		/// redraws once; it is called by the timer and directly by ClearAll and
		/// ErrorList_ForceNavigableErrorsAdded.
		/// </summary>
		private void SynchUpdateGrid(object sender, EventArgs ea)
		{
			if (_gridControl.GridDisposing || _gridControl.IsDisposed)
				return;

			_gridView.BeginDataUpdate();
			_dataSetErrors.BeginLoadData();

			while (_invokeMethods.Count > 0)
				_invokeMethods.Dequeue().Run();

			_dataSetErrors.EndLoadData();
			_gridView.EndDataUpdate();

			_asyncDeleteTimer.Stop();
			_gridView.OptionsSelection.EnableAppearanceFocusedRow = true;

			UpdatePanel();
		}

		/// <summary>
		/// Pairs a grid update method with the event args it was raised with, so it can run later
		/// on the timer tick.
		/// </summary>
		private class PendingErrorAction
		{
			private readonly Action<ErrorListEventArgs> _callback;
			private readonly ErrorListEventArgs _args;

			public PendingErrorAction(Action<ErrorListEventArgs> callback, ErrorListEventArgs args)
			{
				_callback = callback;
				_args = args;
			}

			public void Run()
			{
				_callback(_args);
			}
		}
	}
}
