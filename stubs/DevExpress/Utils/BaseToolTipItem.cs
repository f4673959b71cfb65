// Stand-in for DevExpress.Utils.BaseToolTipItem, ToolTipTitleItem and ToolTipItem (DevExpress WinForms is not served):
// the lines of a SuperToolTip, each a text; a plain item may show an image beside it.
namespace DevExpress.Utils
{
	public class BaseToolTipItem
	{
		public string Text { get; set; }
	}

	public class ToolTipTitleItem : BaseToolTipItem
	{
	}

	public class ToolTipItem : BaseToolTipItem
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();

		public int LeftIndent { get; set; }
	}
}
