// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemHypertextLabel (DevExpress WinForms is not served): the
// settings of a cell that shows text with links.
using System;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemHypertextLabel : RepositoryItem
	{
		public event OpenHyperlinkEventHandler OpenHyperlink;

		public event MouseEventHandler MouseUp;

		public event EventHandler DoubleClick;

		/// <summary>Raises OpenHyperlink; true where a handler took the link over.</summary>
		public bool RaiseOpenHyperlink(string link)
		{
			OpenHyperlinkEventArgs e = new OpenHyperlinkEventArgs(link);
			OpenHyperlink?.Invoke(this, e);
			return e.Handled;
		}

		public void RaiseMouseUp(MouseEventArgs e)
		{
			MouseUp?.Invoke(this, e);
		}

		public void RaiseDoubleClick()
		{
			DoubleClick?.Invoke(this, EventArgs.Empty);
		}
	}
}
