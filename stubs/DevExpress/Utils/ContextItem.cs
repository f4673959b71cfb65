// Stand-in for DevExpress.Utils.ContextItem, ContextButton, ContextItemCollection and ContextItemClickEventArgs
// (DevExpress WinForms is not served): the buttons a control shows on its items and the click on one.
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
	}

	public class ContextButton : ContextItem
	{
	}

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
