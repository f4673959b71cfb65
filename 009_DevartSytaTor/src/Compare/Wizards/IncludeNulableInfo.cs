/*
 * Tri-state include flag for a checkable list: null shows as Indeterminate, true as Checked and
 * false as Unchecked.
 */
using System.Windows.Forms;
using Devart.Shell.Common;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Compare.Wizards
{
    public class IncludeNulableInfo : ICheckable
    {
        private bool? included;
        private bool enabled = true;

        public IncludeNulableInfo(bool? included)
        {
            this.included = included;
        }

        public bool? Included
        {
            get { return included; }
            set { included = value; }
        }

        public CheckState CheckState
        {
            get
            {
                if (!included.HasValue) 
                    return CheckState.Indeterminate;

                if (included.Value) 
                    return CheckState.Checked;

                return CheckState.Unchecked;
            }
            // Writes are ignored while Enabled is false. Otherwise only Checked maps to true, so
            // setting Indeterminate stores false rather than null. Writes through Included ignore
            // Enabled.
            set
            {
                if (!Enabled) 
                    return;

                included = value == CheckState.Checked;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }
    }
}
