using Devart.SytaTor.SourceControl;

namespace SourceControlOperations
{
    /// <summary>
    /// Change-list row for one compared object, holding its name, owner, type, change type and a
    /// check box kept in sync with a linked row.
    /// </summary>
    internal class GetLatestChangeItem : IChangeItem
    {
        private bool isChecked;
        private string type;
        private string objectName;
        private string changeType;
        private string owner;
        private ComparisonObjectTreeNode comparisonItem;
        private IChangeItem linkedItem;

        public GetLatestChangeItem(ComparisonObjectTreeNode item)
        {
            SetItem(item);
            ObjectName = (item.Source ?? item.Target).Name;
            // Data comparisons get the localized "Data" suffix so they are not confused with the
            // schema row of the same object.
            if (item.GetComparisonObjectType() == ComparisonObjectType.Data)
            {
                ObjectName = ObjectName + " (" + Devart.Shell.GlossaryRes.Data + ")";
            }

            Owner = (item.Source ?? item.Target).SchemaName;
            ChangeType = SourceControlActions.SourceControlTextHelper.GetChangeTypeText(item);
            // Non-schema items show the fixed "StaticData" type instead of an object type.
            Type = item.GetComparisonObjectType() == ComparisonObjectType.Schema
                ? (item.Source ?? item.Target).ObjectType
                : "StaticData";
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                // The linked row is updated only when its state differs; with two rows linked to
                // each other, the second set finds equal values and stops.
                isChecked = value;
                if (Parent != null && Parent.Checked != value)
                    Parent.Checked = value;
            }
        }

        public string Type
        {
            get { return type; }
            private set { type = value; }
        }

        public string ObjectName
        {
            get { return objectName; }
            private set { objectName = value; }
        }

        public string ChangeType
        {
            get { return changeType; }
            private set { changeType = value; }
        }

        public string Owner
        {
            get { return owner; }
            private set { owner = value; }
        }

        public ComparisonObjectTreeNode Item
        {
            get { return comparisonItem; }
        }

        private void SetItem(ComparisonObjectTreeNode value) { comparisonItem = value; }

        public IChangeItem Parent
        {
            get { return linkedItem; }
            set { linkedItem = value; }
        }
    }
}
