/*
 * Displays a search result item's data table in a read-only grid and paints the matches of the
 * current search pattern inside its cells. AppendRegExpr stores the pattern and its options, and
 * gridView1_CustomDrawCell reads them each time a cell is painted. OnReady binds the item's table
 * and rebuilds the columns. Long texts are shortened for display and the full value is offered as
 * a tooltip, while UpdatePosition copies the selected row back to the item.
 */
using System;
using System.Windows.Forms;
using Devart.Shell.Common.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using Devart.Shell.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.SytaTor.SqlSearch.Interfaces;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.Data;


namespace Devart.SytaTor.SqlSearch.View
{
    internal partial class SearchResultDetailsViewer : ScalableControl, ISearchResultDetailsViewer
    {
        #region Fields

        private GridView view;
        private CustomGridControl gridControl;
        /// <summary>
        /// Item currently shown; when it is null the grid has no data source.
        /// </summary>
        private ISearchResultItem item;
        private readonly int maxColumnTextLen;
        private readonly int minColumnTextLen;
        private bool ignoreCase;
        private string toColorReg;
        private bool isColumnName;
        private bool regRegExpr;

        #endregion

        #region Constructor

        public SearchResultDetailsViewer()
        {
            InitializeComponent();

            this.regRegExpr = true;
            this.ignoreCase = false;
            this.isColumnName = false;
            this.toColorReg = string.Empty;
            // Scaled limits for cell text. If Scale leaves values unchanged, texts up to 200
            // characters show whole and longer ones are cut to 150 (200 - 50).
            this.maxColumnTextLen = WinUtils.Scale(200);
            this.minColumnTextLen = WinUtils.Scale(50);
            gridControl.GetToolTipController().GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(GetActiveObjectInfo);

        }

        #endregion

        #region Methods

        public void AppendRegExpr(string reg, bool matchCase, bool isColumnName, bool regexpr)
        {
            this.toColorReg = reg;
            this.isColumnName = isColumnName;
            // The new pattern takes effect on the next cell paint; nothing here forces a redraw.
            this.ignoreCase = !matchCase;
            this.regRegExpr = regexpr;
        } 
        #endregion

        #region ISearchResultDetailsViewer Members

        public void OnReady(ISearchResultItem item)
        {
            this.item = item;
            // Cleared before rebinding so that a filter from the previous item does not carry
            // over.
            view.ActiveFilterString = string.Empty;

            object source = this.item == null ? null : this.item.GetDataTable();
            this.gridControl.DataSource = source;
            // Columns are regenerated because each item's table may have a different set of
            // columns.
            this.view.PopulateColumns();
            view.BestFitColumns();
        }

        public DevExpress.XtraBars.BarItem[] GetToolBarItems()
        {
            return new BarItem[0];
        }

        public void UpdatePosition()
        {
            if (this.item != null)
            {
                int[] selectedRows = view.GetSelectedRows();
                // First selected row handle, or 0 when nothing is selected.
                item.Position = (selectedRows == null) || (selectedRows.Length == 0) ? 0 : selectedRows[0];
            }
        }

        #endregion

        #region Private Methods

        void view_CustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            // Marks every row as visible and handled, so no row filter hides rows.
            e.Handled = true;
            e.Visible = true;
        }

        #endregion

        private void gridView1_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            var info = view.GetRowHandle(e.ListSourceRowIndex);
            // The cast expects every cell value to be a string or null.
            var val = (System.String)view.GetRowCellValue(info, e.Column);
            e.DisplayText = String.IsNullOrEmpty(val) || val.Length <= maxColumnTextLen ? val : val.Substring(0, maxColumnTextLen - minColumnTextLen);
        }

        private void GetActiveObjectInfo(Object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridControl)
                return;

            GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
            if (hitInfo.InRowCell == true)
            {
                String cellText = (String)view.GetRowCellValue(hitInfo.RowHandle, hitInfo.Column);
                if (e.Info != null)
                    e.Info.Text = cellText;
                else
                {
                    // When no tooltip exists yet, one is created only for texts long enough to be
                    // cut short in the cell.
                    if (String.IsNullOrEmpty(cellText) || cellText.Length <= maxColumnTextLen)
                        return;


                    // The row handle and the column text form the key, so each cell gets its own
                    // tooltip object.
                    String key = hitInfo.RowHandle.ToString() + hitInfo.Column.ToString();
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(key, cellText);
                }
            }
        }

        private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // With no pattern, the grid's default drawing is used.
            if (String.IsNullOrEmpty(this.toColorReg))
                return;

            // Draws e.DisplayText, which may be the shortened text, so matches past the cut are
            // not painted.
            FilterControlUtils.DrawColorEntrances(e.DisplayText, this.toColorReg, e, e.Bounds, e.Appearance.GetStringFormat(), this.ignoreCase, this.isColumnName, this.regRegExpr);

            // Tells the grid the cell is already drawn, so its default painting does not overwrite
            // the highlights.
            e.Handled = true;
        }

    }
}
