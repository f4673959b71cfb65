using Devart.SytaTor.SourceControl;

namespace SourceControlOperations
{
    /// <summary>
    /// Change-list row for a conflicting object: same fields as the other rows, but the change type
    /// is always the conflict display text.
    /// </summary>
    internal class ConflictChangeItem : IChangeItem
    {
        private bool isChecked;
        private string type;
        private string objectName;
        private string owner;
        private string changeType;
        private ComparisonObjectTreeNode comparisonItem;
        private IChangeItem linkedItem;

        public ConflictChangeItem(ComparisonObjectTreeNode item)
        {
            SetItem(item);
            ObjectName = (item.Source ?? item.Target).Name;
            // Marks data rows with the localized "Data" suffix so they differ from the schema row
            // of the same object.
            if (item.GetComparisonObjectType() == ComparisonObjectType.Data)
            {
                ObjectName = ObjectName + " (" + Devart.Shell.GlossaryRes.Data + ")";
            }

            Owner = (item.Source ?? item.Target).SchemaName;
            Type = item.GetComparisonObjectType() == ComparisonObjectType.Schema
                ? (item.Source ?? item.Target).ObjectType
                : "StaticData";
            // The change type is not read from the item here; a conflict row always shows the
            // conflict text.
            ChangeType = Devart.SytaTor.SourceControlSR.ChangeTypeConflictDisplayText;
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                // Storing the value first and pushing it only when the linked row differs keeps a
                // pair of mutually linked rows from looping forever.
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

        public string Owner
        {
            get { return owner; }
            private set { owner = value; }
        }

        public string ChangeType
        {
            get { return changeType; }
            private set { changeType = value; }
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
