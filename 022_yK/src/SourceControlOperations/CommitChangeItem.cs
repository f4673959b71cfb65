using Devart.SytaTor.SourceControl;

namespace SourceControlOperations
{
    /// <summary>
    /// Row of the change list for one compared object; its check box mirrors an optional linked
    /// row.
    /// </summary>
    internal class CommitChangeItem : IChangeItem
    {
        private bool isChecked;
        private string type;
        private string objectName;
        private string changeType;
        private string owner;
        private ComparisonObjectTreeNode comparisonItem;
        private IChangeItem linkedItem;

        public CommitChangeItem(ComparisonObjectTreeNode item)
        {
            SetItem(item);
            ObjectName = (item.Source ?? item.Target).Name;
            // Data comparisons share the object's name, so the localized "Data" suffix tells the
            // data row apart from the schema row.
            if (item.GetComparisonObjectType() == ComparisonObjectType.Data)
            {
                ObjectName = ObjectName + " (" + Devart.Shell.GlossaryRes.Data + ")";
            }

            Owner = (item.Source ?? item.Target).SchemaName;
            ChangeType = SourceControlActions.SourceControlTextHelper.GetChangeTypeText(item);
            // Schema items show their own object type; every other comparison kind shows the fixed
            // "StaticData" type.
            Type = item.GetComparisonObjectType() == ComparisonObjectType.Schema
                ? (item.Source ?? item.Target).ObjectType
                : "StaticData";
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                // The field is set before the linked row is touched, and the linked row is only
                // set when it differs, so two rows linked to each other stop after one round
                // instead of recursing.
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
