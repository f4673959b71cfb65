/*
 * A Windows Forms control that lists the tables on one side (source or target) of a comparison
 * mapping in a grid, optionally grouped by schema, with a name filter and a checkbox that hides
 * objects already mapped. Callers must run Initialize(mapping, isSource) first, which records the
 * side and collects schema names, and then Initialize(table), which builds the columns, fills the
 * backing DataTable and focuses the given table. Each row holds a schema group index, a name, the
 * object and a mapped flag. Both the checkbox and the filter text end up in one filter string
 * built by BuildFilterString.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Devart.SytaTor;

using Devart.Shell;
using Devart.Shell.Controls;

using Devart.Windows.Forms;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.XtraGrid.Views.Grid;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Derived controls can override MultiSchemas, GetTableSchema, ClearTable, FillTable,
	/// InitializeGroupCombo and AddSchema to change how rows are grouped and filled.
	/// </summary>
	public class DataObjectsViewControl : ScalableControl
	{
		private FilterEdit edFilter;
		private CustomGridControl grid;
		/// <summary>
		/// Backing table bound to the grid. Its column names are used as strings in filters,
		/// lookups and cell drawing, so renaming one means updating every use.
		/// </summary>
		protected DataTable gridContent = null;
		private CustomGridView view;
		private GridColumn colData;
		private CheckEdit chkShowUnmappedOnly;
		/// <summary>
		/// Distinct schemas in first-seen order. A schema's index here is the colGroup value stored
		/// in its rows and the value of its groupCombo item.
		/// </summary>
		protected IList<string> schemaNames;
		protected IComparisonObjectMapper mapping;
		protected bool isSource;
		private TableLayoutPanel tlpLayout;
		/// <summary>
		/// Created in InitializeProperties, so it stays null until Initialize(IDbTable) runs;
		/// ClearTable and InitializeGroupCombo depend on it.
		/// </summary>
		protected RepositoryItemImageComboBox groupCombo = null;

		public event System.EventHandler SelectionChanged;

		private bool _hiddingEnabled = true;

		public DataObjectsViewControl()
			: base()
		{
			InitializeComponent();
			InitializeComponentForRes();
			// Column order must match the object array built in FillTableRowData.
			gridContent = new DataTable();
			gridContent.Columns.Add("colGroup", typeof (int));
			gridContent.Columns.Add("colObjectName", typeof (string));
			gridContent.Columns.Add("colObject", typeof(SytaTor.IDbObject));
			gridContent.Columns.Add("colMapped", typeof (int));
			gridContent.Columns["colObject"].Caption = "Data Objects";
			colData = new GridColumn();
			colData.Name = "objectColumn";
			colData.FieldName = "colObject";
			colData.SortIndex = 0;
			colData.SortMode = ColumnSortMode.DisplayText;
			colData.SortOrder = ColumnSortOrder.Ascending;
			view.BorderStyle = BorderStyles.Default;
		}

		protected virtual bool MultiSchemas
		{
			// True as soon as one schema is known, so a mapping with a single schema is still
			// grouped.
			get { return schemaNames != null && schemaNames.Count > 0; }
		}

		protected override void Dispose(bool disposing)
		{
			if (groupCombo != null)
			{
				groupCombo.Items.Clear();
				groupCombo.Dispose();
				groupCombo = null;
			}

			if (view != null)
			{
				view.Dispose();
				view = null;
			}

			edFilter.Dispose();

			if (gridContent != null)
			{
				gridContent.Clear();
				gridContent.Dispose();
				gridContent = null;
			}

			if (grid != null)
			{
				grid.DataSource = null;
				grid = null;
			}

			base.Dispose(disposing);
		}

		public bool MappedObjectsHiddingEnabled
		{
			get { return _hiddingEnabled; }
			set
			{
				if (value == _hiddingEnabled)
					return;

				// Enabling shows the checkbox, moves the filter up by 22 and shrinks the grid by
				// 22; disabling gives those 22 pixels back to the grid. The early return above
				// keeps repeated sets from accumulating shifts.
				int changeSizeCoordinates = value ? -22 : 22;
				
				chkShowUnmappedOnly.Visible = value;
				edFilter.Location = new Point(edFilter.Location.X, edFilter.Location.Y + changeSizeCoordinates);
				grid.Size = new Size(grid.Size.Width, grid.Size.Height + changeSizeCoordinates);

				_hiddingEnabled = value;
			}
		}

		public bool ShowUnmappedOnly
		{
			get { return chkShowUnmappedOnly.Checked; }
			set
			{
				// Writing only on a change avoids a redundant CheckedChanged; once
				// Initialize(table) has subscribed, that event reapplies the filter.
				if (chkShowUnmappedOnly.Checked != value)
					chkShowUnmappedOnly.Checked = value;
			}
		}

		public IDbTable SelectedObject
		{
			get
			{
				// Returns null when focus is on a group row or no row is focused.
				return view.IsDataRow(view.FocusedRowHandle)
					? (IDbTable) view.GetFocusedDataRow()["colObject"]
					: null;
			}
		}

		public void UpdateMapped()
		{
			view.BeginUpdate();
			try
			{
				// The focused row becomes mapped; this needs a focused data row.
				view.GetFocusedDataRow()["colMapped"] = 1;

				// Copies the side's unmapped list so matched entries can be removed without
				// touching the mapping. Each entry clears at most one row, matched by reference,
				// and the scan stops once every entry is found. For example, with unmapped [A, B]
				// and rows A, C, B, rows A and B get 0 and C keeps its previous value.
				var mappedObjects = new List<IDbObject>(isSource
					? mapping.SourceUnmappedObjects
					: mapping.TargetUnmappedObjects);

				foreach (DataRow row in gridContent.Rows)
				{
					if (mappedObjects.Count == 0)
						break;

					for (int i = 0; i < mappedObjects.Count; i++)
					{
						if (row["colObject"] == mappedObjects[i])
						{
							row["colMapped"] = 0;
							mappedObjects.RemoveAt(i);
							break;
						}
					}

                }

                // Clears focus after the flags change, so no row stays selected.
                view.FocusedRowHandle = -1;
			}
			finally
			{
				view.EndUpdate();
			}
		}

		public void Initialize(IComparisonObjectMapper mapping, bool isSource)
		{
			// Must run before Initialize(IDbTable), which reads mapping, isSource and schemaNames.
			this.mapping = mapping;
			this.isSource = isSource;

			InitializeSchemaNames();

			view.OptionsCustomization.AllowGroup = MultiSchemas;
			colData.OptionsColumn.AllowGroup = MultiSchemas ? DefaultBoolean.True : DefaultBoolean.False;
		}

		public void Initialize(IDbTable table)
		{
			InitializeProperties();

			FillGrid();

			if (table != null)
				SelectTable(table);

			// Handlers are attached only after the first fill. Calling this method again would
			// attach them a second time.
			chkShowUnmappedOnly.CheckedChanged += OnFilterSettingChanged;
			grid.Paint += OnGridPaintHandler;
		}

		public void FillGrid()
		{
			// The grid is unbound while rows are reloaded and rebound afterwards, all inside one
			// update. Groups are expanded only after EndUpdate.
			view.BeginUpdate();
			try
			{
				ClearTable();

				FillTable();

				grid.DataSource = gridContent;
			}
			finally
			{
				view.EndUpdate();
			}

			view.ExpandAllGroups();
		}

		protected virtual string GetTableSchema(IDbTable table)
		{
			return table.Owner;
		}

		protected virtual void ClearTable()
		{
            // Resets focus and unbinds before clearing, so the view holds no rows that are being
            // removed.
            view.FocusedRowHandle = -1;
			grid.DataSource = null;
			groupCombo.Items.Clear();
			gridContent.Clear();
		}

		protected virtual void FillTable()
		{
			// Combo item i matches schemaNames index i, which is the colGroup value of that
			// schema's rows.
			if (MultiSchemas)
			{
				for (int i = 0; i < schemaNames.Count; i++)
					InitializeGroupCombo(i);
			}
			

			// Handle hidding mapped objects option.
			if (MappedObjectsHiddingEnabled)
			{
				// Used as a set of FullNames, so a table that appears in several comparison
				// objects yields only one mapped row. Mapped rows are added only when hiding is
				// enabled.
				var groupObjectNamesCount = new NameTable();

				foreach (var comparisonObject in mapping.ComparisonObjects)
				{
					if (comparisonObject.Unmapped == false)
					{
						var dbObject = isSource ? comparisonObject.Source : comparisonObject.Target;

						var table = dbObject as IDbTable;
						if (table != null && groupObjectNamesCount.Get(dbObject.FullName) == null)
						{
							FillTableRowData(table, schemaNames, true);
							groupObjectNamesCount.Add(table.FullName);
						}
					}
				}
			}

			// Unmapped tables are added afterwards with the flag 0.
			foreach (var table in GetIDbTableFromUnmappedObjects())
				FillTableRowData(table, schemaNames, false);

		}

		protected virtual void InitializeGroupCombo(int i)
		{
			// The item's value is the group index, so group rows show the schema name and image
			// through GroupFormat.
			groupCombo.Items.Add(new ImageComboBoxItem(
				schemaNames[i],
				i,
				ServiceManager.Images.GetImageIndex(1040, Devart.Shell.SkinColors.smColorSchemeDarkest)));
			groupCombo.Items[i].Description = schemaNames[i];
		}

		private void InitializeComponent()
		{
			this.edFilter = new FilterEdit();
			this.view = new CustomGridView();
			this.grid = new CustomGridControl();
			this.chkShowUnmappedOnly = new CheckEdit();
			this.tlpLayout = new TableLayoutPanel();
			((ISupportInitialize)(this.view)).BeginInit();
			((ISupportInitialize)(this.grid)).BeginInit();
			((ISupportInitialize)(this.chkShowUnmappedOnly.Properties)).BeginInit();
			this.tlpLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// edFilter
			// 
			this.edFilter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.edFilter.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.edFilter.Location = new Point(0, 251);
			this.edFilter.Margin = new Padding(0, 4, 0, 4);
			this.edFilter.Name = "cbFilter";
			this.edFilter.ShowCount = true;
			this.edFilter.Size = new Size(385, 20);
			this.edFilter.TabIndex = 4;
			this.edFilter.ApplyFilter += new EventHandler<ApplyFilterEventArgs>(this.OnFilterApplying);
			// 
			// view
			// 
			this.view.AllowEditorNullInput = false;
			this.view.AllowReorderingDuringCustomization = false;
			this.view.AlwaysShowHint = true;
			this.view.BestFitMaxColumnsCount = ((ushort)(0));
			this.view.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
			this.view.DoubleClickSupressesClick = false;
			this.view.FocusRectStyle = DrawFocusRectStyle.CellFocus;
			this.view.GridControl = this.grid;
			this.view.GroupFormat = "[#image]{1}";
			this.view.KeepSelection = false;
			this.view.Name = "view";
			this.view.OptionsBehavior.Editable = false;
			this.view.OptionsCustomization.AllowColumnMoving = false;
			this.view.OptionsFilter.AllowFilterEditor = false;
			this.view.OptionsFind.AllowFindPanel = false;
			this.view.OptionsMenu.EnableColumnMenu = false;
			this.view.OptionsMenu.EnableFooterMenu = false;
			this.view.OptionsMenu.EnableGroupPanelMenu = false;
			this.view.OptionsNavigation.AutoFocusNewRow = true;
			this.view.OptionsNavigation.UseTabKey = false;
			this.view.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.view.OptionsView.RowAutoHeight = true;
			this.view.OptionsView.ShowColumnHeaders = false;
			this.view.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			this.view.OptionsView.ShowGroupPanel = false;
			this.view.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
			this.view.OptionsView.ShowIndicator = false;
			this.view.OptionsView.ShowVerticalLines = DefaultBoolean.False;
			this.view.OptionsSelection.MultiSelect = false;
			this.view.RowHeight = 20;
			this.view.UseGdiPlusPainter = false;
			this.view.CustomDrawCell += new RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
			this.view.FocusedRowChanged += new FocusedRowChangedEventHandler(this.OnFocusedRowChanged);
			// 
			// grid
			// 
			this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grid.CurrentPageOffset = 0;
			this.grid.EditImmediatelly = false;
			this.grid.Location = new Point(0, 0);
			this.grid.MainView = this.view;
			this.grid.Margin = new Padding(0);
			this.grid.Name = "grid";
			this.grid.PopupMenu = null;
			this.grid.Size = new Size(385, 247);
			this.grid.TabIndex = 1;
			this.grid.UseDisabledStatePainter = false;
			this.grid.ViewCollection.AddRange(new BaseView[] { this.view });
			// 
			// chkShowUnmappedOnly
			// 
			this.chkShowUnmappedOnly.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.chkShowUnmappedOnly.Location = new Point(0, 275);
			this.chkShowUnmappedOnly.Margin = new Padding(0);
			this.chkShowUnmappedOnly.Name = "chkShowUnmappedOnly";
			this.chkShowUnmappedOnly.Properties.AutoWidth = true;
			this.chkShowUnmappedOnly.Properties.Caption = "&Hide mapped objects";
			this.chkShowUnmappedOnly.Size = new Size(122, 19);
			this.chkShowUnmappedOnly.TabIndex = 5;
			// 
			// tlpLayout
			// 
			this.tlpLayout.ColumnCount = 1;
			this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpLayout.Controls.Add(this.grid, 0, 0);
			this.tlpLayout.Controls.Add(this.chkShowUnmappedOnly, 0, 2);
			this.tlpLayout.Controls.Add(this.edFilter, 0, 1);
			this.tlpLayout.Dock = DockStyle.Fill;
			this.tlpLayout.Location = new Point(0, 0);
			this.tlpLayout.Name = "tlpLayout";
			this.tlpLayout.RowCount = 3;
			this.tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpLayout.RowStyles.Add(new RowStyle());
			this.tlpLayout.RowStyles.Add(new RowStyle());
			this.tlpLayout.Size = new Size(385, 294);
			this.tlpLayout.TabIndex = 6;
			// 
			// DataObjectsViewControl
			// 
			this.Controls.Add(this.tlpLayout);
			this.Name = "DataObjectsViewControl";
			this.Size = new Size(385, 294);
			((ISupportInitialize)(this.view)).EndInit();
			((ISupportInitialize)(this.grid)).EndInit();
			((ISupportInitialize)(this.chkShowUnmappedOnly.Properties)).EndInit();
			this.tlpLayout.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void InitializeComponentForRes()
		{
			chkShowUnmappedOnly.Properties.Caption = CompareRes.DataObjectsViewControl_chkShowUnmappedOnly_Properties_Caption;
		}

		private void OnGridPaintHandler(object sender, PaintEventArgs args)
		{
			// This hack was made as a fix of scrolling issue. Scroll moves from tiny resizes, after adding objects. 
			if (view.IsRowVisible(view.FocusedRowHandle) != RowVisibleState.Visible)
			{
				view.TopRowIndex = view.FocusedRowHandle;
				view.RefreshData();
			}

			grid.Paint -= OnGridPaintHandler;
		}

		private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// Relay event up.
			SelectionChanged?.Invoke(sender, e);
		}

		private void OnFilterSettingChanged(object sender, EventArgs e)
		{
			// Reapplies the filter with the current search text when the checkbox toggles.
			view.ActiveFilterString = BuildFilterString(edFilter.Text);
		}

		private void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
			// Only the name column is custom drawn; other columns keep default drawing.
			if (e.Column.FieldName != "colObjectName")
                return;
            var dbObject = (IDbTable)view.GetDataRow(e.RowHandle)["colObject"];
			DrawColumn(dbObject, e);
		}

        private void InitializeSchemaNames()
		{
			// Collects schemas from the side's comparison objects and from its unmapped objects,
			// so any table FillTable adds has a group. FillTableRowData skips tables whose schema
			// is missing.
			schemaNames = new List<string>();
			foreach (var table in GetIDbTablesFromMappingObjects())
			{
				AddSchema(table);
			}

			foreach (var table in GetIDbTableFromUnmappedObjects())
			{
				AddSchema(table);
			}
		}

		protected virtual void AddSchema(IDbTable table)
		{
			var schema = GetTableSchema(table);
			if (schemaNames.IndexOf(schema) == -1)
				schemaNames.Add(schema);
		}

		private void InitializeProperties()
		{
			// Binding must come before PopulateColumns, which creates the view columns from the
			// DataTable's columns.
			grid.DataSource = gridContent;
			view.PopulateColumns();

			// Image ComboBox edit for schema group column 
			groupCombo = new RepositoryItemImageComboBox();
            groupCombo.SmallImages = ServiceManager.Images.ImageList;
			view.Columns["colGroup"].ColumnEdit = groupCombo;
			view.Columns["colGroup"].Visible = MultiSchemas;

			// Initialization of displayed columns
			view.Columns["colObjectName"].SortOrder = ColumnSortOrder.Ascending;
			view.Columns["colObjectName"].SortMode = ColumnSortMode.DisplayText;
			view.Columns["colObject"].Visible = false;
			view.Columns["colMapped"].Visible = false;

			// Group initialization must be after the appropriate columns are initialized. 
			if (MultiSchemas)
			{
				view.Columns["colGroup"].GroupIndex = 0;
				view.Columns["colGroup"].Group();
			}

			// Hide mapped objects, if such settings.
			view.ActiveFilterString = BuildFilterString(edFilter.Text);
		}

		private void FillTableRowData(IDbTable table, IList<string> schemaNames, bool mapped)
		{
			var groupIndex = schemaNames.IndexOf(GetTableSchema(table));
			if (groupIndex == -1)
				return;

			// Convert.ToByte stores 1 for mapped and 0 for unmapped, which the filter "colMapped =
			// 0" relies on.
			gridContent.Rows.Add(new object[] { groupIndex, table.Name, table, Convert.ToByte(mapped) });
		}

		/// <summary>
		/// Draws text and whole cells of DataObjectsView.
		/// </summary>
        private void DrawColumn(IDbTable table, RowCellCustomDrawEventArgs e)
		{
			Rectangle bounds = e.Bounds;
			int revealedObjectMargin = 4;

			e.Appearance.DrawBackground(e.Cache, bounds);

			string objectName = table.Name;
			Image objectImage = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(table.ObjectType), SkinColors.smColorSchemeMostDarkest);

			// The icon sits 2 pixels in from the left and is centred vertically. For a cell 20
			// high with a 16-pixel image, it starts 2 pixels below the top.
			e.Graphics.DrawImage(objectImage, bounds.Left + 2, bounds.Top + Math.Abs(bounds.Bottom - bounds.Top - objectImage.Height) / 2);

			// Fit text between sides with centering and endings if required.
			var stringBounds = new Rectangle(
				bounds.Left + objectImage.Width + revealedObjectMargin,
				bounds.Top,
				bounds.Width - (objectImage.Width - revealedObjectMargin) * 2,
				bounds.Height);

			var format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.FormatFlags = StringFormatFlags.NoWrap;

			var size = e.Cache.CalcTextSize(objectName, e.Appearance.Font, format, e.Bounds.Width);
			// Clamps the width to the measured text, so highlighting covers only the actual name.
			var actualTextBounds = new Rectangle(stringBounds.Left, stringBounds.Top, size.ToSize().Width > stringBounds.Width ? stringBounds.Width : size.ToSize().Width, stringBounds.Height);

			// With search text present, the matching parts of the name are drawn highlighted.
			if (string.IsNullOrEmpty(edFilter.Text))
				e.Appearance.DrawString(e.Cache, objectName, actualTextBounds, format);
			else
				FilterControlUtils.DrawColorEntrances(objectName, edFilter.Text, e, actualTextBounds, format, true, false, true);
			// Marks the cell as drawn, which suppresses the grid's default painting.
			e.Handled = true;
		}

		private void SelectTable(IDbTable t)
        {
			int handle = -1;
			for (int i = 0; i < gridContent.Rows.Count; i++)
			{
				if (gridContent.Rows[i]["colObject"].Equals(t))
				{
					// Converts the DataTable index to a view row handle, because sorting and
					// grouping change row positions. If no row matches, the handle stays -1 and
					// focus is left unchanged.
					handle = view.GetRowHandle(i);
					break;
				}
			}

			if (handle == -1)
				return;

			view.FocusedRowHandle = handle;
			view.SelectRow(view.FocusedRowHandle);
        }

		private void OnFilterApplying(object sender, ApplyFilterEventArgs e)
		{
			view.ActiveFilterString = BuildFilterString(e.FilterValue);
			// Reports total and filtered row counts to the filter editor's counter.
			e.TotalCount = view.DataController.ListSourceRowCount;
			e.FilteredCount = view.DataRowCount;
		}

		private string BuildFilterString(string searchString)
		{
			// With the checkbox set and text "emp", the result is "colMapped = 0" joined by AND to
			// a Like criterion on colObjectName with the escaped text wrapped in %. With neither
			// set, the result is an empty string, which clears the filter.
			var result = new StringBuilder();

			if (chkShowUnmappedOnly.Checked)
				result.Append("colMapped = 0");

			// Apply name filter.
			string filterValue = searchString;
			if (!string.IsNullOrEmpty(filterValue))
			{
				if (result.Length > 0) result.Append(" AND ");

				BinaryOperator binaryOperator = new BinaryOperator(view.Columns["colObjectName"].FieldName,
					'%' + FilterControlUtils.EscapeSearchFilter(filterValue) + '%', BinaryOperatorType.Like);
				result.Append(binaryOperator.ToString());
			}

			return result.ToString();
		}

		private List<IDbTable> GetIDbTablesFromMappingObjects() // It may be either comparable.Target or comparable.Source
		{
			var list = new List<IDbTable>();
			// Takes this side's object from every comparison object, whatever its Unmapped flag,
			// and skips objects that are not tables.
			foreach (var comparable in mapping.ComparisonObjects)
			{
				// Reveal comparable objects.
				var table = (isSource ? comparable.Source : comparable.Target) as IDbTable;
				if (table != null)
					list.Add(table);
			}

			return list;
		}

		private List<IDbTable> GetIDbTableFromUnmappedObjects()
		{
			var list = new List<IDbTable>();
			// Reads the source or target unmapped list, depending on isSource.
			foreach (var dbObject in isSource ? mapping.SourceUnmappedObjects : mapping.TargetUnmappedObjects)
			{
				var table = dbObject as IDbTable;
				if (table != null)
					list.Add(table);
			}

			return list;
		}
   }
}
