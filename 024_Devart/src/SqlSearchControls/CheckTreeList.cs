/*
 * Tree list with checkboxes. A click on a node's state image or check box toggles that node's
 * check state. The before-check event is raised first, so handlers can cancel the change or
 * replace the new state, and the after-check event follows once the state is set. The class also
 * sums up the check states of the top-level nodes in one state.
 */
using System;
using System.Windows.Forms;
using Devart.Windows.Forms.XtraTreeList;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace SqlSearchControls
{
	internal class CheckTreeList : DTreeList
	{
		public CheckTreeList()
		{
		}
		public CheckState GetRootCheckState()
		{
			// hasChecked records a checked root and hasUnchecked an unchecked one; an
			// indeterminate root sets both and ends the scan.
			bool hasChecked = false;
			bool hasUnchecked = false;
			foreach (TreeListNode treeListNode in this.Nodes)
			{
				if (treeListNode.CheckState == CheckState.Checked)
				{
					hasChecked = true;
				}
				else if (treeListNode.CheckState == CheckState.Unchecked)
				{
					hasUnchecked = true;
				}
				else if (treeListNode.CheckState == CheckState.Indeterminate)
				{
					hasChecked = true;
					hasUnchecked = true;
					break;
				}
			}
			// All roots unchecked gives Unchecked and all checked gives Checked; a mix, any
			// indeterminate root, or no roots at all gives Indeterminate.
			if (hasUnchecked && !hasChecked)
			{
				return CheckState.Unchecked;
			}
			if (!hasUnchecked && hasChecked)
			{
				return CheckState.Checked;
			}
			return CheckState.Indeterminate;
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			TreeListHitInfo treeListHitInfo = base.CalcHitInfo(e.Location);
			HitInfoType hitInfoType = treeListHitInfo.HitInfoType;
			if (hitInfoType == HitInfoType.StateImage || (hitInfoType >= HitInfoType.CheckBoxEditor && hitInfoType <= HitInfoType.CheckBoxEditor + 1))
			{
				TreeListNode node = treeListHitInfo.Node;
				// The auto-filter row never toggles.
				if (node != null && !base.AutoFilterNode.Equals(node))
				{
					// The proposed state is Unchecked when the node reports Checked, and Checked
					// otherwise; handlers may change it or cancel.
					CheckNodeEventArgs checkNodeEventArgs = this.RaiseBeforeCheckNode(node, node.CheckState, node.Checked ? CheckState.Unchecked : CheckState.Checked);
					if (!checkNodeEventArgs.CanCheck)
					{
						return;
					}
					// Whether the change spreads to child nodes follows the
					// AllowRecursiveNodeChecking option.
					base.SetNodeCheckState(node, checkNodeEventArgs.State, base.OptionsBehavior.AllowRecursiveNodeChecking);
                    this.RaiseAfterCheckNode(node);
				}
			}
		}
	}
}
