// Stand-in for DevExpress.Utils.ContextItem, ContextButton, ContextItemCollection and ContextItemClickEventArgs
// (DevExpress WinForms is not served): the buttons a control shows on its items and the click on one (Click, raised by
// PerformClick with the item the button is on).
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public class ContextItem
	{
		public string Name { get; set; }

		public Guid Id { get; set; }

		public Padding Padding { get; set; }

		public string ToolTip { get; set; }

		public bool Visible { get; set; } = true;

		public object Tag { get; set; }

		public ContextItemVisibility Visibility { get; set; }

		public event ContextItemClickEventHandler Click;

		public void PerformClick (object dataItem)
		{
			Click?.Invoke(this, new ContextItemClickEventArgs(this, dataItem));
		}
	}

	public class ContextButton : ContextItem
	{
		public ImageOptions ImageOptions { get; } = new ImageOptions();
	}

	public enum ContextItemVisibility
	{
		Auto,
		Visible,
		Hidden
	}

	public delegate void ContextItemClickEventHandler (object sender, ContextItemClickEventArgs e);

	public class ContextItemCollection : Collection<ContextItem>
	{
	}

	public class ContextItemClickEventArgs : EventArgs
	{
		public ContextItemClickEventArgs (ContextItem item, object dataItem)
		{
			Item = item;
			DataItem = dataItem;
		}

		public ContextItem Item { get; }

		public object DataItem { get; }
	}
}
