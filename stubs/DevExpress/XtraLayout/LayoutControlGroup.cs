// Stand-in for DevExpress.XtraLayout.LayoutControlGroup (DevExpress WinForms is not served): a group of layout
// items (the root of a layout control).
using System.Collections.Generic;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
	public class LayoutControlGroup : BaseLayoutItem
	{
		public LayoutItemCollection Items { get; } = new LayoutItemCollection();

		public DefaultBoolean EnableIndentsWithoutBorders { get; set; }

		public bool GroupBordersVisible { get; set; } = true;

		public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
	}

	public class LayoutItemCollection : List<BaseLayoutItem>
	{
	}

	public class OptionsItemText
	{
		public int TextToControlDistance { get; set; }
	}
}
