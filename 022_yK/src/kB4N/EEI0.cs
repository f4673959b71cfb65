using Devart.SytaTor.SourceControl;

namespace kB4N
{
    /// <summary>
    /// Change-list row for one compared object, holding its name, owner, type, change type and a
    /// check box kept in sync with a linked row.
    /// </summary>
    internal class EEI0 : tEIR
    {
        private bool isChecked;
        private string type;
        private string objectName;
        private string changeType;
        private string owner;
        private pB4P comparisonItem;
        private tEIR linkedItem;

        public EEI0(pB4P item)
        {
            SetItem(item);
            ObjectName = UBxD.OBxU(item).Name;
            // Data comparisons get the localized "Data" suffix so they are not confused with the
            // schema row of the same object.
            if (item.DEMY() == ComparisonObjectType.Data)
            {
                ObjectName = ObjectName + " (" + Devart.Shell.GlossaryRes.Data + ")";
            }

            Owner = UBxD.OBxU(item).SchemaName;
            ChangeType = MBD3.LBD2(item);
            // Non-schema items show the fixed "StaticData" type instead of an object type.
            Type = item.DEMY() == ComparisonObjectType.Schema
                ? UBxD.OBxU(item).ObjectType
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
