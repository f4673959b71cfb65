// Stand-in for DevExpress.XtraEditors.Controls.EditorButtonCollection (DevExpress WinForms is not served).
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
	public class EditorButtonCollection : Collection<EditorButton>
	{
		public void AddRange(EditorButton[] buttons)
		{
			foreach (EditorButton button in buttons)
				Add(button);
		}
	}
}
