using Devart.SytaTor.SourceControl;

namespace kB4N
{
    /// <summary>
    /// Change-list row for a conflicting object: same fields as the other rows, but the change type
    /// is always the conflict display text.
    /// </summary>
    internal class HEIP : tEIR
    {
        private bool isChecked;
        private string type;
        private string objectName;
        private string owner;
        private string changeType;
        private pB4P comparisonItem;
        private tEIR linkedItem;

        public HEIP(pB4P item)
        {
            SetItem(item);
            ObjectName = UBxD.OBxU(item).Name;
            // Marks data rows with the localized "Data" suffix so they differ from the schema row
            // of the same object.
            if (item.DEMY() == ComparisonObjectType.Data)
            {
                ObjectName = ObjectName + " (" + Devart.Shell.GlossaryRes.Data + ")";
            }

            Owner = UBxD.OBxU(item).SchemaName;
            Type = item.DEMY() == ComparisonObjectType.Schema
                ? UBxD.OBxU(item).ObjectType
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
                if (xE1x() != null && xE1x().Checked != value)
                    xE1x().Checked = value;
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

        [System.Runtime.CompilerServices.SpecialName]
        public pB4P RE1H() { return comparisonItem; }

        [System.Runtime.CompilerServices.SpecialName]
        private void SetItem(pB4P value) { comparisonItem = value; }

        [System.Runtime.CompilerServices.SpecialName]
        public tEIR xE1x() { return linkedItem; }

        [System.Runtime.CompilerServices.SpecialName]
        public void yE1D(tEIR value) { linkedItem = value; }
    }
}
