// Stand-in for DevExpress.XtraEditors.HyperLinkEdit (DevExpress WinForms is not served): a link (LinkLabel); a click on it,
// or its StartKey while it has the focus, raises Click.
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class RepositoryItemHyperLinkEdit : RepositoryItem
	{
		public KeyShortcut StartKey { get; set; }
	}

	public class HyperLinkEdit : BaseEdit
	{
		public HyperLinkEdit()
		{
			LinkLabel.LinkClicked += (sender, e) => OnClick(EventArgs.Empty);
			LinkLabel.KeyDown += (sender, e) =>
			{
				if (Properties.StartKey != null && e.KeyData == Properties.StartKey.Key)
					OnClick(EventArgs.Empty);
			};
		}

		public LinkLabel LinkLabel => (LinkLabel)InnerControl;

		protected override Control CreateInnerControl() => new LinkLabel { AutoSize = true };

		public new RepositoryItemHyperLinkEdit Properties { get; } = new RepositoryItemHyperLinkEdit();

		protected override RepositoryItem PropertiesCore => Properties;

		public override string Text
		{
			get { return LinkLabel.Text; }
			set { LinkLabel.Text = value; }
		}
	}
}
