// Stand-in for DevExpress.XtraEditors.HyperLinkEdit, RepositoryItemHyperLinkEdit and OpenLinkEventArgs (DevExpress
// WinForms is not served): a link label; a click (or the start key) raises OpenLink, and unless a handler marks it
// handled the text is opened as a link.
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class HyperLinkEdit : LinkLabel
	{
		public RepositoryItemHyperLinkEdit Properties { get; } = new RepositoryItemHyperLinkEdit();

		public event OpenLinkEventHandler OpenLink;

		protected override void OnLinkClicked (LinkLabelLinkClickedEventArgs e)
		{
			base.OnLinkClicked(e);
			PerformOpenLink();
		}

		protected override void OnKeyDown (KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (Properties.StartKey != null && e.KeyCode == Properties.StartKey.Key)
				PerformOpenLink();
		}

		public void PerformOpenLink ()
		{
			OpenLinkEventArgs args = new OpenLinkEventArgs(Text);
			OpenLink?.Invoke(this, args);
			if (!args.Handled && !string.IsNullOrEmpty(args.EditValue as string))
				Process.Start(new ProcessStartInfo((string)args.EditValue) { UseShellExecute = true });
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemHyperLinkEdit : RepositoryItem
	{
		public KeyShortcut StartKey { get; set; }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public delegate void OpenLinkEventHandler (object sender, OpenLinkEventArgs e);

	public class OpenLinkEventArgs : EventArgs
	{
		public OpenLinkEventArgs (object editValue)
		{
			EditValue = editValue;
		}

		public object EditValue { get; set; }

		public bool Handled { get; set; }
	}
}
