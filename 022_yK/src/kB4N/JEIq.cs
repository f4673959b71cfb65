using Devart.SytaTor.SourceControl;

namespace kB4N
{
    /// <summary>
    /// Row of the change list for one compared object; its check box mirrors an optional linked
    /// row.
    /// </summary>
    internal class jEIq : tEIR
    {
        private bool isChecked;
        private string type;
        private string objectName;
        private string changeType;
        private string owner;
        private pB4P comparisonItem;
        private tEIR linkedItem;

        public jEIq(pB4P item)
        {
            SetItem(item);
            ObjectName = UBxD.OBxU(item).Name;
            // Data comparisons share the object's name, so the localized "Data" suffix tells the
            // data row apart from the schema row.
            if (item.DEMY() == ComparisonObjectType.Data)
            {
                ObjectName = ObjectName + " (" + Devart.Shell.GlossaryRes.Data + ")";
            }

            Owner = UBxD.OBxU(item).SchemaName;
            ChangeType = MBD3.LBD2(item);
            // Schema items show their own object type; every other comparison kind shows the fixed
            // "StaticData" type.
            Type = item.DEMY() == ComparisonObjectType.Schema
                ? UBxD.OBxU(item).ObjectType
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
