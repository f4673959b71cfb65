/*
 * Presents data-comparison results in a grid built on DataEditorGridView. Row check boxes and the
 * header check box read and write an ISyncRecordsStorage taken from the bound data source, and it
 * records which source records are included or excluded. Column and row context menus are rebuilt
 * so that only customization, grouping, best-fit and comparison commands remain. Column captions
 * are reset to field names and then rewritten with each column's original data type. A static pair
 * of methods detaches a view from its GridControl and must be called strictly in
 * remove-then-restore order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.Data.VirtualDataSource;
using Devart.SytaTor.DataEditor.XtraGrid.Views.Grid;
using Devart.ComponentModel;
using Devart.SytaTor.Interfaces.Data.Controls;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor;
using Devart.Shell.Integration;

namespace Devart.SytaTor.Compare
{
	public class BaseCompareGridView : DataEditorGridView
	{
		/// <summary>
		/// The caption shows the column name on the first line and the type name below it in grey
		/// at a smaller size; for example, "Id" and "int" give
		/// "Id\r\n&lt;color=#888888&gt;&lt;size=-1&gt;int&lt;/size&gt;&lt;/color&gt;".
		/// </summary>
		public const string CaptionFormat = "{0}\r\n<color=#888888><size=-1>{1}</size></color>";
		/// <summary>
		/// Joins two names with a slash, so "A" and "B" give "A / B".
		/// </summary>
		public const string MappedColumnsCaptionFormat = "{0} / {1}";
		public const string MappedColumnsTypesCaptionFormat = "{0} / {1}";
		/// <summary>
		/// These static fields hold one detached view and its former control between
		/// RemoveViewFromControl and RestoreViewInControl, so only one view can be detached at a
		/// time across all instances.
		/// </summary>
		private static GridView _innerView;
		private static GridControl _innerControl;
		private bool _allowSearch = true;

		public BaseCompareGridView()
		{
			BorderStyle = BorderStyles.NoBorder;
			this.GridMenuItemClick += OnGridMenuItemClick;
			BestFitMaxColumnsCount = 50;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.GridMenuItemClick -= OnGridMenuItemClick;
			}
			base.Dispose(disposing);
		}
		public bool AllowSearch
		{
			get { return _allowSearch; }
			set { _allowSearch = value; }
		}

		/// <summary>
		/// Null when the data source is neither a CachedDataSource nor a VirtualDataSource; the
		/// check handlers treat null as "nothing to do". A VirtualDataSource is cast with 'as', so
		/// it also yields null if it does not implement ISyncRecordsStorage.
		/// </summary>
		protected ISyncRecordsStorage Selection
		{
			get
			{
				ISyncRecordsStorage result = null;
				CachedDataSource cachedDataSource = DataSource as CachedDataSource;
				if (cachedDataSource != null)
				{
					result = cachedDataSource.RecordsSelection;
				}
				else if (DataSource is VirtualDataSource)
				{
					result = DataSource as ISyncRecordsStorage;
				}
				return result;
			}
		}

		protected override string ViewName
		{
			get { return "BaseCompareGridView"; }
		}

		public static void RemoveViewFromControl(GridView view)
		{
			Argument.VerifyNotNull(view, "view");
			// A second remove before a restore throws, which stops the first stored view from
			// being overwritten and lost.
			if (_innerView == null && _innerControl == null)
			{
				_innerView = view;
				_innerControl = _innerView.GridControl;
				_innerControl.ViewCollection.Remove(_innerView);
				_innerView.GridControl = null;
			}
			else
				throw new InvalidOperationException(@"The method 'RestoreViewInControl' was not called.");
		}
		public static void RestoreViewInControl()
		{
			if (_innerControl == null || _innerView == null)
				throw new InvalidOperationException(@"The method 'RemoveViewFromControl' was not called.");

			// The fields are cleared in finally, so a failed Add still allows a later
			// RemoveViewFromControl call.
			try
			{
				_innerControl.ViewCollection.Add(_innerView);
			}
			finally
			{
				_innerView = null;
				_innerControl = null;
			}
		}

		public override void UpdateCheckStates(GridColumn checkColumn)
		{
			if (isDisposing || RowCount == 0)
				return;

			BaseCheckController check;

			if (!CheckColumns.TryGetValue(checkColumn, out check))
				return;

			// The controller is reset before the null-selection return, so a grid with no
			// selection storage shows the reset state rather than stale counts.
			check.Reset();
			if (Selection == null)
				return;

            check.TotalCount = Selection.TotalCount;
            check.CheckedCount = Selection.IncludedCount;
            check.UncheckedCount = Selection.ExcludedCount;

            check.UpdateState();
		}

		protected virtual void AddGridViewRowsMenuItems(GridViewMenu menu, GridHitInfo hitInfo)
		{
			String viewingCmdText = CompareSR.ViewDataInDataViewer;
			if (CanViewDiff(hitInfo.Column))
				viewingCmdText = CompareSR.ViewDiff;

			ICommand cmd = FindAndUpdateCommand("LockKeyColumns");
			DXMenuCheckItem menuItem = new DXMenuCheckItem(cmd.Text)
			{
				Checked = cmd.Checked,
				Image = ServiceManager.Images.GetImage(cmd.ImageId),
				Tag = cmd
			};
			menuItem.Click += OnKeyColumnsClick;
			// Inserting at Count places the key-column toggle after any items already in the menu,
			// in the same way as Add.
			int pos = menu.Items.Count;
			menu.Items.Insert(pos, menuItem);

			DXMenuItem viewDataItem = new DXMenuItem(viewingCmdText)
			{
				Image = ServiceManager.Images.GetImage(910),
				BeginGroup = true,
			};
			viewDataItem.Click += OnViewDataClick;
			menu.Items.Add(viewDataItem);

			// Search is offered only when searching is allowed and the shell runs standalone.
			if (AllowSearch && ServiceManager.Shell.IdeType == IdeType.Standalone)
			{
				DXMenuItem menuSearch = new DXMenuItem(SR.FindCmdText)
				{
					Image = ServiceManager.Images.GetImage(11)
				};
				menuSearch.Click += OnSearchClick;
				menu.Items.Add(menuSearch);
			}

			cmd = FindAndUpdateCommand("DataCompareResultVisibleColumns");
			DXMenuItem customizeItem = new DXMenuItem
			{
				Image = ServiceManager.Images.GetImage(cmd.ImageId),
				Tag = GridStringId.MenuColumnColumnCustomization
			};
			customizeItem.Click += OnCustomizeItemClick;
			// Index 0 puts the column-customization item at the top of the row menu, as CreateMenu
			// does for column menus.
			menu.Items.Insert(0, customizeItem);
		}

		protected virtual bool CanViewDiff(GridColumn column)
		{
			return false;
		}
		
		protected override BaseGridController CreateDataController()
		{
			BaseGridController controller = base.CreateDataController();
			// Only the default currency controller is replaced; CompareDataController reports a
			// maximum visible-index count of zero.
			if (controller is CurrencyDataController)
				controller = new CompareDataController();

			return controller;
		}

		protected override bool DoShowGridMenu(GridMenuEventArgs e)
		{
            var menu = e.Menu;
			// With no menu, base.DoShowGridMenu is never called and false is returned.
			if (menu == null)
				return false;

			menu = CreateMenu(e, menu);
			SetupMenu(e, menu);

			e.Menu = menu;
			return base.DoShowGridMenu(e);
		}

        protected ICommand FindAndUpdateCommand(string commandName)
        {
            ICommand cmd = ServiceManager.Commands.FindCommand(commandName, "DocumentCompare");
            if (cmd != null)
                ServiceManager.Commands.UpdateCommand(cmd, null);
            return cmd;
        }

		protected override void OnCheckControllerToggle(BaseCheckController activeCheck)
		{
			if (activeCheck != null)
			{
				if (Selection == null)
					return;
				HeaderCheckController headerCheckController = (HeaderCheckController)activeCheck;

				if (headerCheckController.ObjectState == ObjectState.Disabled)
					return;
				CheckState newState = headerCheckController.State;
				// Clicking toggles Checked or Indeterminate to Unchecked and Unchecked to Checked;
				// a partly checked header therefore clears everything.
				headerCheckController.State = (newState == CheckState.Checked || newState == CheckState.Indeterminate)
					? CheckState.Unchecked
					: CheckState.Checked;

				// A single flag on the storage includes or excludes every record, instead of
				// visiting each row.
				if (headerCheckController.State == CheckState.Checked)
					Selection.AllIncluded = true;
				else if (headerCheckController.State == CheckState.Unchecked)
					Selection.AllExcluded = true;

				// The order matters: counts are reread from the storage, then the header is
				// redrawn and the data refreshed before listeners are told.
				UpdateCheckStates(activeCheck.Column);
				activeCheck.UpdateState();
				RefreshData();
				OnGroupCheckToggled(activeCheck.Column, headerCheckController.State == CheckState.Checked);
			}
		}

		protected override void OnColumnWidthChanged(GridColumn column)
		{
			// A manual width change turns off automatic best fit, so the user's width is not
			// overwritten later.
			EnableBestFitColumns = false;
			base.OnColumnWidthChanged(column);
		}

		protected override void OnPopulateColumns()
		{
			// Best fit samples only 10 rows while columns populate; OnGridMenuItemClick sets this
			// to -1 when the user picks Best Fit.
			BestFitMaxRowCount = 10;
			EnableBestFitColumns = true;
			base.OnPopulateColumns();

			// SetupColumns resets captions to field names, so SetupColumnCaptions must run after
			// it or its type captions would be replaced.
			SetupColumns();
			FocusedRowHandle = DataController.CurrentControllerRow;
			SetupColumnCaptions();
		}
		protected override void SetCellCheckState(GridColumn column, int rowHandle, CheckState state, CheckEdit checkEdit)
		{
			if (Selection == null)
				return;

			// Selection is keyed by list-source index, not row handle, so it stays valid when rows
			// are sorted or filtered.
			int listSourceRow = DataController.GetListSourceRowIndex(rowHandle);
			bool stateChanged = false;
			// Only real changes are applied, and Indeterminate is ignored, so CheckChanged fires
			// only when a record's inclusion flips.
			if (state == CheckState.Checked && Selection.IsRecordExcluded(listSourceRow))
			{
				Selection.IncludeRecord(listSourceRow);
				stateChanged = true;
			}
			else if (state == CheckState.Unchecked && !Selection.IsRecordExcluded(listSourceRow))
			{
				Selection.ExcludeRecord(listSourceRow);
				stateChanged = true;
			}

			if (stateChanged)
				OnCheckChanged(new CheckChangedEventArgs(column, rowHandle, listSourceRow, state));
		}

		private GridViewMenu CreateMenu(GridMenuEventArgs e, GridViewMenu menu)
		{
			if (e.MenuType == GridMenuType.Row)
			{
				GridHitInfo hitInfo = CalcHitInfo(e.Point);
				if (hitInfo != null)
				{
					// A hit on a row builds a fresh column menu for the clicked column instead of
					// the default row menu.
					menu = new GridViewColumnMenu(this);
					menu.Init(hitInfo.Column);
					AddGridViewRowsMenuItems(menu, hitInfo);
				}
			}
			else if (e.MenuType == GridMenuType.Column)
			{
				var customizeItem = new DXMenuItem
				{
					Image = GridMenuImages.Column.Images[5],
					BeginGroup = false
				};
				customizeItem.Click += OnCustomizeItemClick;
				customizeItem.Tag = GridStringId.MenuColumnColumnCustomization;
				menu.Items.Insert(0, customizeItem);
			}
			return menu;
		}
		private bool CanGroup(GridColumn column)
		{
			// Columns captioned "stub" and byte-array columns cannot be grouped.
			return column.Caption != "stub" && column.ColumnType != typeof(byte[]);
		}
		private void OnGridMenuItemClick(object sender, GridMenuItemClickEventArgs e)
		{
			GridStringId id;
			object tag = e.DXMenuItem.Tag;
			if (tag is GridStringId)
			{
				id = (GridStringId) tag;
				if (id == GridStringId.MenuColumnBestFit)
					BestFitMaxRowCount = -1;
			}
		}

		private void OnSearchClick(object sender, EventArgs e)
		{
			ICommand findCommand = ServiceManager.Commands.FindCommand("Find", "Standard");
			ServiceManager.Commands.InvokeCommand(findCommand, this);
		}

		private void OnViewDataClick(object sender, EventArgs e)
		{
			ServiceManager.GetService<IDataViewService>().ShowDataViewer();
			((DXMenuItem)sender).Click -= OnViewDataClick;
		}

		private void OnKeyColumnsClick(object sender, EventArgs e)
		{
			ICommand command = (ICommand)((DXMenuCheckItem)sender).Tag;
			// The command comes from the item's Tag, set in AddGridViewRowsMenuItems, and runs
			// with a null context.
			ServiceManager.Commands.InvokeCommand(command, null);
		}
		private void OnCustomizeItemClick(object sender, EventArgs e)
		{
			ColumnsCustomization();
		}
		private void SetupMenu(GridMenuEventArgs e, GridViewMenu menu)
		{
			// Only items tagged with GridStringId are filtered; command items tagged with ICommand
			// or untagged items stay in the menu.
			for (int i = 0; i < menu.Items.Count; i++)
			{
				GridStringId id;
				object tag = menu.Items[i].Tag;
				if (tag is GridStringId)
				{
					id = (GridStringId)tag;
					switch (id)
					{
						case GridStringId.MenuColumnColumnCustomization:
							continue;
						case GridStringId.MenuColumnGroup:
							// The Group item stays visible but is disabled for columns that
							// CanGroup rejects.
							menu.Items[i].Enabled = CanGroup(e.HitInfo.Column);
							continue;
						case GridStringId.MenuColumnBestFit:
							// Inside this case the id is always MenuColumnBestFit, so the
							// comparison is false and Best Fit never starts a group.
							menu.Items[i].BeginGroup = id == GridStringId.MenuColumnGroup;
							continue;
					}
					// Decrementing i after the removal makes the loop examine the item that has
					// moved into the freed slot.
					menu.Items.RemoveAt(i--);
				}
			}
		}
		private void SetupColumnCaptions()
		{
			int index = 0;
			CachedDataSource cachedDataSource = DataSource as CachedDataSource;
			if (cachedDataSource != null)
			{
				PropertyDescriptorCollection schema = cachedDataSource.GetItemProperties(null);
				// Descriptors are paired with columns by position, so the schema and Columns must
				// share the same order and the columns must number at least as many as the
				// descriptors.
				foreach (CachedPropertyDescriptor desc in schema)
				{
					Columns[index++].Caption = String.Format(CaptionFormat, desc.Name, desc.OriginalColumnDataTypeName);
				}
			}
		}
		private void SetupColumns()
		{
			if (GridControl == null)
				return;
			for (int i = 0; i < Columns.Count; i++)
			{
				GridColumn column = Columns[i];
				IRepositoryItemLobEdit lobEdit = column.ColumnEdit as IRepositoryItemLobEdit;
				// Large-object editors have their icon turned off in this grid.
				if (lobEdit != null && lobEdit.DisplayIcon)
					lobEdit.DisplayIcon = false;
				IDataColumnInfo info = column as IDataColumnInfo;
				// Any caption that differs from the field name is reset to the field name before
				// type captions are applied.
				if (info != null && !string.IsNullOrEmpty(info.Caption) && info.Caption != info.FieldName)
					column.Caption = info.FieldName;
			}
		}

		internal sealed class CompareDataController : CurrencyDataController
		{
			protected override VisibleIndexCollection CreateVisibleIndexCollection()
			{
				// Replaces the default visible-index collection with one whose GetMaxCount returns
				// zero.
				return new EmptyVisibleIndexCollection(this);
			}

			public CompareDataController()
			{
			}

			private sealed class EmptyVisibleIndexCollection : DataControllerVisibleIndexCollection
			{
				internal EmptyVisibleIndexCollection(DataController dataController) : base(dataController)
				{
				}

				protected override int GetMaxCount()
				{
					return 0;
				}
			}
		}
	}
}
