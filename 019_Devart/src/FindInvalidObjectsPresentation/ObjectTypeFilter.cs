/*
 * Builds a two-level tree of object type groups and their types for a type filter, and keeps the
 * search parameters' ObjectTypes in step with the checked leaves. LoadTypeGroups rebuilds the tree
 * from a group-to-types map. Types already in ObjectTypes are checked, and when SelectAllTypes is
 * Checked, every type is checked. UpdateSelectAllState is called after check marks change. It
 * rewrites the types list from the checked leaves and recomputes the tri-state SelectAllTypes.
 * GetSelectedTypesText renders a one-line summary of the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.SytaTor.FindInvalidObjects;
using Devart.Shell;
using Devart.SytaTor;

namespace FindInvalidObjectsPresentation
{
    internal class ObjectTypeFilter : INotifyPropertyChanged
    {
        private FindInvalidObjectParameters model;
        private ICollection<string> types;
        private ICollection<ObjectTypeNode> nodes;
        private CheckState selectAllTypes;

        public ObjectTypeFilter(FindInvalidObjectParameters searchParameters)
        {
            model = searchParameters;
            types = searchParameters.ObjectTypes;
            SetNodes(new List<ObjectTypeNode>());
            // The filter starts as Checked, so the first LoadTypeGroups selects every type.
            SelectAllTypes = CheckState.Checked;
        }

        public CheckState SelectAllTypes
        {
            get => selectAllTypes;
            // This raises PropertyChanged on every assignment, even when the value is unchanged.
            private set
            {
                selectAllTypes = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(SelectAllTypes)));
                }
            }
        }
        
        public ICollection<ObjectTypeNode> GetNodes() => nodes;

        private void SetNodes(ICollection<ObjectTypeNode> value) => nodes = value;

        public string GetSelectedTypesText()
        {
            if (SelectAllTypes == CheckState.Checked)
            {
                // When everything is selected, a fixed resource string replaces the list of types.
                return CommonServicesSR.SqlSearchObjectTypesString;
            }
            
            var result = new System.Text.StringBuilder();

            foreach (var type in types)
            {
                // Entries are joined with "; " using display strings; for example, types A and B
                // give "A; B".
                result.AppendFormat(result.Length == 0 ? "{0}" : "; {0}",
                    SytaTorUtils.GetStringResourceByType(type));
            }

            return result.ToString();
        }

        public void UpdateSelectAllState()
        {
            // The list is rebuilt from scratch, and only leaf nodes count; the group nodes' own
            // states are ignored.
            types.Clear();
            var allFoldersSelected = false;
            foreach (var item in GetNodes())
            {
                foreach (var node in item.GetChildren())
                {
                    if (node.GetCheckState() == CheckState.Checked)
                    {
                        types.Add(node.Type);
                    }
                    else
                    {
                        // The flag allFoldersSelected becomes true as soon as any leaf is not
                        // Checked, so it marks a partial selection.
                        allFoldersSelected = true;
                    }
                }
            }

            // Some unchecked and some checked gives Indeterminate, and some unchecked with none
            // checked gives Unchecked. If all leaves are checked, the result is Checked. A tree
            // with no leaves gives Indeterminate.
            if (allFoldersSelected)
            {
                SelectAllTypes = types.Count > 0 ? CheckState.Indeterminate : CheckState.Unchecked;
            }
            else
            {
                SelectAllTypes = types.Count > 0 ? CheckState.Checked : CheckState.Indeterminate;
            }
        }

        public void LoadTypeGroups(Dictionary<string, List<string>> schemaTypes)
        {
            // For Checked or Unchecked, ObjectTypes is rebuilt: it is refilled with all types, or
            // left empty. For Indeterminate, the user's earlier picks are kept and restored as
            // checks below.
            if (SelectAllTypes == CheckState.Checked || SelectAllTypes == CheckState.Unchecked)
            {
                model.ObjectTypes.Clear();
            }

            GetNodes().Clear();
            const string folderTypeSuffix = "Folder";

            // The loop variable types is a key/value pair and hides the field of the same name
            // inside this loop.
            foreach (var types in schemaTypes)
            {
                var group = new ObjectTypeNode(
                    types.Key,
                    "display name",
                    ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByTypeCollection(types.Key + folderTypeSuffix)));

                GetNodes().Add(group);

                if (SelectAllTypes == CheckState.Checked)
                {
                    model.ObjectTypes.AddRange(types.Value.ToArray());
                }

                foreach (var type in types.Value)
                {
                    group.GetChildren().Add(new ObjectTypeNode(type,
                        SytaTorUtils.GetStringResourceByType(type),
                        ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(type)),
                        model.ObjectTypes.Contains(type) 
                            ? CheckState.Checked 
                            : CheckState.Unchecked));
                }
            }

            // Group states are set only after all children exist, because they are derived from
            // the children.
            foreach (var item in GetNodes())
            {
                item.SetCheckState(GetCheckState(item.GetChildren()));
            }
        }

        /// <summary>
        /// Indeterminate children are ignored. The result is Checked only with some checked and
        /// none unchecked; for example, [Checked, Unchecked] gives Indeterminate, and an empty list
        /// gives Unchecked.
        /// </summary>
        private CheckState GetCheckState(ICollection<ObjectTypeNode> items)
        {
            var checkedItem = false;
            var unchecked_ = false;
            
            foreach (var item in items)
            {
                if (item.GetCheckState() == CheckState.Checked)
                {
                    checkedItem = true;
                }
                else if (item.GetCheckState() == CheckState.Unchecked)
                {
                    unchecked_ = true;
                }
            }
            
            if (checkedItem)
            {
                return unchecked_ ? CheckState.Indeterminate : CheckState.Checked;
            }

            return CheckState.Unchecked;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
