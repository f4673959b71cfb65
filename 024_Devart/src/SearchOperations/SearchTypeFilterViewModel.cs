/*
 * Keeps the object-type filter tree of the search in step with the selected types stored in
 * SqlSearchSettings. LoadTypeGroups rebuilds the tree of groups and type leaves from the
 * provider's type groups. It prunes stored selections the current search mode does not support,
 * then tells the view it is ready on the view's thread. After the user toggles leaves,
 * UpdateSelectAllState recomputes the selected set and the tri-state select-all box.
 * GetSelectedTypesText turns that selection into summary text.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Devart.SytaTor;
using Devart.SytaTor.UI;
using Devart.Shell;
using Devart.SytaTor.SqlSearch.Common;
using Devart.SytaTor.SqlSearch.View;

namespace SearchOperations
{
    internal class SearchTypeFilterViewModel : INotifyPropertyChanged
    {
        private ObjectsTypeView view;
        private SqlSearchSettings model;
        private ICollection<string> selectedTypes;
        /// <summary>
        /// Checked means every type is selected, Unchecked means none, and Indeterminate means a
        /// partial selection.
        /// </summary>
        private CheckState selectAllTypes = CheckState.Checked;
        private ICollection<TreeItem> typeNodes;

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public SearchTypeFilterViewModel(SqlSearchSettings searchModel, ObjectsTypeView searchView)
        {
            view = searchView;
            view.Node = this;
            model = searchModel;
            selectedTypes = searchModel.GetSelectedTypes();
            SetTypeNodes(new List<TreeItem>());
            SelectAllTypes = CheckState.Checked;
        }

        public CheckState SelectAllTypes
        {
            get { return selectAllTypes; }
            private set
            {
                selectAllTypes = value;
                PropertyChanged(this, new PropertyChangedEventArgs("SelectAllTypes"));
            }
        }

        public ICollection<TreeItem> GetTypeNodes() { return typeNodes; }
        private void SetTypeNodes(ICollection<TreeItem> nodes) { typeNodes = nodes; }

        public string GetSelectedTypesText()
        {
            // With every type selected, the summary is one generic label instead of the full list.
            if (SelectAllTypes == CheckState.Checked)
                return CommonServicesSR.SqlSearchObjectTypesString;

            var text = new StringBuilder();

            foreach (var type in selectedTypes)
                text.AppendFormat(text.Length == 0 ? "{0}" : "; {0}", SytaTorUtils.GetStringResourceByType(type, true));

            return text.ToString();
        }

        public void UpdateSelectAllState()
        {
            // The selection is rebuilt from scratch from the checked leaves; group nodes are not
            // read.
            selectedTypes.Clear();
            var hasUnchecked = false;

            foreach (var group in GetTypeNodes())
            {
                foreach (var node in group.SubNodes)
                {
                    if (node.State == CheckState.Checked)
                        selectedTypes.Add(node.Value);
                    else
                        hasUnchecked = true;
                }
            }

            // Examples: 3 checked and 0 unchecked leaves give Checked, 2 and 1 give Indeterminate,
            // 0 and 3 give Unchecked, and a tree with no leaves gives Indeterminate.
            if (hasUnchecked)
                SelectAllTypes = selectedTypes.Count > 0 ? CheckState.Indeterminate : CheckState.Unchecked;
            else
                SelectAllTypes = selectedTypes.Count > 0 ? CheckState.Checked : CheckState.Indeterminate;
        }

        public void LoadTypeGroups(Dictionary<string, List<string>> typeGroups, IDbObjectFindProvider findProvider)
        {
            // A full or empty selection is cleared here so it can be refilled below; a partial
            // selection is kept so its checked leaves survive the reload.
            if (SelectAllTypes == CheckState.Checked || SelectAllTypes == CheckState.Unchecked)
                model.GetSelectedTypes().Clear();
            
            GetTypeNodes().Clear();
            
            foreach (var group in typeGroups)
            {
                var groupNode = new TreeItem(
                    findProvider.GetDisplayGroupNameByType(group.Key),
                    group.Key,
                    ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByTypeCollection(group.Key + "Folder"), SkinColors.Medium),
                    CheckState.Unchecked);
                    
                GetTypeNodes().Add(groupNode);

                // The provider is asked once per group, so the pruning below runs again for each
                // group against the same mode.
                var searchTypes = findProvider.GetSearchObjectTypes(model.ObjectSearchMode);
                
                // Removes stored types the current mode cannot search. The index-- makes the next
                // pass recheck the slot the removal shifted into: for [A,B,C] with B unsupported,
                // B is dropped and C is then tested at index 1.
                for (var index = -1; ++index < model.GetSelectedTypes().Count;)
                {
                    if (!searchTypes.Contains(model.GetSelectedTypes()[index]))
                    {
                        model.GetSelectedTypes().RemoveAt(index);
                        index--;
                    }
                }
                
                // An empty selection, whether cleared above or pruned to nothing, switches to
                // select-all, and every type of this group and of later groups is then added and
                // checked.
                if (model.GetSelectedTypes().Count == 0)
                    SelectAllTypes = CheckState.Checked;

                foreach (var type in group.Value)
                {
                    if (SelectAllTypes == CheckState.Checked)
                        model.GetSelectedTypes().Add(type);

                    groupNode.SubNodes.Add(new TreeItem(
                        SytaTorUtils.GetStringResourceByType(type, true),
                        type,
                        ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(type), SkinColors.Medium),
                        model.GetSelectedTypes().Contains(type) ? CheckState.Checked : CheckState.Unchecked
                    ));
                }
            }

            foreach (var node in GetTypeNodes())
                node.State = GetGroupCheckState(node.SubNodes);

            // The view is told on the thread that owns it, so the call is marshalled when this
            // runs on another thread.
            if (ServiceManager.SyncInvoke.InvokeRequired)
                ServiceManager.SyncInvoke.Invoke(new MethodInvoker(NotifyViewReady), null);
            else
                view.OnReady();
        }

        private CheckState GetGroupCheckState(ICollection<TreeItem> nodes)
        {
            bool hasChecked = false, hasUnchecked = false;

            foreach (var node in nodes)
            {
                if (node.State == CheckState.Checked)
                    hasChecked = true;

                if (node.State == CheckState.Unchecked)
                    hasUnchecked = true;
            }

            // Checked leaves mixed with unchecked ones give Indeterminate, and checked leaves
            // alone give Checked. No checked leaf, including an empty group, gives Unchecked.
            // Indeterminate leaves count as neither.
            if (hasChecked)
            {
                if (hasUnchecked)
                    return CheckState.Indeterminate;
                else
                    return CheckState.Checked;
            }

            return CheckState.Unchecked;
        }

        private void NotifyViewReady()
        {
            view.OnReady();
        }
    }
}
