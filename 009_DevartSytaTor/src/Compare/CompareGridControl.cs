/*
 * Exposes the large-object value behind the focused cell of a comparison grid and, for changed
 * rows, the value from the other side of the pair. Both properties start from the focused column.
 * They require a valid focused row and a non-fixed column past the first visible one, resolve the
 * column pair through GetColumnPair, and pick one member of it by the row's comparison state. The
 * control also registers the comparison view-info registrator in addition to the base control's
 * registrators.
 */
using Devart.SytaTor.DataEditor.XtraGrid;
using Devart.SytaTor.DataEditor.XtraGrid.Registrator;
using Devart.SytaTor.DataEditor.XtraGrid.ViewInfo;
using Devart.SytaTor.Interfaces;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Controls;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraGrid.Drawing;
using DevExpress.Data;
using Devart.Shell;
using Devart.SytaTor;

namespace Devart.SytaTor.Compare
{
    public class CompareGridControl : BaseCompareGridControl
    {
        /// <summary>
        /// Null when no qualifying column is focused. Otherwise it reads the LOB data from the
        /// column GetValueColumn chose, which can be the focused column's partner rather than the
        /// focused column itself.
        /// </summary>
        public override ILobData CurrentLobValue
        {
            get
            {
                GridColumn column = this.GetValueColumn();
                if (column == null)
                {
                    return null;
                }
                return this.GetLobData(column);
            }
        }

        /// <summary>
        /// Non-null only for rows whose state is Changed. It then reads the second column of the
        /// pair while CurrentLobValue reads the first, so the two properties give both sides of a
        /// difference.
        /// </summary>
        public ILobData DiffLobData
        {
            get
            {
                GridColumn column = this.GetDiffColumn();
                if (column == null)
                {
                    return null;
                }
                return this.GetLobData(column);
            }
        }

        private GridColumn GetValueColumn()
        {
            GridColumn focusedColumn = base.GetFocusedColumn();
            // VisibleIndex > 0 keeps GetColumnPair's lookup of the previous visible column in
            // range, and fixed columns are excluded.
            if (focusedColumn != null && focusedColumn.View.IsValidRowHandle(focusedColumn.View.FocusedRowHandle) && focusedColumn.Fixed == FixedStyle.None && focusedColumn.VisibleIndex > 0)
            {
                // The row's state is the cell value under the field named by that key, cast to
                // ComparisonState, so the cell must hold such a value.
                ComparisonState comparisonState = (ComparisonState)focusedColumn.View.GetRowCellValue(focusedColumn.View.FocusedRowHandle, "{44BA8083-BA0C-42AA-98AD-7EB9EB0D97F8}");
                (GridColumn firstColumn, GridColumn secondColumn) = this.GetColumnPair(focusedColumn);
                // Missing and Changed choose the first column of the pair and every other state
                // chooses the second. For example, focusing either half of a Changed pair yields
                // the first column.
                switch (comparisonState)
                {
                    case ComparisonState.Missing:
                    case ComparisonState.Changed:
                        return firstColumn;
                    default:
                        return secondColumn;
                }
            }
            return null;
        }

        private GridColumn GetDiffColumn()
        {
            GridColumn focusedColumn = base.GetFocusedColumn();
            if (focusedColumn != null && focusedColumn.View.IsValidRowHandle(focusedColumn.View.FocusedRowHandle) && focusedColumn.Fixed == FixedStyle.None && focusedColumn.VisibleIndex > 0 && (ComparisonState)focusedColumn.View.GetRowCellValue(focusedColumn.View.FocusedRowHandle, "{44BA8083-BA0C-42AA-98AD-7EB9EB0D97F8}") == ComparisonState.Changed)
            {
                return this.GetColumnPair(focusedColumn).Item2;
            }
            return null;
        }

        /// <summary>
        /// A column is paired with whichever neighbour is resizable: if the previous column allows
        /// sizing it is the first of the pair, otherwise the column itself is first and the next
        /// one second. The next column is read before that check: after the last visible column the
        /// indexer gives null.
        /// </summary>
        private ValueTuple<GridColumn, GridColumn> GetColumnPair(GridColumn column)
        {
            int visibleIndex = column.VisibleIndex;
            GridColumn previousColumn = column.View.VisibleColumns[visibleIndex - 1];
            GridColumn nextColumn = column.View.VisibleColumns[visibleIndex + 1];
            if (previousColumn.OptionsColumn.AllowSize)
            {
                return new ValueTuple<GridColumn, GridColumn>(previousColumn, column);
            }
            return new ValueTuple<GridColumn, GridColumn>(column, nextColumn);
        }

        protected override void RegisterAvailableViewsCore(InfoCollection collection)
        {
            // The base registrators are kept, and the comparison view-info registrator is added
            // after them.
            base.RegisterAvailableViewsCore(collection);
            collection.Add(new DataGridViewInfoRegistrator());
        }
    }
}
