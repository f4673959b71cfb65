// Stand-in for DevExpress.XtraEditors.Controls.ComboBoxItemCollection (DevExpress WinForms is not served).
using System.Collections;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
	public class ComboBoxItemCollection : Collection<object>
	{
		public void AddRange(ICollection items)
		{
			foreach (object item in items)
				Add(item);
		}
	}
}
