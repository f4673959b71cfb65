/*
 * Specialization of the column dialog for data comparison grids. It lists only columns whose
 * caption equals a marker constant; each one's Tag holds a two-element array of source and target
 * columns. In pair mode, an item shows both field names and toggles all three columns together. In
 * single-side mode, it shows the side chosen by the comparison state. Visible items come first in
 * grid order, and hidden ones follow.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace UI
{
    internal class DataColumnCheckedListDlg : ColumnCheckedListDlg
    {
        private const string CompareColumnCaption = "90bdf650-6bb8-425d-9e61-b5f89825b137";

        private readonly bool singleSide;
        private readonly ComparisonState state;
        /// <summary>
        /// Snapshot of the items built on the first fill; a non-initial fill, such as after turning
        /// sorting off, re-adds these same item objects.
        /// </summary>
        private CheckedListBoxItem[] allItems;

        public DataColumnCheckedListDlg(ColumnView view, bool allowMove, bool singleSide, ComparisonState state) : base(view, allowMove)
        {
            this.singleSide = singleSide;
            this.state = state;
        }

        protected override void FillItems(bool initial)
        {
            ChkColumns.Items.Clear();
            if(initial)
            {
                var hiddenItems = new List<ColumnItem>(View.Columns.Count);
                for(int i = 0; i < View.Columns.Count - 1; i++)
                {
                    GridColumn column = View.Columns[i];
                    // Only marker columns get an item; every other column is left out of the list.
                    if(column.Caption == CompareColumnCaption)
                    {
                        ColumnItem item;
                        if(!singleSide)
                        {
                            item = new PairColumnItem(column);
                        }
                        else
                        {
                            item = new SideColumnItem(column, state);
                        }
                        if(item.Visible)
                        {
                            ChkColumns.Items.Add(item, item.Visible);
                        }
                        else
                        {
                            hiddenItems.Add(item);
                        }
                    }
                }
                // Hidden items are appended after all visible ones, keeping their relative grid
                // order.
                foreach(ColumnItem item in hiddenItems)
                {
                    ChkColumns.Items.Add(item, item.Visible);
                }
                allItems = ChkColumns.Items.Cast<CheckedListBoxItem>().ToArray();
                return;
            }
            ChkColumns.Items.AddRange(allItems);
        }

        /// <summary>
        /// Check marks are applied through each item. Then every visible column's VisibleIndex is
        /// reset to its AbsoluteIndex, so the grid shows columns in collection order whatever their
        /// order in the list.
        /// </summary>
        protected override void ApplyChanges()
        {
            View.BeginUpdate();
            try
            {
                foreach(CheckedListBoxItem item in ChkColumns.Items)
                {
                    ((ColumnItem)item.Value).SetVisible(item.CheckState == CheckState.Checked);
                }
                for(int i = 0; i < View.Columns.Count - 1; i++)
                {
                    GridColumn column = View.Columns[i];
                    if(column.Visible && column.VisibleIndex != column.AbsoluteIndex)
                    {
                        column.VisibleIndex = column.AbsoluteIndex;
                    }
                }
            }
            finally
            {
                View.EndUpdate();
            }
        }

        private abstract class ColumnItem
        {
            private readonly GridColumn column;

            protected ColumnItem(GridColumn column)
            {
                this.column = column;
            }

            public bool Visible
            {
                get { return Column.Visible; }
            }

            protected GridColumn Column
            {
                get { return column; }
            }

            public abstract void SetVisible(bool visible);
        }

        private class PairColumnItem : ColumnItem
        {
            private readonly GridColumn sourceColumn;
            private readonly GridColumn targetColumn;
            private readonly string text;

            public PairColumnItem(GridColumn column) : base(column)
            {
                // The Tag array holds the source column at index 0 and the target column at index
                // 1.
                var pair = (GridColumn[])column.Tag;
                sourceColumn = pair[0];
                targetColumn = pair[1];
                text = sourceColumn.FieldName + " | " + targetColumn.FieldName;
            }

            public override void SetVisible(bool visible)
            {
                GridColumn column = Column;
                // The marker column is shown or hidden together with both paired columns.
                sourceColumn.Visible = targetColumn.Visible = visible;
                column.Visible = visible;
            }

            public override string ToString()
            {
                return text;
            }
        }

        private class SideColumnItem : ColumnItem
        {
            private readonly GridColumn shownColumn;
            private readonly string text;

            public SideColumnItem(GridColumn column, ComparisonState state) : base(column)
            {
                var pair = (GridColumn[])column.Tag;
                // OnlyInSource shows the source column (index 0); any other state shows the target
                // column (index 1).
                shownColumn = state == ComparisonState.OnlyInSource ? pair[0] : pair[1];
                GridColumn otherColumn = state == ComparisonState.OnlyInSource ? pair[1] : pair[0];
                // Identical names show once; otherwise the text is "shown / other", e.g. "Id /
                // ID".
                text = shownColumn.FieldName.Equals(otherColumn.FieldName)
                    ? shownColumn.FieldName
                    : string.Format("{0} / {1}", shownColumn.FieldName, otherColumn.FieldName);
            }

            public override void SetVisible(bool visible)
            {
                // The column of the other side keeps its current visibility.
                Column.Visible = shownColumn.Visible = visible;
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}
