/*
 * Backs the data-comparison wizard page that lists table mappings in a grid, adding a
 * comparison-key column, column-mapping and include editors, and WHERE-filter and custom-query
 * commands to the inherited mapping page. Each grid row holds the row's comparison object, which
 * the key, columns and include cells all reach. The page controller resolved in
 * InitializeComponent owns load and save of state, and this page forwards those calls to it. The
 * toolbar and popup commands either edit the selected rows directly or raise the page's public
 * events for outside handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;

using Devart.Windows.Forms.XtraBars;

using Devart.Controls;
using Devart;
using Devart.SytaTor;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Wizards
{
	/// <summary>
	/// Rows are filled by FillNewRow and read back through the include cell, so the grid stays a
	/// view over the comparison objects rather than a copy of them.
	/// </summary>
	public class DataComparisonMappingPage: DatabaseComparisonMappingPage
	{
		public const string ColumnKeys = "columnKeys";
		private DataComparisonRepositoryItemColumnsEdit m_repositoryItemColumnsEdit;

		private DataComparisonRepositoryItemIncludeEdit m_repositoryItemIncludeEdit;
		private DataComparisonMappingPageController m_pageController;
		
		private DataColumn columnKeys;
		private DBarButtonItem tbCustomQuery;
		private DBarButtonItem biClearWhereFilter;
		private DBarButtonItem tbWhereFilter;
		private DataComparisonRepositoryItemKeyEdit m_repositoryItemKeysEdit;
		public event EventHandler CustomQueryClick;

		public event EventHandler ClearWhereFilterClick;

		public event EventHandler WhereFilterClick;

		/// <summary>
		/// The edit items and toolbar buttons used here are created in InitializeComponent, so they
		/// must exist before this body runs.
		/// </summary>
		public DataComparisonMappingPage(IWizard wizard) : base(wizard)
		{
			Components.Add(m_repositoryItemColumnsEdit);
			Components.Add(m_repositoryItemIncludeEdit);

			tbWhereFilter.ImageIndex = ServiceManager.Images.GetImageIndex(1829);
			tbCustomQuery.ImageIndex = ServiceManager.Images.GetImageIndex(1900);
		}

		/// <summary>
		/// The controller is disposed before the base page and then nulled, so a repeated Dispose
		/// call skips it.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{			
				if (m_pageController != null)
				{
					m_pageController.Dispose(disposing);
					m_pageController = null;
				}
			}
			
			base.Dispose (disposing);
		}

		/// <summary>
		/// Base state loads first, then the controller loads its own state on top of it.
		/// </summary>
		protected override void LoadStateInternal(bool reload)
		{
			Devart.Shell.Common.Tracer.WriteInfoLine("MappingPage: Load state, reload = {0}.", reload);
            base.LoadStateInternal(reload);
            m_pageController.Load(reload);
		}
		/// <summary>
		/// The controller saves before the base does, the reverse of the load order.
		/// </summary>
		public override void SaveState()
		{
			m_pageController.SaveState();
			base.SaveState();
		}

		public void Unsubscribe()
		{
			m_pageController.SubscribeComparer(false);
		}

        /// <summary>
        /// Only the custom-query and WHERE-filter buttons belong to this page; every other name
        /// goes to the base page.
        /// </summary>
        public override void EnableToolBarButton(string buttonName, bool enabled)
		{
			switch (buttonName)
			{
                case CmdCustomQuery:
					tbCustomQuery.Enabled = enabled;
					break;
                case CmdWhereFilter:
					tbWhereFilter.Enabled = enabled;
					break;
				default:
					base.EnableToolBarButton(buttonName, enabled);
					break;
			}
		}

		/// <summary>
		/// Writes into the focused row, so compareObject must be the focused row's object, and it
		/// must be a DataComparisonObject or the cast throws. The mapping counts as valid when the
		/// InvalidMapping flag bit is clear.
		/// </summary>
		public override void UpdateValidity(IComparisonObject compareObject)
		{
			base.UpdateValidity(compareObject);

            int rowIndex = gridView.FocusedRowHandle;
            DataRow dataRow = gridView.GetDataRow(rowIndex);
			DataComparisonObject current = (DataComparisonObject)compareObject;
			bool valid = ((current.Validity & DataComparisonObjectValidity.InvalidMapping) == 0);

            dataRow[ColumnFullyMapped] = current.IsFullyMapped;
            dataRow[ColumnValid] = valid;

			gridView.RefreshRow(rowIndex);

			// The row's validity can change which buttons apply and whether the row passes the
			// current filter, so both are recomputed after the refresh.
			UpdateButtons();
            UpdateFilter();
		}
		
		protected override void InitializePopupMenu()
		{
			base.InitializePopupMenu();

			popupMenu.AddItems(new BarItem[] { miEditObjectsMapping, miEdit,
                                               miUnmap, miExcludeAllButThis,
                                               miUnMapAllButThis, miUnMapAllInvalid,
                                               miRefresh });

			// These two BeginGroup flags draw separators before Unmap and before Refresh.
			miUnmap.Links[0].BeginGroup = true;
			miRefresh.Links[0].BeginGroup = true;

            // The clear-filter item is created here, and GridControl_BeforeShowPopupMenu sets
            // whether it is enabled each time the menu opens.
            biClearWhereFilter = new DBarButtonItem(BarManager, CompareSR.Menu_ClearWhereFilter);
            biClearWhereFilter.ItemClick += new ItemClickEventHandler(biClearRowFilter_ItemClick);
            popupMenu.AddItems(new BarItem[] { biClearWhereFilter, tbWhereFilter });
        }

		protected override void FillNewRow(DataRow newRow, IComparisonObject comparisonObject)
		{
			base.FillNewRow (newRow, comparisonObject);
			DataComparisonObject dbComparisonObject = comparisonObject as DataComparisonObject;
			newRow[ColumnObjectName] = dbComparisonObject.Name;
			// The same object goes into both the key cell and the columns cell, so their editors
			// and the clear-filter code all reach the same instance.
			newRow[ColumnKeys] = dbComparisonObject;
			newRow[ColumnColumns] = dbComparisonObject;
			newRow[ColumnValid] = ((dbComparisonObject.Validity & DataComparisonObjectValidity.InvalidMapping) == 0);
			// A row counts as auto-mapped whenever the object is not custom-mapped.
			newRow[ColumnAutoMapped] = !dbComparisonObject.CustomMapped;
			
            newRow[ColumnFullyMapped] = dbComparisonObject.IsFullyMapped;
        }

		protected override bool Validity(DataRow dataRow, bool invalidOnly)
		{
			return invalidOnly && (((DataComparisonObject)dataRow[ColumnInclude]).Validity & DataComparisonObjectValidity.InvalidMapping) == 0;
		}

		/// <summary>
		/// Searches rows linearly, matching on both Name and ObjectType, and returns quietly if
		/// nothing matches.
		/// </summary>
		protected override void SelectObject(IComparisonObject comparisonObject)
		{
			DataComparisonObject dbComparisonObject = comparisonObject as DataComparisonObject;

			if (dbComparisonObject == null)
				return;

			int needRow = -1;
            GridColumn column = gridView.Columns[ColumnInclude];

			for (int i = 0; i < gridView.RowCount; i++)
			{
				DataComparisonObject currentComparisonObject = gridView.GetRowCellValue(i, column) as DataComparisonObject;

				if (currentComparisonObject != null &&
					currentComparisonObject.Name == dbComparisonObject.Name &&
					currentComparisonObject.ObjectType == dbComparisonObject.ObjectType)
				{
					needRow = i;
					break;
				}
			}

			if (needRow < 0)
				return;

			// The previous selection is cleared so that only the found row stays selected. The
			// view then focuses its name cell and scrolls so the row is at the top.
			gridView.ClearSelection();
			
			gridView.FocusedColumn = gridView.Columns[ColumnObjectName];
			gridView.FocusedRowHandle = needRow;
			
			gridView.SelectRow(needRow);
			gridView.TopRowIndex = gridView.GetVisibleIndex(needRow);
		}

		protected override string BuildFilterString()
		{   
			StringBuilder filter = new StringBuilder(base.BuildFilterString());
			
			// Include and exclude filtering is applied only when the mapping filter narrows to one
			// side; None, All and IncludedExcluded add nothing.
			if (mappingFilter != MappingFilterState.None && mappingFilter != MappingFilterState.All && mappingFilter != MappingFilterState.IncludedExcluded)
			{
				AppendBoolFilter(ColumnCachedInclude, MappingFilterState.Included, MappingFilterState.Excluded, filter);  
			}
			return filter.ToString();
		}

		#region Event Handlers
		private void repositoryItemKeysEdit_EditValueChanging(object sender, ChangingEventArgs e)
		{
			PerformComparisonKeyChangingEvent(sender, e);
		}

		private void repositoryItemKeysEdit_EditValueChanged(object sender, EventArgs e)
		{
			PerformComparisonKeyChangedEvent(sender, e);
		}

        /// <summary>
        /// Empties both source and target SQL filters on every selected row, refreshes each row's
        /// display, then raises ClearWhereFilterClick.
        /// </summary>
        private void biClearRowFilter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            foreach (int rowIndex in gridView.GetSelectedRows())
			{
				DataComparisonObject comparisonObject = gridView.GetDataRow(rowIndex)[ColumnColumns] as DataComparisonObject;
				if (comparisonObject != null)
				{
					comparisonObject.SourceSqlFilter = comparisonObject.TargetSqlFilter = String.Empty;
				}
				gridView.RefreshRow(rowIndex);
            }
            
            if(ClearWhereFilterClick != null)
                ClearWhereFilterClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// Both the button and a double-click open column mapping.
		/// </summary>
		private void repositoryItemColumnsEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			OnMapColumns();
		}

		private void repositoryItemColumnsEdit_DoubleClick(object sender, EventArgs e)
		{
			OnMapColumns();
		}

		private void RepositoryItemIncludeEdit_CheckedChanged(object sender, EventArgs e)
		{
			// Posts the check value to the row at once rather than waiting for the cell to lose
			// focus.
			gridView.PostEditor();
		}

		protected override void GridControl_BeforeShowPopupMenu(object sender, Point place)
		{
			base.GridControl_BeforeShowPopupMenu(sender, place);
			biClearWhereFilter.Enabled = ContainFilteredWorkingObject();
		}
		
		/// <summary>
		/// Returns true as soon as any selected row has a source or target filter. The clear-filter
		/// item is enabled only in that case.
		/// </summary>
		private bool ContainFilteredWorkingObject()
		{
            foreach (int rowData in gridView.GetSelectedRows())
			{
				DataComparisonObject comparisonObject = gridView.GetDataRow(rowData)[ColumnColumns] as DataComparisonObject;
				if(comparisonObject != null)
				{
					if(comparisonObject.IsSourceFiltered || comparisonObject.IsTargetFiltered)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The key column is made editable and focusable so its drop-down editor can change the
		/// comparison key. Its width of 60 is passed through Scale for the display scaling. The
		/// columns editor is read-only, so mappings change only through its button or a
		/// double-click.
		/// </summary>
		protected override void InitializeGrid()
		{
		    base.InitializeGrid ();
            gridView.Columns[ColumnKeys].Width = Devart.Shell.Common.Utils.WinUtils.Scale(60);
            gridView.Columns[ColumnColumns].ColumnEdit = m_repositoryItemColumnsEdit;
            gridView.Columns[ColumnInclude].ColumnEdit = m_repositoryItemIncludeEdit;
            gridView.Columns[ColumnKeys].OptionsColumn.AllowEdit = true;
            gridView.Columns[ColumnKeys].OptionsColumn.AllowFocus = true;
            gridView.Columns[ColumnKeys].OptionsColumn.ReadOnly = false;
            gridView.Columns[ColumnKeys].ColumnEdit = m_repositoryItemKeysEdit;
            m_repositoryItemColumnsEdit.ReadOnly = true;
		}

		#endregion

		#region Designer support code

		/// <summary>
		/// Resolves the page controller from the wizard's container and initializes it with the
		/// wizard, this page and the comparison. It adds the object-typed key column at ordinal 2
		/// and wires the editor, toolbar, key, draw and tooltip handlers. The key editor rejects
		/// null input, and the captions set here are the literal defaults that InitializeStrings
		/// replaces with resource strings.
		/// </summary>
		protected override void InitializeComponent()
		{
			base.InitializeComponent();

			DataComparisonWizard wizard = (DataComparisonWizard)parentWizard;
			DataComparisonWizardController controller = wizard.Controller;
			m_pageController = wizard.Container.Resolve<DataComparisonMappingPageController>();
			m_pageController.Initialize(wizard, this, controller.DataComparison, ServiceManager.Messages);

			columnKeys = new DataColumn();
            
			tbWhereFilter = new DBarButtonItem();
            tbCustomQuery = new DBarButtonItem();
            m_repositoryItemKeysEdit = new DataComparisonRepositoryItemKeyEdit();
			((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)(m_repositoryItemKeysEdit)).AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			m_repositoryItemColumnsEdit = new DataComparisonRepositoryItemColumnsEdit();
			m_repositoryItemIncludeEdit = new DataComparisonRepositoryItemIncludeEdit();

			this.columnKeys.DataType = typeof(object);
			this.columnKeys.ColumnName = ColumnKeys;

			this.dataTable.Columns.AddRange(new DataColumn[]{this.columnKeys});

			columnKeys.SetOrdinal(2);

			toolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(toolTipController_GetActiveObjectInfo);

			this.m_repositoryItemIncludeEdit.Name = "repositoryItemCompare";
			this.m_repositoryItemIncludeEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
			this.m_repositoryItemIncludeEdit.CheckedChanged += new EventHandler(RepositoryItemIncludeEdit_CheckedChanged);		
    
			this.m_repositoryItemColumnsEdit.Name = "repositoryItemColumns";
			this.m_repositoryItemColumnsEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(repositoryItemColumnsEdit_ButtonClick);
			this.m_repositoryItemColumnsEdit.DoubleClick += new EventHandler(repositoryItemColumnsEdit_DoubleClick);
            this.m_repositoryItemKeysEdit.Name = "repositoryItemKeys";
			this.m_repositoryItemKeysEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.m_repositoryItemKeysEdit.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
			this.m_repositoryItemKeysEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(repositoryItemKeysEdit_EditValueChanging);
			this.m_repositoryItemKeysEdit.EditValueChanged += new EventHandler(repositoryItemKeysEdit_EditValueChanged);

			// 
			// tbWhereFilter
			// 
			this.tbWhereFilter.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			this.tbWhereFilter.Name = CmdWhereFilter;
			this.tbWhereFilter.ItemClick += new ItemClickEventHandler(tbWhereFilter_ItemClick);
			
			// 
			// tbCustomQuery
			// 
			this.tbCustomQuery.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			this.tbCustomQuery.Name = CmdCustomQuery;
			this.tbCustomQuery.ItemClick += new ItemClickEventHandler(tbCustomQuery_ItemClick);
            // 
            // barManager
            // 
            this.BarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { this.tbCustomQuery, this.tbWhereFilter });
            //
			// ToolBar
			//
			this.ToolBar.LinksPersistInfo.Add(new LinkPersistInfo(this.tbCustomQuery));
			this.ToolBar.LinksPersistInfo.Add(new LinkPersistInfo(this.tbWhereFilter, true));

			gridControl.KeyDown += new KeyEventHandler(gridControl_KeyDown);

			gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView_CustomDrawCell);

			this.columnKeys.Caption = "Comparison Key";
            this.tbCustomQuery.Hint = "Show Custom Query Dialog";
			this.tbWhereFilter.Caption = "Fi&lter...";
			this.tbWhereFilter.Hint = "Set a WHERE clause to filter rows being compared";
			this.tbCustomQuery.Caption = "Custom &Query...";
			
			this.Components.Add(m_repositoryItemKeysEdit);
			this.Name = "DataComparisonMappingPage";
		}		
			
		/// <summary>
		/// Escape is passed to dialog key handling on every step except SelectTargetItems.
		/// </summary>
		private void gridControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && ((Devart.Shell.Wizards.Wizard)Wizard).Steps != UISequenceSteps.SelectTargetItems)
			{				
				ProcessDialogKey(e.KeyData);
			}
		}
		
		/// <summary>
		/// Swaps the literal captions and hints for their resource strings.
		/// </summary>
		protected override void InitializeStrings()
		{
			base.InitializeStrings();

			columnKeys.Caption = CompareRes.DataComparisonMappingPage_colKey_Caption;
			tbWhereFilter.Caption = CompareRes.DataComparisonMappingPage_biWhereFilter_Caption;
			tbWhereFilter.Hint = CompareRes.DataComparisonMappingPage_biWhereFilter_Hint;
			tbCustomQuery.Hint = CompareRes.DataComparisonMappingPage_biCustomQuery_Hint;
			tbCustomQuery.Caption = CompareRes.DataComparisonMappingPage_biCustomQuery_Caption;
		}

		#endregion Designer support code

		#region Grid Drawing

		private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			// Only data rows are custom-drawn; for any other row handle the handler returns before
			// drawing.
			if (!gridView.IsDataRow(e.RowHandle))
				return;

			if (e.Column.FieldName == ColumnColumns)
			{
				// A columns cell is drawn in bold whenever its table is not fully mapped.
				if(!(bool)gridView.GetDataRow(e.RowHandle)[ColumnFullyMapped])
				{
					e.Appearance.Font = VisualStyleConstants.FontUIBold;
					e.Appearance.Options.UseFont = true;
				}
				return;
			}

			if (e.Column.FieldName == ColumnObjectName)
			{
				DataCompareGridView.DrawNameColumnCell((DataComparisonObject)gridView.GetDataRow(e.RowHandle)[ColumnInclude], e, ViewObjectsFullName, false);
			}
		}
		#endregion

		private void tbCustomQuery_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (CustomQueryClick != null)
				CustomQueryClick(this, EventArgs.Empty);
		}

		private void tbWhereFilter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (WhereFilterClick != null)
				WhereFilterClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// The first grid column shows the object's validity description as a warning tooltip, when
		/// there is one.
		/// </summary>
		private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridHitInfo hi = gridView.CalcHitInfo(e.ControlMousePosition);
			
			if (hi.InRowCell && hi.Column.AbsoluteIndex == 0)
			{
				DataRow row = gridView.GetDataRow(hi.RowHandle);
				if (row != null)
				{
					string tooltip = GetComparisonObject(row).ValidityDescription;
					if (!String.IsNullOrEmpty(tooltip))
					{
						e.Info = new ToolTipControlInfo(gridView, tooltip, GlossaryRes.Warnings);
						e.Info.ToolTipImage = ServiceManager.Images.GetImage(21);
					}
				}
			}

			if (hi.InRowCell && hi.Column.FieldName == ColumnObjectName)
			{
				DataRow row = gridView.GetDataRow(hi.RowHandle);
				if (row != null)
				{
					DataComparisonObject dbObject = GetComparisonObject(row);
					DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo cellInfo = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)gridView.GetViewInfo()).GetGridCellInfo(hi);
					
					// The filter tooltip shows only near the right end of the name cell. For
					// example, with Left 100 and Width 200 the right edge is 300: a hit at X 280
					// is 20 away and shows the tip, while X 270 is 30 away and returns.
					if (cellInfo.Bounds.Left + cellInfo.Bounds.Width - hi.HitPoint.X > 24)
						return;
					
					if (dbObject.IsSourceFiltered || dbObject.IsTargetFiltered)
					{
						e.Info = new ToolTipControlInfo(dbObject, CompareUtils.GetFullFilter(dbObject, true), CompareSR.FilterCmdToolTip);
						e.Info.ToolTipImage = ServiceManager.Images.GetImage(1700);
					}
				}
			}
		}

		/// <summary>
		/// The "as" cast yields null for a non-comparison value, and the callers dereference the
		/// result without a check.
		/// </summary>
		private DataComparisonObject GetComparisonObject(DataRow dataRow)
		{
			return dataRow[ColumnInclude] as DataComparisonObject;
		}
	}
}
