/*
 * Builds a search tool window with two parts. The top row holds the search panel and an option
 * row: options menu, group toggle, object-type, database and connection pickers, CSV export and
 * logo. Below it, results sit above result details. All search work goes to a PscSearchController
 * that is built with this window. The controller's Settings are the shared state: option check
 * items write into it, its PropertyChanged event updates menu visibility, and UpdateViews and
 * UpdateBottomControls read it back to enable controls. A connection change goes from the combo
 * box through the ConnectionSupport setter into ConnectObject, which wraps the controller call in
 * the counted BeginWait/EndWait pair.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.SytaTor.Common;
using Devart.SytaTor.Controls;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Resources;
using Devart.SytaTor.SqlSearch;
using Devart.SytaTor.SqlSearch.Common;
using Devart.SytaTor.SqlSearch.View;
using SqlSearchControls;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.Drawing;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Drawing;
using Devart.Windows.Forms.Utils;
using Devart.Windows.Forms.XtraBars;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.SqlSearch
{
	/// <summary>
	/// Abstract, so it is used through a derived type that passes a provider key to the
	/// constructor.
	/// </summary>
	public abstract class SqlSearchToolWindow : ToolWindowControl
	{
		private readonly IContainer components;

		/// <summary>
		/// Owns search state and settings; created once in the constructor with this window as its
		/// view and disposed in Dispose.
		/// </summary>
		private readonly PscSearchController searchController;

		private readonly DTableLayoutPanel _tlpConfig;

		/// <summary>
		/// Holds the overlay opened when the wait count leaves zero; passed by ref to Close when
		/// the count returns to zero.
		/// </summary>
		private WaitOverlayControlHandle _waitOverlay;

		private readonly CheckDatabasesControlEdit _cbDatabase;

		private readonly WindowsFormsEditObjectSearchMode _cbObjectsType;

		private readonly DropDownButton _btOptions;

		private readonly TransparentButton _btGroupFilter;

		private readonly DLabelControl _lbError;

		private readonly DBarCheckItem _barButtonMatchCase;

		private readonly DBarCheckItem _barButtonMatchWholeWord;

		private readonly DBarCheckItem _barButtonUseWildCards;

		private readonly DBarCheckItem _searhInComments;

		protected DPictureBox pbLogo;

		private readonly ConnectionComboBox _cbConnection;

		private IDataConnectionSupport _connectionSupport;

		/// <summary>
		/// Number of BeginWait calls not yet matched by EndWait; IsWaiting reports whether it is
		/// above zero.
		/// </summary>
		private int waitingIdex;

		private readonly BitmapBarManager _barManager;

		private readonly DSimpleButton _btExportToCsv;

		private SearchPanelView _searchPanelView;

		private SearchResultView _searchResultView;

		private SearchResultDetailsView _searchResultDetailsView;

		internal ObjectsTypeView ObjectsTypeView
		{
			get
			{
				return _cbObjectsType.ObjectsTypeView;
			}
		}

		internal DatabasesView DatabasesView
		{
			get
			{
				return _cbDatabase.DatabasesView;
			}
		}

		internal TablesView TablesView
		{
			get
			{
				return _cbObjectsType.TablesView;
			}
		}

		internal SearchPanelView SearchPanelView
		{
			get
			{
				return _searchPanelView;
			}
			private set
			{
				_searchPanelView = value;
			}
		}

		internal SearchResultView SearchResultView
		{
			get
			{
				return _searchResultView;
			}
			private set
			{
				_searchResultView = value;
			}
		}

		internal SearchResultDetailsView SearchResultDetailsView
		{
			get
			{
				return _searchResultDetailsView;
			}
			private set
			{
				_searchResultDetailsView = value;
			}
		}

		public IDataConnectionSupport ConnectionSupport
		{
			get
			{
				return _connectionSupport;
			}
			set
			{
				// Only a different instance starts ConnectObject, so assigning the current one
				// does nothing. The field is not set here: ConnectObject stores it only after the
				// controller accepts the connection. The returned task is not awaited, so the
				// setter returns before the switch finishes.
				if (_connectionSupport != value)
				{
					ConnectObject(value);
				}
			}
		}

		public SqlSearchToolWindow(string provider)
		{
			string databasesTitle = SqlSearchSR.Databases;
			// The provider key selects the service container. If the container registers an
			// ISearchResultItemProvider, that provider supplies the databases title used in the
			// database tooltip and in Configure. It is also installed as the display-name source
			// for result attributes.
			IIocContainer container = ServiceManager.GetContainer(provider);
			if (container.IsRegistered<ISearchResultItemProvider>())
			{
				databasesTitle = container.Resolve<ISearchResultItemProvider>().GetPropertyDisplayName("SqlSearchColumnDatabases");
				SearchResultDisplayNameAttribute.SetProvider(container.Resolve<ISearchResultItemProvider>());
			}
			components = new Container();
			_cbObjectsType = new WindowsFormsEditObjectSearchMode
			{
				Name = "edCheckObjectsTypeControl",
				ToolTip = SqlSearchSR.ChooseObjectTypesForSearchTooltip
			};
			_cbObjectsType.QueryAllowPopup += _cbObjectsType_CheckPopupAllowed;
			_cbDatabase = new CheckDatabasesControlEdit
			{
				Name = "edCheckDatabasesControl",
				ToolTip = string.Format(DbStringsRes.ChooseDatabaseForSearchTooltipTemplate, databasesTitle)
			};
			_cbDatabase.CheckPopupAllowed += _cbObjectsType_CheckPopupAllowed;
			_cbConnection = new ConnectionComboBox
			{
				Name = "cbConnection",
				Provider = provider,
				ForceRefresh = true,
				ToolTip = DbStringsRes.ChooseConnectionForSearchTooltip
			};
			// Picking another connection goes through this handler into the ConnectionSupport
			// setter.
			_cbConnection.EditValueChanging += CbConnection_EditValueChanging;
			_cbConnection.InitializeConnections();
			_searchPanelView = new SearchPanelView
			{
				Name = "searchPanelView"
			};
			_searchResultView = new SearchResultView
			{
				Dock = DockStyle.Fill,
				Margin = Paddings.DefaultMargin,
				Name = "searchResultView"
			};
			_searchResultDetailsView = new SearchResultDetailsView
			{
				Dock = DockStyle.Fill,
				Margin = Paddings.DefaultMargin,
				Name = "sqlViewer"
			};
			// The controller gets the container and this window. Settings is read below for the
			// initial option states, after Configure has run.
			searchController = new PscSearchController(container, this);
			searchController.Configure(databasesTitle);
			searchController.Settings.PropertyChanged += Settings_PropertyChanged;
			pbLogo = new DPictureBox
			{
				Cursor = Cursors.Hand,
				Name = "pbLogo",
				Visible = false
			};
			pbLogo.Click += PbLogo_Click;
			// MatchCase gets its state before its handler is attached. The other three options are
			// set near the end of the constructor, after their handlers are hooked, so those
			// assignments can pass through the handlers back into Settings.
			_barButtonMatchCase = new DBarCheckItem
			{
				Caption = CommonServicesSR.SqlSearchOptionMatchCase,
				Checked = searchController.Settings.MatchCase,
				Name = "chkMatchCase",
				PaintStyle = BarItemPaintStyle.CaptionGlyph
			};
			_barButtonMatchCase.CheckedChanged += ChkMatchCase_CheckedChanged;
			_barButtonMatchWholeWord = new DBarCheckItem
			{
				Caption = CommonServicesSR.SqlSearchOptionMatchWholeWord,
				Name = "chkMatchWholeWord",
				PaintStyle = BarItemPaintStyle.CaptionGlyph
			};
			_barButtonMatchWholeWord.CheckedChanged += ChkMatchWholeWord_CheckedChanged;
			_barButtonUseWildCards = new DBarCheckItem
			{
				Caption = CommonServicesSR.SqlSearchOptionUseWildCards,
				PaintStyle = BarItemPaintStyle.CaptionGlyph,
				Name = "chkUseWildCards"
			};
			_barButtonUseWildCards.CheckedChanged += BarButtonUseWildCards_CheckedChanged;
			_searhInComments = new DBarCheckItem
			{
				Caption = CommonServicesSR.SqlSearchOptionSearchInComments,
				PaintStyle = BarItemPaintStyle.CaptionGlyph,
				Name = "chkSearchInComments"
			};
			_searhInComments.CheckedChanged += SearhInComments_CheckedChanged;
			_barManager = new BitmapBarManager(components)
			{
				Form = this
			};
			// All four option items are registered with the bar manager and linked into the one
			// popup menu that the options drop-down button opens.
			_barManager.Items.AddRange(new BarItem[4] { _barButtonMatchCase, _barButtonMatchWholeWord, _barButtonUseWildCards, _searhInComments });
			_barManager.MaxItemId = 2;
			DPopupMenu dPopupMenu = new DPopupMenu(_barManager);
			dPopupMenu.ItemLinks.Add(_barButtonMatchCase);
			dPopupMenu.ItemLinks.Add(_barButtonMatchWholeWord);
			dPopupMenu.ItemLinks.Add(_barButtonUseWildCards);
			dPopupMenu.ItemLinks.Add(_searhInComments);
			_btOptions = new DropDownButton
			{
				ActAsDropDown = true,
				Anchor = AnchorStyles.None,
				AutoSize = true,
				DropDownArrowStyle = DropDownArrowStyle.Hide,
				DropDownControl = dPopupMenu,
				ImageIndex = ServiceManager.Images.GetImageIndex(18),
				ImageList = ServiceManager.Images.ImageList,
				Margin = Paddings.DefaultMargin,
				Name = "btOptions",
				ToolTip = CommonServicesSR.FindOptions
			};
			_barManager.SetPopupContextMenu(_btOptions, dPopupMenu);
			_lbError = new DLabelControl
			{
				Image = new ImageDescriptor(20),
				Name = "lbError",
				Visible = false
			};
			_btGroupFilter = new TransparentButton
			{
				Anchor = AnchorStyles.None,
				AutoSize = true,
				ImageIndex = ServiceManager.Images.GetImageIndex(2502),
				ImageList = ServiceManager.Images.ImageList,
				Margin = Paddings.DefaultMargin,
				Name = "btGroupFilter",
				ToolTip = CommonServicesSR.SqlSearchGroupByTooltip
			};
			_btGroupFilter.Click += BtGroupFilter_Click;
			_tlpConfig = new DTableLayoutPanel
			{
				Name = "tlpConfig"
			};
			_btExportToCsv = new DSimpleButton
			{
				Name = "btExportToCsv",
				Text = ExecutionHistoryRes.ExecutionHistoryView_btExportToCsv_Text,
				ToolTip = new ToolTipModel(SqlSearchSR.ExportResultsToCSV)
			};
			_btExportToCsv.ImageOptions.ImageList = ServiceManager.Images.ImageList;
			_btExportToCsv.ImageOptions.ImageIndex = ServiceManager.Images.GetImageIndex(4001);
			_tlpConfig.SuspendLayout();
			// Seven columns, one per control added below. Columns 2, 3 and 4 (object types,
			// databases, connection) each take 33 percent of the width left over; the other four
			// get the helper's default style.
			_tlpConfig.InitColumnStyles(7, (2, new ColumnStyle(SizeType.Percent, 33f)), (3, new ColumnStyle(SizeType.Percent, 33f)), (4, new ColumnStyle(SizeType.Percent, 33f)));
			_tlpConfig.InitRowStyles(1);
			_tlpConfig.Controls.Add(_btOptions, 0, 0);
			_tlpConfig.Controls.Add(_btGroupFilter, 1, 0);
			_tlpConfig.Controls.Add(_cbObjectsType, 2, 0);
			_tlpConfig.Controls.Add(_cbDatabase, 3, 0);
			_tlpConfig.Controls.Add(_cbConnection, 4, 0);
			_tlpConfig.Controls.Add(_btExportToCsv, 5, 0);
			_tlpConfig.Controls.Add(Paddings.Stick(pbLogo, AnchorStyles.Top | AnchorStyles.Bottom), 6, 0);
			_tlpConfig.ResumeLayout(performLayout: false);
			// Top split: the search panel on the left is fixed at its own width plus 80 pixels and
			// may not shrink below its own width. The option row on the right may not shrink below
			// its preferred width. The height fits the taller of the two.
			SplitContainerControl splitContainerControl = new SplitContainerControl
			{
				Name = "topSplitContainer",
				FixedPanel = SplitFixedPanel.Panel1,
				Dock = DockStyle.Fill,
				SplitterPosition = _searchPanelView.Width + 80,
				Margin = Paddings.DefaultMargin
			};
			splitContainerControl.SuspendLayout();
			splitContainerControl.Panel1.MinSize = _searchPanelView.Width;
			splitContainerControl.Panel2.MinSize = _tlpConfig.PreferredSize.Width;
			splitContainerControl.Panel1.Controls.Add(_searchPanelView);
			splitContainerControl.Panel2.Controls.Add(_tlpConfig);
			splitContainerControl.Height = Math.Max(_searchPanelView.Height, _tlpConfig.PreferredSize.Height);
			splitContainerControl.ResumeLayout(performLayout: false);
			// Results sit above details, split 360 pixels from the top, with each pane at least
			// 200 pixels high; the details pane is the one that collapses.
			SplitContainerControl splitContainerControl2 = new SplitContainerControl
			{
				CollapsePanel = SplitCollapsePanel.Panel2,
				Name = "mainSplitContainer",
				FixedPanel = SplitFixedPanel.Panel1,
				Dock = DockStyle.Fill,
				Horizontal = false,
				SplitterPosition = 360,
				Margin = Paddings.DefaultMargin,
				Padding = Paddings.DefaultPadding
			};
			splitContainerControl2.SuspendLayout();
			splitContainerControl2.Panel1.MinSize = 200;
			splitContainerControl2.Panel2.MinSize = 200;
			splitContainerControl2.Panel1.Controls.Add(_searchResultView);
			splitContainerControl2.Panel2.Controls.Add(_searchResultDetailsView);
			splitContainerControl2.ResumeLayout(performLayout: false);
			DTableLayoutPanel dTableLayoutPanel = new DTableLayoutPanel
			{
				Name = "tlpViewPort"
			};
			dTableLayoutPanel.SuspendLayout();
			// One full-width column. Row 1 (results and details) takes all the remaining height,
			// and row 0 keeps the height of the top split.
			dTableLayoutPanel.InitColumnStyles(1, (0, new ColumnStyle(SizeType.Percent, 100f)));
			dTableLayoutPanel.InitRowStyles(2, (1, new RowStyle(SizeType.Percent, 100f)));
			dTableLayoutPanel.Controls.Add(Paddings.Stick(splitContainerControl, AnchorStyles.Bottom), 0, 0);
			dTableLayoutPanel.Controls.Add(Paddings.Stick(splitContainerControl2, AnchorStyles.Top), 0, 1);
			dTableLayoutPanel.ResumeLayout();
			Controls.Add(dTableLayoutPanel);
			base.Name = "SqlSearchToolWindow";
			base.Padding = System.Windows.Forms.Padding.Empty;
			// The search panel's Enabled follows its model's SearchAllowed;
			// DataSourceUpdateMode.Never keeps the control from writing back to the model.
			_searchPanelView.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", _searchPanelView.Model, "SearchAllowed", formattingEnabled: false, DataSourceUpdateMode.Never));
			_barButtonMatchWholeWord.Checked = searchController.Settings.MatchWholeWord;
			_barButtonUseWildCards.Checked = searchController.Settings.UseWildCards;
			_searhInComments.Checked = searchController.Settings.SearchInComments;
			_btGroupFilter.Pushed = searchController.GetResultGroupFilter().UseGroup;
			_btExportToCsv.Click += ExportCsv_Click;
			// Applies the current object search mode to the type picker and refreshes the export
			// button.
			UpdateObjectsTypeContainer();
		}

		internal bool IsWaiting()
		{
			return waitingIdex > 0;
		}

		/// <summary>
		/// async void, so callers cannot await the call or see its exceptions. Search controls stay
		/// in the disabled state for the whole call and are released in finally, even after the
		/// early return.
		/// </summary>
		public async void InitializeSearch(ObjectSearchMode mode, IDataConnectionSupport connection, string database)
		{
			searchController.SetControlsDisableSearch();
			try
			{
				// With no connection passed, sameConnection is true only when a connection is
				// already set; otherwise it tests whether the passed one is the current one.
				bool sameConnection = connection == null ? ConnectionSupport != null : connection == ConnectionSupport;
				bool sameDatabase = searchController.GetSettingsDatabase() == database;
				if (!sameDatabase)
				{
					searchController.SetSettingsDatabase(database);
				}
				// A null connection skips connecting. A rejected connection ends the call, leaving
				// the search mode unchanged but the database setting already updated.
				if (connection != null && !await ConnectObject(connection))
				{
					return;
				}
				searchController.SetObjectSearchMode(mode);
				// The data model is narrowed to the requested database only when all four hold:
				// the connection did not change, the database differs from the earlier one, the
				// name is non-empty, and the setting still holds it. Example: same connection,
				// earlier database A, request B: the setting becomes B, the model gets [B] and the
				// pickers refresh.
				if (!string.IsNullOrEmpty(database) && !sameDatabase && sameConnection && string.Equals(searchController.GetSettingsDatabase(), database))
				{
					searchController.GetDataModel()?.SetValues(new List<string> { database });
					GetDatabasesType();
				}
			}
			finally
			{
				searchController.ResumeControlsDisableSearch();
			}
		}

		public void UpdateObjectsTypeContainer()
		{
			// In Simple mode the picker chooses objects; in other modes it chooses object types.
			// EditValue is reset to the display text so the shown text matches the new view.
			_cbObjectsType.ToolTip = ((searchController.Settings.ObjectSearchMode == ObjectSearchMode.Simple) ? SqlSearchSR.ChooseObjectsForSearchTooltip : SqlSearchSR.ChooseObjectTypesForSearchTooltip);
			_cbObjectsType.ChangeTypeView(searchController.Settings.ObjectSearchMode);
			_cbObjectsType.EditValue = _cbObjectsType.CurrentDisplayText;
			UpdateBtExportToCsv();
		}

		public void UpdateViews()
		{
			SearchPanelView.UpdateDataSource();
			SearchPanelView.UpdateButtonsState();
			_btGroupFilter.Pushed = searchController.GetResultGroupFilter().UseGroup;
			// The options button, group toggle, connection, database and type pickers are enabled
			// only while no search is processing.
			_btOptions.Enabled = (_btGroupFilter.Enabled = (_cbConnection.Enabled = !searchController.Settings.SearchProcessing));
			_cbDatabase.Enabled = (_cbObjectsType.Enabled = _btOptions.Enabled);
			UpdateBtExportToCsv();
		}

		public override void OnToolWindowActivated()
		{
			base.OnToolWindowActivated();
			searchController.FocusSearch();
		}

		protected override bool OnToolWindowClosing()
		{
			// Cancels any running search before the base class decides whether the window may
			// close.
			searchController.Cancel();
			return base.OnToolWindowClosing();
		}

		protected override void Dispose(bool disposing)
		{
			// Runs once, on explicit disposal. It unhooks the popup handlers and disposes the
			// controller and pickers; components also owns the bar manager.
			if (disposing && !base.IsDisposed)
			{
				searchController.Dispose();
				if (_cbObjectsType != null)
				{
					_cbObjectsType.QueryAllowPopup -= _cbObjectsType_CheckPopupAllowed;
					_cbObjectsType.Dispose();
				}
				if (_cbDatabase != null)
				{
					_cbDatabase.CheckPopupAllowed -= _cbObjectsType_CheckPopupAllowed;
					_cbDatabase.Dispose();
				}
				if (_btExportToCsv != null)
				{
					_btExportToCsv.Click -= ExportCsv_Click;
				}
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private async Task<bool> ConnectObject(IDataConnectionSupport newConnectionSupport)
		{
			// The wait covers only the controller call, and EndWait runs in finally even when
			// SetConnection fails or throws. After a rejection the earlier ConnectionSupport stays
			// in place and false is returned.
			BeginWait();
			try
			{
				if (!(await searchController.SetConnection(newConnectionSupport)))
				{
					return false;
				}
			}
			finally
			{
				EndWait();
			}
			// Only after the controller accepts the connection are the field, the connection list,
			// the option row and the pickers updated.
			_connectionSupport = newConnectionSupport;
			_cbConnection.InitializeConnections();
			UpdateBottomControls();
			GetDatabasesType();
			return true;
		}

		private void UpdateBottomControls()
		{
			// A non-empty state error message shows the error label, with the message as its
			// tooltip, and disables the option controls. Export also needs CanExportToCsv. Each
			// view is then told it is ready.
			bool flag = !string.IsNullOrEmpty(searchController.GetStateErrorMessage());
			_lbError.ToolTip = searchController.GetStateErrorMessage();
			_lbError.Visible = flag;
			_btOptions.Enabled = (_cbDatabase.Enabled = (_cbObjectsType.Enabled = !flag));
			_btGroupFilter.Enabled = !flag;
			_btExportToCsv.Enabled = !flag && searchController.GetResultGroupFilter().CanExportToCsv;
			ObjectsTypeView.OnReady();
			TablesView.OnReady();
			SearchPanelView.UpdateDataSource();
			SearchResultDetailsView.OnReady();
			SearchResultView.OnReady(false);
		}

		/// <summary>
		/// Copies the controller state into the three pickers. The connection tooltip shows the
		/// selected connection's Name, or the prompt text when none is selected.
		/// </summary>
		private void GetDatabasesType()
		{
			_cbObjectsType.EditValue = _cbObjectsType.CurrentDisplayText;
			_cbDatabase.EditValue = searchController.GetDataModel().Text;
			_cbConnection.EditValue = _connectionSupport;
			_cbConnection.ToolTip = ((_cbConnection.EditValue is IDataConnectionSupport dataConnectionSupport) ? dataConnectionSupport.Name : DbStringsRes.ChooseConnectionForSearchTooltip);
		}

		/// <summary>
		/// Decrements first, so only the call that brings the count to zero ends the result view's
		/// wait, closes the overlay and enables the option row. Example: after two BeginWait calls
		/// the count is 2; the first EndWait leaves 1 and keeps the overlay, the second leaves 0
		/// and closes it.
		/// </summary>
		public void EndWait()
		{
			if (--waitingIdex == 0)
			{
				SearchResultView.EndWait();
				WaitOverlayControl.Close(ref _waitOverlay);
				_tlpConfig.Enabled = true;
			}
		}

		/// <summary>
		/// Post-increment: only the call made at count zero starts the result view's wait, disables
		/// the option row and shows the overlay; nested calls only add to the count.
		/// </summary>
		public void BeginWait()
		{
			if (waitingIdex++ == 0)
			{
				SearchResultView.BeginWait();
				_tlpConfig.Enabled = false;
				_waitOverlay = WaitOverlayControl.Show(this);
			}
		}

		public void UpdateTypeList()
		{
			// Refreshes the tables view and its object notification, then resets the type picker
			// text to match.
			TablesView.UpdateControls();
			TablesView.NotifyObjectsChanged(false);
			TablesView.OnLeave();
			_cbObjectsType.EditValue = _cbObjectsType.CurrentDisplayText;
		}

		private void CbConnection_EditValueChanging(object sender, ChangingEventArgs e)
		{
			// Does nothing if the change was already cancelled. Otherwise it clears the database
			// setting before switching, so the new connection starts with no database chosen.
			if (!e.Cancel)
			{
				searchController.SetSettingsDatabase(null);
				ConnectionSupport = (e.NewValue as IDataConnectionSupport);
			}
		}

		private void PbLogo_Click(object sender, EventArgs e)
		{
			// Opens an external page in a new window; the logo starts hidden.
			MiscUtils.OpenLinkNewWindow("https://www.toolmaker.example", "Logo");
		}

		private void BtGroupFilter_Click(object sender, EventArgs e)
		{
			// Flips the push state and copies it into the result group filter. The tooltip then
			// names what the next click does: the no-group text while grouping is on, the group-by
			// text while it is off.
			_btGroupFilter.Pushed = !_btGroupFilter.Pushed;
			searchController.GetResultGroupFilter().UseGroup = _btGroupFilter.Pushed;
			_btGroupFilter.ToolTip = (searchController.GetResultGroupFilter().UseGroup ? CommonServicesSR.SqlSearchNoGroupTooltip : CommonServicesSR.SqlSearchGroupByTooltip);
		}

		private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Runs on every settings change. The comments option is hidden in Simple search mode
			// and shown in the other modes.
			_searhInComments.Visibility = ((searchController.GetObjectSearchMode() == ObjectSearchMode.Simple) ? BarItemVisibility.Never : BarItemVisibility.Always);
		}

		private void ChkMatchCase_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			// Each option item writes its checked state straight into the matching controller
			// setting.
			searchController.Settings.MatchCase = _barButtonMatchCase.Checked;
		}

		private void ChkMatchWholeWord_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			searchController.Settings.MatchWholeWord = _barButtonMatchWholeWord.Checked;
		}

		private void BarButtonUseWildCards_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			searchController.Settings.UseWildCards = _barButtonUseWildCards.Checked;
		}

		private void SearhInComments_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			searchController.Settings.SearchInComments = _searhInComments.Checked;
		}

		/// <summary>
		/// Shared by the popup checks of both pickers. Whether the popup may open comes from the
		/// controller's ShowDatabases, and Result is set only once that completes; the pickers are
		/// then refreshed from the controller.
		/// </summary>
		private async void _cbObjectsType_CheckPopupAllowed(object sender, ResultEventArgs<bool> e)
		{
			ResultEventArgs<bool> args = e;
			args.Result = await searchController.ShowDatabases();
			GetDatabasesType();
		}

		private void ExportCsv_Click(object sender, EventArgs e)
		{
			// The group filter performs the export of the current results.
			searchController.GetResultGroupFilter().ExportToCsv();
		}

		private void UpdateBtExportToCsv()
		{
			// Export is enabled only when no search is processing and the group filter reports
			// results that can be exported.
			_btExportToCsv.Enabled = !searchController.Settings.SearchProcessing && searchController.GetResultGroupFilter().CanExportToCsv;
		}
	}
}
