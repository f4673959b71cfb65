/*
 * Shows object types as a two-level check-box tree in a drop-down page and commits the user's
 * ticks to the filter model only after OK. OnReady builds the tree from Node's TreeItem objects
 * and keeps each item in its node's Tag. UpdateControls resets the ticks from those items before
 * each opening, and OnLeave writes them back only when btOk_Click has set canApply. The "select
 * all" box and the tree drive each other: ticking a node recomputes the box, and checking or
 * clearing the box ticks or clears every node. Node must be set before OnReady, UpdateControls,
 * OnLeave or DisplayText, because each reads it without a null check.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Devart.Shell;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using System;
using SearchOperations;

namespace Devart.SytaTor.SqlSearch.View
{
    /// <summary>
    /// A drop-down page that shows object types as a two-level tree of check boxes. Ticks are
    /// written back to the TreeItem objects only on OK.
    /// </summary>
    internal class ObjectsTypeView : TypeViewBase
    {
        #region Fields

        /// <summary>
        /// Filter model that supplies the type items, the select-all state and the display text.
        /// </summary>
        private SearchTypeFilterViewModel node;

        #endregion

        #region Constructors
        public ObjectsTypeView()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the resource strings replace the captions the
            // designer set.
            this.localize();
            this.tlObjectTypeView.Tree.SelectImageList = ServiceManager.Images.ImageList;
            // Each tick in the tree recomputes the select-all box through node_AfterCheck.
            this.tlObjectTypeView.Tree.AfterCheckNode += node_AfterCheck;

            // OK is enabled while "select all" is checked or indeterminate; unchecked turns it
            // off, and the grid's own check state keeps that box in step.
            Binding okBinding = new Binding("Enabled", this.chkSelectAll, "CheckState", true, DataSourceUpdateMode.Never);
            okBinding.Format += (s, e) => e.Value = (CheckState)e.Value != CheckState.Unchecked;
            this.btOk.DataBindings.Add(okBinding);
        }

        #endregion
        #region Properties

        public SearchTypeFilterViewModel Node
        {
            get { return node; }
            set { node = value; }
        }
        public override string DisplayText
        {
            // The host editor takes this text as its value when the popup closes with OK.
            get { return this.Node.GetSelectedTypesText(); }
        }
        #endregion

        #region Methods

        public override void OnReady()
        {
            // BeginUpdate and EndUpdate keep the tree from repainting while every node is rebuilt.
            tlObjectTypeView.Tree.BeginUpdate();
            // Removes earlier nodes so that reopening does not duplicate them.
            this.tlObjectTypeView.Tree.ClearNodes();
            chkSelectAll.CheckState = this.Node.SelectAllTypes;

            foreach (TreeItem insertedNode in this.Node.GetTypeNodes())
            {
                // One root node for each type item, ticked from the item's stored State.
                TreeListNode n = this.tlObjectTypeView.Tree.AppendNode(new object[] { insertedNode.Text }, null, insertedNode.State);
                n.ImageIndex = n.SelectImageIndex = insertedNode.ImageIndex;
                // Tag holds the TreeItem so the check state can be written back in OnLeave
                // and read in UpdateControls.
                n.Tag = insertedNode;
                foreach (TreeItem childItem in insertedNode.SubNodes)
                {
                    TreeListNode nn = this.tlObjectTypeView.Tree.AppendNode(new object[] { childItem.Text }, n, childItem.State);
                    nn.ImageIndex = nn.SelectImageIndex = childItem.ImageIndex;
                    nn.Tag = childItem;
                }
            }

            // A freshly built tree has no pending changes; only OK sets this flag again.
            canApply = false;

            this.tlObjectTypeView.Tree.ExpandAll();

            tlObjectTypeView.Tree.EndUpdate();
        }

        public override void OnLeave()
        {
            // Without OK the ticks are not written back, so the TreeItem states stay as they were
            // and UpdateControls restores the tree from them on the next opening.
            if (!canApply)
            {
                tlObjectTypeView.ClearFilter();
                return;
            }

            // Copies each root's and each child's check state into its TreeItem, two levels deep,
            // matching what OnReady built.
            foreach (TreeListNode item in tlObjectTypeView.Tree.Nodes)
            {
                ((TreeItem)item.Tag).State = item.CheckState;
                foreach (TreeListNode subItem in item.Nodes)
                    ((TreeItem)subItem.Tag).State = subItem.CheckState;
            }
            // Reset so that a later leave without OK does not commit again.
            this.canApply = false;

            // Lets the model recompute its select-all state from the newly written item states.
            this.Node.UpdateSelectAllState();
        }

        public override void UpdateControls()
        {
            // Clears the filter and, below, makes every node visible again, so a page that was
            // filtered before reopens with the full tree.
            tlObjectTypeView.ClearFilter();

            this.tlObjectTypeView.Tree.BeginUpdate();

            try
            {
                this.chkSelectAll.CheckState = Node.SelectAllTypes;

                foreach (TreeListNode item in this.tlObjectTypeView.Tree.Nodes)
                {
                    foreach (TreeListNode subItem in item.Nodes)
                    {
                        // Restores ticks from the TreeItems, which discards changes left over from
                        // a popup closed without OK.
                        subItem.CheckState = ((TreeItem)subItem.Tag).State;
                        subItem.Visible = true;
                    }

                    item.CheckState = ((TreeItem)item.Tag).State;
                    item.Visible = true;
                }
            }
            finally
            {
                // The finally block pairs EndUpdate with BeginUpdate even if a Tag is not a
                // TreeItem and the cast throws.
                this.tlObjectTypeView.Tree.EndUpdate();
            }
        }

        #endregion

        #region Event Handlers


        private void node_AfterCheck(object sender, NodeEventArgs e)
        {
            // Copies the tree's root-level state into the box. For example, two of three types
            // ticked gives Indeterminate, and through the binding OK stays enabled.
            chkSelectAll.CheckState = this.tlObjectTypeView.Tree.GetRootCheckState();
        }


        private void CheckedChanged(object sender, EventArgs e)
        {
            // Indeterminate comes from node_AfterCheck reporting a mixed tree, so that case leaves
            // the ticks as they are.
            switch (chkSelectAll.CheckState)
            {
                case CheckState.Checked:
                    tlObjectTypeView.Tree.CheckAll();
                    break;
                case CheckState.Unchecked:
                    tlObjectTypeView.Tree.UncheckAll();
                    break;
                case CheckState.Indeterminate:
                    break;
            }
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // OK does nothing when no node is ticked or when nothing listens to CloseRequested;
            // canApply is set only when the close request is actually raised.
            if (tlObjectTypeView.Tree.GetAllCheckedNodes().Count > 0)
            {
                if (CloseRequested != null)
                {
                    canApply = true;
                    CloseRequested(this, new global::Devart.Shell.EventArgs<bool>(true));
                }
            }
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Cancel raises false without setting canApply, so OnLeave discards the ticks.
            if (CloseRequested != null)
                CloseRequested(this, new global::Devart.Shell.EventArgs<bool>(false));
        }
        #endregion


        #region Events

        /// <summary>
        /// Raised with true for OK and false for Cancel; the host editor closes or cancels its
        /// popup to match.
        /// </summary>
        public event global::System.EventHandler<global::Devart.Shell.EventArgs<bool>> CloseRequested;

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private global::System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }


        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private SqlSearchControls.FilteredTree tlObjectTypeView;
        private Devart.Windows.Forms.XtraEditors.DCheckEdit chkSelectAll;
        private DevExpress.XtraEditors.SimpleButton btOk;
        private DevExpress.XtraEditors.SimpleButton btCancel;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.chkSelectAll = new Devart.Windows.Forms.XtraEditors.DCheckEdit();
            this.tlObjectTypeView = new SqlSearchControls.FilteredTree();
            this.btOk = new DevExpress.XtraEditors.SimpleButton();
            this.btCancel = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSelectAll.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.Controls.Add(this.chkSelectAll, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tlObjectTypeView, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.btOk, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.btCancel, 2, 2);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(310, 310);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel.SetColumnSpan(this.chkSelectAll, 3);
            this.chkSelectAll.Location = new System.Drawing.Point(8, 8);
            this.chkSelectAll.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Properties.AllowGrayed = true;
            this.chkSelectAll.Properties.AutoWidth = true;
            this.chkSelectAll.Properties.Caption = "All object types";
            this.chkSelectAll.Size = new System.Drawing.Size(96, 19);
            this.chkSelectAll.TabIndex = 1;
            this.chkSelectAll.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // tlObjectTypeView
            // 
            this.tlObjectTypeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel.SetColumnSpan(this.tlObjectTypeView, 3);
            this.tlObjectTypeView.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tlObjectTypeView.Location = new System.Drawing.Point(8, 35);
            this.tlObjectTypeView.Margin = new System.Windows.Forms.Padding(8, 8, 8, 8);
            this.tlObjectTypeView.Name = "tlObjectTypeView";
            this.tlObjectTypeView.Size = new System.Drawing.Size(294, 243);
            this.tlObjectTypeView.TabIndex = 0;
            // 
            // btOk
            // 
            this.btOk.Location = new System.Drawing.Point(144, 286);
            this.btOk.Margin = new System.Windows.Forms.Padding(8, 0, 4, 0);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 24);
            this.btOk.TabIndex = 2;
            this.btOk.Text = "OK";
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(227, 286);
            this.btCancel.Margin = new System.Windows.Forms.Padding(4, 0, 8, 0);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 24);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Cancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // ObjectsTypeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ObjectsTypeView";
            this.Size = new System.Drawing.Size(310, 310);
            this.tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkSelectAll.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void localize()
        {
            this.chkSelectAll.Properties.Caption = global::Devart.SytaTor.SqlSearchRes.ObjectsTypeView_chkSelectAll_Properties_Caption;
            this.btOk.Text = global::Devart.SytaTor.SqlSearchRes.ObjectsTypeView_btOk_Text;
            this.btCancel.Text = global::Devart.SytaTor.SqlSearchRes.ObjectsTypeView_btCancel_Text;

        }

        #endregion

    }
}
