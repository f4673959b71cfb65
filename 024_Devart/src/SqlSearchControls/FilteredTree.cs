/*
 * A control that pairs a filter box with a checkable, filterable tree. The filter box's
 * ApplyFilter event sets the tree's find text and expands every node. Keys pressed in the tree,
 * other than Left and Right, move focus to the filter box and forward letters and digits to it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.Shell.Controls;
using Devart.Windows.Forms.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace SqlSearchControls
{
	/// <summary>
	/// A checkable tree with a filter box above it; typed letters go to the filter box.
	/// </summary>
	internal class FilteredTree : ScalableControl
	{
		private IContainer components;
		private CheckTreeList tree;
		private TreeListColumn treeListColumn;
		private FilterEdit filterEdit;
		private BorderControl borderControl;
		public FilteredTree()
		{
			this.InitializeComponent();
			this.filterEdit.ApplyFilter += new EventHandler<ApplyFilterEventArgs>(this.OnApplyFilter);
		}
		/// <summary>
		/// Lets callers work with the inner tree directly, while the filter wiring stays inside
		/// this control.
		/// </summary>
		internal CheckTreeList Tree
		{
			get
			{
				return this.tree;
			}
		}

		public void ClearFilter()
		{
			this.filterEdit.ClearFilter();
			// The filter box and the tree's find text are cleared together so they stay in step.
			this.tree.FindFilterText = string.Empty;
		}

		private void OnTreeKeyDown(object sender, KeyEventArgs e)
		{
			TreeList treeList = this.tree;
			// Keys are ignored when nothing is selected, since only the first selected node is
			// used.
			if (treeList.Selection.Count == 0)
			{
				return;
			}
			// Right and Left expand or collapse only the first selected node and are marked
			// handled.
			if (e.KeyCode == Keys.Right)
			{
				treeList.Selection[0].Expanded = true;
				e.Handled = true;
				return;
			}
			if (e.KeyCode == Keys.Left)
			{
				treeList.Selection[0].Expanded = false;
				e.Handled = true;
				return;
			}
			// Any other key moves focus to the filter box; only a single letter or digit is
			// forwarded, lower-cased unless Shift is held.
			this.filterEdit.Focus();
			// For Keys.A this gives "A", which is sent as 'a' unless Shift is held;
			// multi-character names such as "Space" are not forwarded.
			string text = new KeysConverter().ConvertToString(e.KeyCode);
			if (text.Length == 1 && char.IsLetterOrDigit(text[0]))
			{
				this.filterEdit.SendKey(null, new KeyPressEventArgs(e.Shift ? text[0] : char.ToLower(text[0])));
				e.Handled = true;
			}
		}
		private void OnApplyFilter(object sender, ApplyFilterEventArgs e)
		{
			this.tree.FindFilterText = e.FilterValue;
			// Every node is expanded so matches inside collapsed branches can be seen, then the
			// focused node is scrolled into view.
			this.tree.NodesIterator.DoOperation(new ExpandNodeOperation());
			this.tree.MakeNodeVisible(this.tree.FocusedNode);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Turns recursive checking on and editing and copying off. The filter box is added after
		/// the Fill-docked border, so it docks to the top first and the border fills the space
		/// below it.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new Container();
            this.tree = new CheckTreeList();
            this.treeListColumn = new TreeListColumn();
            this.filterEdit = new FilterEdit();
            this.borderControl = new BorderControl();
            ((System.ComponentModel.ISupportInitialize)this.tree).BeginInit();
            base.SuspendLayout();

            this.tree.BorderStyle = BorderStyles.NoBorder;
            this.tree.Columns.AddRange(new TreeListColumn[]
            {
                this.treeListColumn
            });
            this.tree.Location = new System.Drawing.Point(60, 84);
            this.tree.Dock = DockStyle.Fill;
            this.tree.Margin = new Padding(8);
            this.tree.Name = "tree";
            this.tree.OptionsClipboard.AllowCopy = DefaultBoolean.False;
            this.tree.OptionsBehavior.AllowExpandOnDblClick = false;
            this.tree.OptionsBehavior.AllowRecursiveNodeChecking = true;
            this.tree.OptionsBehavior.Editable = false;
            this.tree.OptionsBehavior.EnableFiltering = true;
            this.tree.OptionsFind.ShowClearButton = false;
            this.tree.OptionsFind.ShowCloseButton = false;
            this.tree.OptionsFind.ShowFindButton = false;
            this.tree.OptionsView.ShowCheckBoxes = true;
            this.tree.OptionsView.ShowColumns = false;
            this.tree.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.tree.OptionsView.ShowHorzLines = false;
            this.tree.OptionsView.ShowIndicator = false;
            this.tree.OptionsView.ShowVertLines = false;
            this.tree.Size = new System.Drawing.Size(108, 84);
            this.tree.TabIndex = 0;
            this.tree.TreeLineStyle = LineStyle.Percent50;
            this.tree.KeyDown += new KeyEventHandler(this.OnTreeKeyDown);

            this.treeListColumn.FieldName = "Name";
            this.treeListColumn.MinWidth = 32;
            this.treeListColumn.Name = "treeListColumn";
            this.treeListColumn.Visible = true;
            this.treeListColumn.VisibleIndex = 0;

            this.filterEdit.Dock = DockStyle.Top;
            this.filterEdit.BorderStyle = BorderStyles.Default;
            this.filterEdit.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.filterEdit.Location = new System.Drawing.Point(0, 0);
            this.filterEdit.Name = "filterControl1";
            this.filterEdit.ReadOnly = false;
            this.filterEdit.ShowCount = false;
            this.filterEdit.Size = new System.Drawing.Size(258, 20);
            this.filterEdit.TabIndex = 4;

            this.borderControl.Dock = DockStyle.Fill;
            this.borderControl.Location = new System.Drawing.Point(0, 20);
            this.borderControl.Name = "borderControl";
            this.borderControl.Padding = new Padding(1, 0, 1, 1);
            this.borderControl.Size = new System.Drawing.Size(258, 202);
            this.borderControl.TabIndex = 5;
            this.borderControl.Controls.Add(this.tree);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.borderControl);
            base.Controls.Add(this.filterEdit);
            base.Name = "FilteredTree";
            base.Size = new System.Drawing.Size(258, 222);

            ((System.ComponentModel.ISupportInitialize)this.tree).EndInit();
            base.ResumeLayout(false);
        }
    }
}
