// Stand-in for DevExpress.XtraEditors.HyperLinkEdit, RepositoryItemHyperLinkEdit and OpenLinkEventArgs (DevExpress
// WinForms is not served): a link (LinkLabel); a click on it, or its StartKey while it has the focus, raises Click and
// then OpenLink; when OpenLink is handled by no subscriber that marks it handled, its EditValue is opened as a link.
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class HyperLinkEdit : BaseEdit
	{
		public HyperLinkEdit()
		{
			LinkLabel.LinkClicked += (sender, e) => PerformClick();
			// Return the LinkLabel itself answers with LinkClicked; another StartKey clicks here.
			LinkLabel.KeyDown += (sender, e) =>
			{
				if (Properties.StartKey != null && e.KeyData == Properties.StartKey.Key && e.KeyData != Keys.Return)
					PerformClick();
			};
		}

		public event OpenLinkEventHandler OpenLink;

		public LinkLabel LinkLabel => (LinkLabel)InnerControl;

		protected override Control CreateInnerControl() => new LinkLabel { AutoSize = true };

		public new RepositoryItemHyperLinkEdit Properties { get; } = new RepositoryItemHyperLinkEdit();

		protected override RepositoryItem PropertiesCore => Properties;

		public override string Text
		{
			get { return LinkLabel.Text; }
			set { LinkLabel.Text = value; }
		}

		private void PerformClick()
		{
			OnClick(EventArgs.Empty);
			if (OpenLink == null)
				return;
			OpenLinkEventArgs args = new OpenLinkEventArgs(Text);
			OpenLink(this, args);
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
