/*
 * A WinForms control that shows a checkable document tree in a DevExpress TreeList, with a filter
 * box above it. Show(TreeViewModel) rebuilds the whole tree in unbound mode: a cover page node, a
 * servers node and each server's subtree. Nodes whose children are not loaded yet still get an
 * expand button. Expanding one records it in loadingNodes and asks the presenter to load it
 * asynchronously, and Show(TreeNodeViewModel) later fills it in. Check and focus changes go to the
 * presenter, and those handlers are detached while nodes are built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms.Data;
using DocumenterTree;
using FilterControl = Devart.Shell.Controls.FilterControl;

namespace Devart.SytaTor.Documenter.Views
{
	public class TreeView : ScalableControl
	{
		/// <summary>
		/// The filter control is created after InitializeComponent because it is placed into
		/// tableLayoutPanel1, in row 0 above the border row 1 and the tree row 2.
		/// </summary>
		public TreeView()
		{
			InitializeComponent();
			filterControl = CreateFilterControl();
			tableLayoutPanel1.Controls.Add(filterControl, 0, 0);
			treeList.SelectImageList = ServiceManager.Images.ImageList;
			treeList.MouseDown += TreeList_MouseDown;
			treeList.KeyDown += TreeList_KeyDown;
			BackColor = ServiceManager.VisualStyle.GetColor(SkinColors.LightBorder);
			loadingNodes = new List<TreeListNode>();
			tableLayoutPanel1.BackColor = ServiceManager.VisualStyle.GetColor(SkinColors.DockToolWindowCaption);
		}

		/// <summary>
		/// Right and Left expand or collapse the first selected node. A single letter or digit key
		/// starts filtering: pressing A without Shift puts "a" in the filter box, and the key stays
		/// unhandled so the TreeList still gets it.
		/// </summary>
		private void TreeList_KeyDown(object sender, KeyEventArgs e)
		{
			if (treeList.Selection.Count == 0)
			{
				return;
			}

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
			// Keys with longer names, such as "F1", fail the length test and are ignored.
			KeysConverter k = new KeysConverter();
			string key = k.ConvertToString(e.KeyCode);
			if (key.Length == 1 && char.IsLetterOrDigit(key[0]))
			{
				if (!e.Shift)
				{
					key = key.ToLower();
				}
				filterControl.SetTextAndActivate(key);
				e.Handled = false;
			}
		}

		internal DocumentTreeController GetPresenter()
		{
			return presenter;
		}

		internal void SetPresenter(DocumentTreeController value)
		{
			presenter = value;
		}

		/// <summary>
		/// Null when no node is focused or when the focused node's Tag is not a TreeNodeViewModel.
		/// </summary>
		public TreeNodeViewModel SelectedNode
		{
			get
			{
				if (treeList.FocusedNode == null)
					return null;
				return treeList.FocusedNode.Tag as TreeNodeViewModel;
			}
		}

		/// <summary>
		/// The predicate casts every node's Tag, so each node must hold a TreeNodeViewModel.
		/// Setting FocusedNode raises FocusedNodeChanged, which publishes the selection to the
		/// presenter.
		/// </summary>
		public bool NavigateToNode(string uid)
		{
			TreeListNode node = treeList.FindNode(p => ((TreeNodeViewModel)p.Tag).Uid == uid);
			if (node != null)
				treeList.FocusedNode = node;
			return node != null;
		}

		/// <summary>
		/// Handlers are detached first so that appending nodes and setting Checked neither queue
		/// checked nodes nor publish selections. loadingNodes is cleared because its nodes are
		/// removed. When Servers is null the tree is left empty.
		/// </summary>
		public void Show(TreeViewModel model)
		{
			treeList.NodeChanged -= treeList_NodeChanged;
			treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;
			loadingNodes.Clear();
			treeList.BeginUnboundLoad();
			treeList.ClearNodes();
			// The model is kept in Tag so the collapse button can count servers.
			treeList.Tag = model;
			TreeListNode serversNode = null;
			TreeListNode coverPageNode = null;
			try
			{
				if (model.Servers != null)
				{
					TreeNodeViewModel coverPageModel = model.CoverPage;
					coverPageNode = treeList.AppendNode(null, null, coverPageModel);
					coverPageModel.SetNativeNode(coverPageNode);
					coverPageNode.Checked = coverPageModel.Checked;

					TreeNodeViewModel serversModel = model.ServersPage;
					serversNode = treeList.AppendNode(null, null, serversModel);
					serversModel.SetNativeNode(serversNode);
					serversNode.Checked = serversModel.Checked;

					foreach (TreeNodeViewModel server in model.Servers)
					{
						TreeListNode lastNode = treeList.AppendNode(null, serversNode, server);
						server.SetNativeNode(lastNode);
						AddChildNodesViewModel(lastNode, server);
					}
				}
			}
			finally
			{
				// Runs in finally so the tree leaves unbound-load mode even if a model throws
				// while nodes are appended.
				treeList.EndUnboundLoad();
			}
			// Reapplies the current filter text to the rebuilt nodes.
			if (!string.IsNullOrEmpty(treeList.FindFilterText))
			{
				FilterTree();
			}

			collapseAll.Enabled = treeList.Nodes.Count > 0;

			treeList.NodeChanged += treeList_NodeChanged;
			treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;
			if (coverPageNode != null)
			{
				// Called directly so the presenter publishes a selection after each rebuild; the
				// handler does not read its arguments.
				treeList_FocusedNodeChanged(treeList, new FocusedNodeChangedEventArgs(coverPageNode, coverPageNode));
			}
		}

		/// <summary>
		/// Precondition: the model's node was recorded by treeList_BeforeExpand. Otherwise
		/// FindIndex gives -1 and the indexer throws. Only NodeChanged is detached here, so
		/// appending children does not queue check changes.
		/// </summary>
		public void Show(TreeNodeViewModel model)
		{
			treeList.NodeChanged -= treeList_NodeChanged;
			treeList.BeginUnboundLoad();
			try
			{
				int index = loadingNodes.FindIndex(n => n.Tag == model);
				TreeListNode node = loadingNodes[index];
				loadingNodes.RemoveAt(index);
				AddChildNodesViewModel(node, model);
			}
			finally
			{
				treeList.EndUnboundLoad();
				treeList.NodeChanged += treeList_NodeChanged;
			}
		}

		public string FindFilterText
		{
			get { return treeList.FindFilterText; }
			// The focused node is scrolled into view after every node has been expanded, even when
			// the text is empty.
			set
			{
				treeList.FindFilterText = value;
				if (!string.IsNullOrEmpty(treeList.FindFilterText))
				{
					FilterTree();
				}
				Expand();
				treeList.MakeNodeVisible(treeList.FocusedNode);
			}
		}

		public void Expand()
		{
			ExpandAllNodes(this, EventArgs.Empty);
		}

		/// <summary>
		/// Leaves loadingNodes and the event handlers untouched.
		/// </summary>
		internal void ResetTree()
		{
			treeList.BeginUnboundLoad();
			treeList.ClearNodes();
			treeList.EndUnboundLoad();
		}

		internal void SetStateImageList(object p)
		{
			treeList.StateImageList = p;
		}

		/// <summary>
		/// Builds children depth-first. A child is checked when its model is Checked or its
		/// DocModel is Included. A model without nodes that CanHaveNodes still gets an expand
		/// button, so that expanding it can trigger loading.
		/// </summary>
		private void AddChildNodesViewModel(TreeListNode node, TreeNodeViewModel model)
		{
			if (model.HasNodes)
			{
				// Recursive fill nodes.
				node.HasChildren = true;
				for (int i = 0; i < model.Nodes.Count; ++i)
				{
					TreeNodeViewModel childModel = model.Nodes[i];
					TreeListNode childNode = treeList.AppendNode(null, node, childModel);
					treeList.SetNodeCheckState(childNode, (childModel.Checked || childModel.DocModel.Included) ? CheckState.Checked : CheckState.Unchecked, true);
					childModel.SetNativeNode(childNode);
					AddChildNodesViewModel(childNode, childModel);
				}
			}
			else
			{
				node.Checked = model.Checked;
				if (model.CanHaveNodes)
				{
					node.HasChildren = true;
				}
			}
		}

		/// <summary>
		/// Visits only root nodes. A visible root that allows filtering is hidden when none of its
		/// descendants is still visible.
		/// </summary>
		private void FilterTree()
		{
			foreach (TreeListNode node in treeList.Nodes)
			{
				TreeNodeViewModel model = (TreeNodeViewModel)node.Tag;
				if (node.Visible && model.AllowFilter)
				{
					node.Visible = CheckNodesVisibility(node);
				}
			}
		}

		/// <summary>
		/// Hides each child that has loaded children but no visible ones. It returns true at the
		/// first visible child without loaded children, so later siblings are left as they are.
		/// Example: a server whose two databases have no visible children hides both and then
		/// returns false.
		/// </summary>
		private bool CheckNodesVisibility(TreeListNode parent)
		{
			foreach (TreeListNode childNode in parent.Nodes)
			{
				TreeNodeViewModel model = (TreeNodeViewModel)childNode.Tag;
				if (model.CanHaveNodes && model.Nodes.Count > 0 && childNode.Visible)
				{
					childNode.Visible = CheckNodesVisibility(childNode);
				}
				else
					if (childNode.Visible)
					return true;
			}
			foreach (TreeListNode childNode in parent.Nodes)
			{
				if (childNode.Visible == true)
				{
					return true;
				}
			}
			return false;
		}

		private FilterControl CreateFilterControl()
		{
			FilterControl control = new FilterControl
			{
				Size = new System.Drawing.Size(220, 24),
				EditorBorderStyle = BorderStyles.NoBorder,
				Margin = new System.Windows.Forms.Padding(4, 0, 0, 0),
				ShowCount = false,
				Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))),
			};
			// Kept in a field so Show can enable it only when the tree has nodes.
			collapseAll = new EditorButton();
			collapseAll.Kind = ButtonPredefines.Glyph;
			collapseAll.Image = ServiceManager.Images.GetImage(ImageSR.ARROWANGLEDOWN, SkinColors.DockToolWindowCaption);
			collapseAll.ToolTip = ControlsSR.CollapseAll;
			control.AddButton(collapseAll);
			control.ApplyFilter += FilterControl_ApplyFilter;
			control.ButtonClick += filterControl_ButtonClick;
			return control;
		}

		void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			GetPresenter().PublishSelectedNode();
		}

		/// <summary>
		/// Only check-state changes are queued; other node changes are ignored.
		/// </summary>
		void treeList_NodeChanged(object sender, NodeChangedEventArgs e)
		{
			if (e.ChangeType == NodeChangeTypeEnum.CheckedState)
			{
				TreeNodeViewModel node = (TreeNodeViewModel)e.Node.Tag;
				GetPresenter().QueueCheckedNode(node);
			}
		}

		/// <summary>
		/// If the doc model validates and the node can have children but has none loaded, the node
		/// is recorded and the presenter loads it asynchronously. Otherwise a non-empty validation
		/// message is shown. Expansion is never cancelled.
		/// </summary>
		void treeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
			TreeNodeViewModel model = (TreeNodeViewModel)e.Node.Tag;
			string message;
			if (GetPresenter().TryValidateDocModel(model, out message) && model.CanHaveNodes && model.Nodes.Count == 0)
			{
				loadingNodes.Add(e.Node);
				GetPresenter().LoadNodeAsync(model);
				return;
			}
			if (!string.IsNullOrEmpty(message))
			{
				ServiceManager.Messages.ShowError(null, message);
			}
		}

		/// <summary>
		/// ExpandNodesOperation skips nodes that could have children but have none loaded, so
		/// Expand all does not start loads through BeforeExpand.
		/// </summary>
		void ExpandAllNodes(object sender, EventArgs e)
		{
			treeList.NodesIterator.DoOperation(new ExpandNodesOperation());
		}

		private void treeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
		{
			if (e.Node.CheckState == CheckState.Unchecked)
			{
				if (e.Node == treeList.FocusedNode)
				{
					e.Appearance.Options.UseForeColor = true;
					e.Appearance.ForeColor = e.Column == treeList.FocusedColumn ?
						treeList.ViewInfo.PaintAppearance.FocusedCell.ForeColor :
						treeList.ViewInfo.PaintAppearance.FocusedRow.ForeColor;
				}
				else
				{
					e.Appearance.Options.UseForeColor = true;
					e.Appearance.ForeColor = treeList.ViewInfo.PaintAppearance.Row.ForeColor.ReduceLuminosity();
				}
			}
		}

		/// <summary>
		/// Nodes exempt from filtering, and nodes with loaded children, are kept visible and marked
		/// handled so the built-in filter does not hide them. FilterTree later hides branches that
		/// have no visible leaves.
		/// </summary>
		private void treeList_FilterNode(object sender, FilterNodeEventArgs e)
		{
			TreeNodeViewModel model = (TreeNodeViewModel)e.Node.Tag;
			if (model.AllowFilter == false || model.CanHaveNodes && model.HasNodes)
			{
				e.Node.Visible = true;
				e.Handled = true;
			}
		}

		/// <summary>
		/// Focuses the node under the pointer for any mouse button, so a right-click also changes
		/// the selection.
		/// </summary>
		private void TreeList_MouseDown(object sender, MouseEventArgs e)
		{
			TreeListHitInfo info = treeList.CalcHitInfo(e.Location);
			if (info.Node != null)
			{
				treeList.FocusedNode = info.Node;
			}
		}

		private void filterControl_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			if (e.Button.Kind == ButtonPredefines.Glyph)
			{
				// Nodes deeper than Level collapse. With fewer than two servers, Level 1 keeps the
				// lone server open under the servers node; otherwise only the roots stay open,
				// which lists the servers.
				if (((TreeViewModel)(treeList.Tag)).Servers.Count() < 2)
				{
					treeList.NodesIterator.DoOperation(new CollapseToLevelOperation { Level = 1 });
				}
				else
				{
					treeList.NodesIterator.DoOperation(new CollapseToLevelOperation { Level = 0 });
				}
			}
		}

		private void FilterControl_ApplyFilter(object sender, ApplyFilterEventArgs e)
		{
			FindFilterText = e.FilterValue;
		}

		/// <summary>
		/// While a model has a loading image, it is drawn in place of the node's select image.
		/// </summary>
		private void treeList_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
		{
			TreeNodeViewModel model = ((TreeNodeViewModel)e.Node.Tag);
			if (model.LoadingImage != null)
			{
				e.Graphics.DrawImage(model.LoadingImage, e.SelectImageLocation);
				e.Handled = true;
			}
		}

		private class CustomTreeListViewInfo : TreeListViewInfo
		{
			public CustomTreeListViewInfo(CustomTreeList treeList) : base(treeList)
			{
			}

			/// <summary>
			/// Data starts after the node's indent. LeftCoord is subtracted only when no columns
			/// are fixed left, so the cells follow horizontal scrolling.
			/// </summary>
			protected override Point GetDataBoundsLocation(TreeListNode node, int rowY)
			{
				int offset = HasFixedLeft ? 0 : base.TreeList.LeftCoord;
				return new Point(CalcLeftNodeRight(node) - offset + ViewRects.Client.Left + ViewRects.IndicatorWidth, rowY);
			}

			internal int CalcLeftNodeRight(TreeListNode node)
			{
				if (node is TreeListAutoFilterNode) return 0;
				// The indent uses the node's visible level. Example: view level 2, LevelWidth 18,
				// select image 16 and checkbox 16 gives 36+16+16 = 68, plus the state image width
				// when StateImageIndex is 0 or more.
				int num = GetViewLevel(DevExpress.XtraTreeList.Internal.TreeListFilterHelper.CalcVisibleNodeLevel(node)) * RC.LevelWidth + RC.SelectImageSize.Width + RC.CheckBoxSize.Width;
				if (node.StateImageIndex >= 0)
					num += RC.StateImageSize.Width;
				return num;
			}
		}

		private class CustomTreeList : TreeList
		{
			protected override TreeListViewInfo CreateViewInfo()
			{
				return new CustomTreeListViewInfo(this);
			}
		}

		private class ExpandNodesOperation : TreeListOperation
		{
			public override void Execute(TreeListNode node)
			{
				TreeNodeViewModel model = (TreeNodeViewModel)node.Tag;
				if (!model.CanHaveNodes || model.Nodes.Count != 0)
				{
					node.Expanded = true;
				}
			}
		}

		private class CollapseToLevelOperation : TreeListOperation
		{
			public int Level { get; set; }

			public override void Execute(TreeListNode node)
			{
				if (node.Level > Level)
				{
					node.Expanded = false;
				}
			}
		}

		private class FocusCheckedNodeOperation : TreeListOperation
		{
			DevExpress.XtraTreeList.TreeList _treeList;
			bool success;
			public FocusCheckedNodeOperation(TreeList treeList)
			{
				this._treeList = treeList;
			}

			public override bool CanContinueIteration(TreeListNode node)
			{
				if (success)
				{
					return false;
				}

				return true;
			}

			public override void Execute(TreeListNode node)
			{
				if (node.CheckState == CheckState.Checked)
				{
					_treeList.SetFocusedNode(node);
					success = true;
				}
			}
		}

		/// <summary>
		/// View models of nodes still waiting to load are passed to TryDispose and detached from
		/// their nodes.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (loadingNodes != null)
				{
					for (int i = 0; i < loadingNodes.Count; i++)
					{
						if (loadingNodes[i] != null && loadingNodes[i].Tag != null)
						{
							loadingNodes[i].Tag.TryDispose();
							loadingNodes[i].Tag = null;
						}
					}
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			treeList = new CustomTreeList();
			columnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			border = new BorderControl();
			((System.ComponentModel.ISupportInitialize)(treeList)).BeginInit();
			tableLayoutPanel1.SuspendLayout();
			SuspendLayout();
			// 
			// treeList
			// 
			treeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			columnName
			});
			treeList.Dock = System.Windows.Forms.DockStyle.Fill;
			treeList.Location = new System.Drawing.Point(0, 1);
			treeList.Margin = new System.Windows.Forms.Padding(0);
			treeList.Name = "treeList";
			treeList.OptionsBehavior.AllowRecursiveNodeChecking = true;
			treeList.OptionsBehavior.Editable = false;
			treeList.OptionsBehavior.EnableFiltering = true;
			treeList.OptionsFind.FindMode = DevExpress.XtraTreeList.FindMode.Always;
			treeList.OptionsFind.ShowClearButton = false;
			treeList.OptionsFind.ShowCloseButton = false;
			treeList.OptionsFind.ShowFindButton = false;
			treeList.OptionsMenu.ShowAutoFilterRowItem = false;
			treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			treeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
			treeList.OptionsView.ShowCheckBoxes = true;
			treeList.OptionsView.ShowColumns = false;
			treeList.OptionsView.ShowHorzLines = false;
			treeList.OptionsView.ShowIndicator = false;
			treeList.OptionsView.ShowVertLines = false;
			treeList.Size = new System.Drawing.Size(300, 299);
			treeList.TabIndex = 4;
			treeList.TreeLineStyle = LineStyle.None;
			treeList.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(treeList_BeforeExpand);
			treeList.NodeChanged += new DevExpress.XtraTreeList.NodeChangedEventHandler(treeList_NodeChanged);
			treeList.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(treeList_CustomDrawNodeImages);
			treeList.FilterNode += new DevExpress.XtraTreeList.FilterNodeEventHandler(treeList_FilterNode);

			columnName.AllowIncrementalSearch = false;
			columnName.FieldName = "Name";
			columnName.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
			columnName.MinWidth = 32;
			columnName.Name = "columnName";
			columnName.OptionsColumn.AllowEdit = false;
			columnName.OptionsColumn.AllowMove = false;
			columnName.OptionsColumn.AllowSort = false;
			columnName.Visible = true;
			columnName.VisibleIndex = 0;
			columnName.Width = 91;
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			tableLayoutPanel1.Controls.Add(treeList, 0, 2);
			tableLayoutPanel1.Controls.Add(border, 0, 1);
			tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel1.Name = "tableLayoutPanel";
			tableLayoutPanel1.RowCount = 3;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel1.Size = new System.Drawing.Size(300, 300);
			tableLayoutPanel1.TabIndex = 1;
			//
			// border
			//
			border.Dock = System.Windows.Forms.DockStyle.Fill;
			border.Location = new System.Drawing.Point(0, 0);
			border.Margin = new System.Windows.Forms.Padding(0);
			border.Name = "border";
			border.Size = new System.Drawing.Size(300, 1);
			border.TabIndex = 5;
			//
			// TreeView
			//
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.Window;
			Controls.Add(tableLayoutPanel1);
			Name = "TreeView";
			Size = new System.Drawing.Size(300, 300);
			((System.ComponentModel.ISupportInitialize)(treeList)).EndInit();
			tableLayoutPanel1.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set through SetPresenter. It must be set before any focus, check or expand event,
		/// because the handlers dereference it.
		/// </summary>
		DocumentTreeController presenter;
		System.ComponentModel.IContainer components;
		TreeList treeList;
		System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		DevExpress.XtraTreeList.Columns.TreeListColumn columnName;
		FilterControl filterControl;
		EditorButton collapseAll;
		/// <summary>
		/// Nodes whose children were requested in treeList_BeforeExpand and are not yet filled in
		/// by Show(TreeNodeViewModel).
		/// </summary>
		List<TreeListNode> loadingNodes;
		BorderControl border;
	}
}
