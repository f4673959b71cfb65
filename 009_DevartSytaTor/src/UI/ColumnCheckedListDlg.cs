/*
 * Dialog that lists a grid view's customizable columns as a checked list and applies the check
 * marks back to the grid as column visibility on OK. With moving allowed, items can be dragged to
 * reorder, and OK rebuilds the grid's visible order from the list. Without it, a
 * sort-alphabetically option is offered instead. Each time the dialog is shown, it rebuilds the
 * list from the grid and syncs the tri-state select-all box. A shared counter stops the select-all
 * and item-check handlers from re-triggering each other.
 */
using System.Linq;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ColumnCheckedListDlg:SizeableDialog
    {
        #region Controls

        private CheckedListBoxControl chkColumns;
		private SimpleButton btOk;
		private SimpleButton btCancel;

		private CheckEdit chkAll;
        private CheckEdit chkSort;
		#endregion

		#region Fields

	    /// <summary>
	    /// Set by DragOver during a DoDragDrop call, so MouseDown can tell a real drag from a plain
	    /// click.
	    /// </summary>
	    private bool _dragging;
		private readonly ColumnView _view;
		private readonly bool dragging;
		/// <summary>
		/// Width of the check box glyph in pixels; it stays 0 until the first paint measures it.
		/// </summary>
		private int ckbWidth;
		/// <summary>
		/// Re-entrancy counter shared by the select-all and item-check handlers; while it is above
		/// zero, both handlers return at once.
		/// </summary>
		private int _onItemCheckDisset;

		private bool _isOk;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Sort choice last confirmed with OK, restored to the check box when the dialog closes
        /// without OK.
        /// </summary>
        private bool sort;
        private readonly System.ComponentModel.Container components;
		/// <summary>
		/// List index of the item pressed in MouseDown, or -1 when no drag from this list is in
		/// progress.
		/// </summary>
		private int mightDragIndex = -1;
		#endregion

		private ColumnCheckedListDlg()
		{
			InitializeComponent();
			ApplyResources();
		}

		public ColumnCheckedListDlg(ColumnView view, bool allowMove) : this()
		{
			_view = view;
			// Centers the dialog over the grid in screen coordinates; e.g. a 600-pixel-wide grid
			// and a 300-pixel-wide dialog give an x offset of 150.
			Location = view.GridControl.PointToScreen(new Point(view.GridControl.Width/2 - Width/2, view.GridControl.Height/2 - Height/2));
			dragging = allowMove;
			chkColumns.AllowDrop = allowMove;
			// The sort option is offered only when dragging is off, since sorting would override a
			// hand-made order.
			chkSort.Visible = !allowMove;
			sort = chkSort.Checked;
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Overridden Props and Methods

		public bool IsOk
		{
			get { return _isOk; }
		}
		protected ColumnView View
		{
			get { return _view; }
		}
		protected CheckedListBoxControl ChkColumns
		{
			get { return chkColumns; }
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			if(!IsOk) chkSort.Checked = sort;
			base.OnClosing(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Measured once; MouseDown uses it to start a drag only from the item text, not the
			// check box.
			if(ckbWidth == 0) ckbWidth = CheckBoxRenderer.GetGlyphSize(e.Graphics, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal).Width;
		}

	    /// <summary>
	    /// Builds the list in the grid's current visible order, then inserts each hidden column at
	    /// its absolute index, clamped to the list end. With three visible columns, a hidden column
	    /// with absolute index 1 goes to position 1, and one with index 5 goes to position 3. A
	    /// non-initial rebuild keeps the user's current check marks rather than the grid's
	    /// visibility.
	    /// </summary>
	    protected virtual void FillItems(bool initial)
		{
			var cols = new List<GridColumn>(this.View.Columns.Count);
			foreach(GridColumn column in this.View.VisibleColumns)
			{
				if(column.OptionsColumn.ShowInCustomizationForm) cols.Add(column);
			}

			foreach(GridColumn column in this.View.Columns)
			{
				if(!column.Visible && column.OptionsColumn.ShowInCustomizationForm)
				{
					int posForInsert;
					if(column.AbsoluteIndex == 0)
					{
						posForInsert = 0;
					}
					else if(column.AbsoluteIndex > cols.Count)
					{
						posForInsert = cols.Count;
					}
					else
					{
						posForInsert = column.AbsoluteIndex;
					}
					cols.Insert(posForInsert, column);
				}
			}
			if(initial)
			{
				ChkColumns.Items.Clear();
				for(int i = 0; i < cols.Count; i++)
				{
					ChkColumns.Items.Add(cols[i], cols[i].Visible);
				}
			}
			else
			{
				var checkedCols = ((List<object>)ChkColumns.Items.GetCheckedValues()).Cast<GridColumn>().ToList();
				ChkColumns.Items.Clear();
				for(int i = 0; i < cols.Count; i++)
				{
					GridColumn column = cols[i];
					ChkColumns.Items.Add(column, checkedCols.Contains(column));
				}
			}
		}

		protected virtual void ApplyChanges()
		{
            // Confirms the sort choice so a later close keeps it.
            sort = chkSort.Checked;
			View.BeginUpdate();
			try
			{
				if(dragging)
				{
					// All listed columns are hidden first, so each checked item appended next gets the
					// next visible index and the grid order follows the list order.
					foreach(GridColumn column in View.Columns)
					{
						if(ChkColumns.Items.IndexOf(column) > -1) column.VisibleIndex = -1;
					}
					for(int i = 0; i < ChkColumns.Items.Count; i++)
					{
						var column = (GridColumn)(ChkColumns.Items[i]).Value;
						if(ChkColumns.CheckedIndices.IndexOf(i) >= 0)
						{
							column.VisibleIndex = View.VisibleColumns.Count;
						}
					}
				}
				else
				{
					// Without dragging, only visibility changes and the grid keeps its own column
					// order.
					foreach(GridColumn column in View.Columns)
					{
						if(column.OptionsColumn.ShowInCustomizationForm && ChkColumns.Items.IndexOf(column) > -1)
						{
							column.Visible = ChkColumns.GetItemChecked(ChkColumns.Items.IndexOf(column));
						}
					}
				}
			}
			finally
			{
				View.EndUpdate();
			}
		}

		#endregion

		#region Design

		private void InitializeComponent()
		{
            this.chkColumns = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.btOk = new DevExpress.XtraEditors.SimpleButton();
            this.btCancel = new DevExpress.XtraEditors.SimpleButton();
            this.chkAll = new DevExpress.XtraEditors.CheckEdit();
            this.chkSort = new DevExpress.XtraEditors.CheckEdit();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.chkColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSort.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkColumns
            // 
            this.chkColumns.AllowDrop = true;
            this.chkColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkColumns.CheckOnClick = true;
            this.tableLayoutPanel1.SetColumnSpan(this.chkColumns, 2);
            this.chkColumns.Location = new System.Drawing.Point(0, 0);
            this.chkColumns.Margin = new System.Windows.Forms.Padding(0);
            this.chkColumns.Name = "chkColumns";
            this.chkColumns.Size = new System.Drawing.Size(268, 202);
            this.chkColumns.TabIndex = 0;
            this.chkColumns.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.chkColumns_ItemCheck);
            this.chkColumns.DragDrop += new System.Windows.Forms.DragEventHandler(this.chkColumns_DragDrop);
            this.chkColumns.DragOver += new System.Windows.Forms.DragEventHandler(this.chkColumns_DragOver);
            this.chkColumns.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkColumns_MouseDown);
            // 
            // btOk
            // 
            this.btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Location = new System.Drawing.Point(110, 260);
            this.btOk.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 25);
            this.btOk.TabIndex = 1;
            this.btOk.Text = "OK";
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(193, 260);
            this.btCancel.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 25);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "Cancel";
            // 
            // chkAll
            // 
            this.chkAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tableLayoutPanel1.SetColumnSpan(this.chkAll, 2);
            this.chkAll.Location = new System.Drawing.Point(0, 210);
            this.chkAll.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.chkAll.Name = "chkAll";
            this.chkAll.Properties.AllowGrayed = true;
            this.chkAll.Properties.AutoWidth = true;
            this.chkAll.Properties.Caption = "Select / Deselect &all";
            this.chkAll.Size = new System.Drawing.Size(115, 19);
            this.chkAll.TabIndex = 3;
            this.chkAll.CheckStateChanged += new System.EventHandler(this.chkAll_CheckStateChanged);
            // 
            // chkSort
            // 
            this.chkSort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tableLayoutPanel1.SetColumnSpan(this.chkSort, 2);
            this.chkSort.Location = new System.Drawing.Point(0, 233);
            this.chkSort.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.chkSort.Name = "chkSort";
            this.chkSort.Properties.AutoWidth = true;
            this.chkSort.Properties.Caption = "&Sort alphabetically";
            this.chkSort.Size = new System.Drawing.Size(110, 19);
            this.chkSort.TabIndex = 4;
            this.chkSort.CheckedChanged += new System.EventHandler(this.chkSort_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.chkColumns, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btCancel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.chkAll, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btOk, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.chkSort, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 8);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(268, 285);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // ColumnCheckedListDlg
            // 
            this.AcceptButton = this.btOk;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(284, 301);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(200, 300);
            this.Name = "FormCustomizeColumns";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Visible Columns";
            this.VisibleChanged += new System.EventHandler(this.ColumnCheckedListDlg_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.chkColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSort.Properties)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private void ApplyResources()
		{
			btOk.Text = Devart.SytaTor.CompareRes.FormCustomizeColumns_btOk_Text;
			btCancel.Text = Devart.SytaTor.CompareRes.FormCustomizeColumns_btCancel_Text;
			Text = Devart.SytaTor.CompareRes.FormCustomizeColumns_this_Text;
			chkAll.Properties.Caption = Devart.SytaTor.CompareRes.FormCustomizeColumns_chkAll_Properties_Caption;
			chkSort.Properties.Caption = Devart.SytaTor.CompareRes.FormCustomizeColumns_chkSort_Properties_Caption;
		}

		#endregion

		#region Events

		private void ColumnCheckedListDlg_VisibleChanged(object sender, EventArgs e)
		{
			// Runs on every show, so the list reflects the grid as it is now. The synthetic
			// ItemCheck call recomputes the select-all state, and sorting is re-applied to the
			// refilled list.
			if(Visible)
			{
				_isOk = false;
				FillItems(true);
				chkColumns_ItemCheck(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(0, CheckState.Checked));
				if(chkSort.Checked) chkSort_CheckedChanged(chkSort, EventArgs.Empty);
			}
		}

		private void chkColumns_MouseDown(object sender, MouseEventArgs e)
		{
			// Double clicks and dialogs without moving skip drag handling entirely.
			if(e.Clicks > 1 || !dragging) return;
			mightDragIndex = chkColumns.IndexFromPoint(new Point(e.X, e.Y));
			if(mightDragIndex != -1)
			{
				try
				{
					_dragging = false;
					var obj = chkColumns.SelectedItem;
					if(obj != null)
					{
				    	//  override dragging ability, because we start drag programm in item area only
						bool startDrag = dragging;
						if(dragging)
						{
							// we can start drag only on item`s text
							if(chkColumns.RightToLeft == RightToLeft.Yes)
							{
								// In right-to-left layout the check box sits at the right edge, so
								// the text area lies left of it.
								startDrag = e.X < chkColumns.ClientSize.Width - ckbWidth;
							}
							else
							{
								startDrag = e.X > ckbWidth;
							}
						}
						// DoDragDrop blocks until the drag ends.
						var res = startDrag ? chkColumns.DoDragDrop(obj, DragDropEffects.Move) : DragDropEffects.None;
						// No DragOver fired and nothing was dropped, so the press counts as a
						// click and toggles the item.
						if(startDrag && !_dragging && res == DragDropEffects.None)
						{
							// just check item
							chkColumns.SetItemChecked(mightDragIndex, !chkColumns.GetItemChecked(mightDragIndex));
						}
					}
				}
				finally
				{
					mightDragIndex = -1;
				}
			}
		}

		private void chkColumns_DragOver(object sender, DragEventArgs e)
		{
			_dragging = true;
			var pt = chkColumns.PointToClient(new Point(e.X, e.Y));
			int index = chkColumns.IndexFromPoint(pt);
			// Dropping onto empty space or back onto the dragged item is refused.
			e.Effect = index == -1 || index == mightDragIndex ? DragDropEffects.None : DragDropEffects.Move;
		}

		private void chkColumns_DragDrop(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;
			//  drag from outside
			if(mightDragIndex == -1) return;
			var pt = chkColumns.PointToClient(new Point(e.X, e.Y));
			int dropToIndex = chkColumns.IndexFromPoint(pt);
			if(mightDragIndex == dropToIndex || dropToIndex == -1 || dropToIndex == mightDragIndex) return;
			
			//  now we can move items
			chkColumns.BeginUpdate();
			try
			{
				object item = chkColumns.Items[mightDragIndex];

				// saving checked state to restore it
				bool checkState = chkColumns.CheckedItems.IndexOf(item) != -1;
				
				// Dropping on the last item removes the dragged item first and then appends it, so
				// it ends up last.
				if(dropToIndex == chkColumns.Items.Count - 1)
				{
					chkColumns.Items.Remove(item);
					chkColumns.Items.Add(item);
				}
				else
				{
					chkColumns.Items.Remove(item);
					chkColumns.Items.Insert(dropToIndex, item);
				}

				// setting saved checked state
				chkColumns.SetItemChecked(dropToIndex, checkState);
				// selecting current item
				chkColumns.SetSelected(dropToIndex, true);
				e.Effect = DragDropEffects.Move;
			}
			finally
			{
				chkColumns.EndUpdate();
			}
		}

		private void btOk_Click(object sender, EventArgs e)
		{
			_isOk = true;
			ApplyChanges();
		}

		private void chkAll_CheckStateChanged(object sender, EventArgs e)
		{
			// A user click can leave the box in the grayed state, which is turned into unchecked;
			// every item then follows the box.
			if(_onItemCheckDisset > 0) return;
			_onItemCheckDisset++;
			try
			{
				if(chkAll.CheckState == CheckState.Indeterminate)
				{
					chkAll.CheckState = CheckState.Unchecked;
				}
				for(int i = 0; i < ChkColumns.Items.Count; i++)
				{
					ChkColumns.SetItemChecked(i, chkAll.Checked);
				}
			}
			finally
			{
				_onItemCheckDisset--;
			}
		}

		private void chkColumns_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
		{
			if(_onItemCheckDisset > 0) return;
			_onItemCheckDisset++;
			try
			{
				// Maps the item checks to the box: all checked gives checked, none gives
				// unchecked, and a mix gives grayed.
				if(chkColumns.CheckedIndices.Count == ChkColumns.Items.Count)
				{
					chkAll.CheckState = CheckState.Checked;
				}
				else if(chkColumns.CheckedIndices.Count == 0)
				{
					chkAll.CheckState = CheckState.Unchecked;
				}
				else
				{
					chkAll.CheckState = CheckState.Indeterminate;
				}
			}
			finally
			{
				_onItemCheckDisset--;
			}
		}


		private void chkSort_CheckedChanged(object sender, EventArgs e)
		{
			chkColumns.SortOrder = chkSort.Checked ? SortOrder.Ascending : SortOrder.None;
            // Turning sorting off rebuilds the list in grid order and keeps the current check
            // marks.
            if (!chkSort.Checked) FillItems(false);
		}

		#endregion
	}
}
