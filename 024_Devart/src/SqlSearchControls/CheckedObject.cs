/*
 * Pairs an "owner.name" string with a check state that starts as Checked; for example, owner sales
 * and name Orders give the FullName sales.Orders.
 */
using System.Windows.Forms;

namespace SqlSearchControls
{
	internal class CheckedObject
	{
		private string fullName;
        public CheckedObject(string owner, string name)
        {
            this.CheckState = CheckState.Checked;
            this.FullName = string.Format("{0}.{1}", owner, name);
        }
        public CheckState CheckState { get => this.checkState; set => this.checkState = value; }
        private CheckState checkState;
        public string FullName { get => this.fullName; private set => this.fullName = value; }
    }
}
