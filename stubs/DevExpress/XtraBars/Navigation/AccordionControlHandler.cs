// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlHandler (DevExpress WinForms is not served): what an
// accordion shows as the tooltip of the element under the mouse.
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionControlHandler
	{
		public AccordionControlHandler (AccordionControlViewInfo viewInfo)
		{
			ViewInfo = viewInfo;
		}

		public AccordionControlViewInfo ViewInfo { get; }

		public ToolTipControlInfo GetToolTipInfo ()
		{
			return GetTooltipObjectInfo();
		}

		protected virtual ToolTipControlInfo GetTooltipObjectInfo ()
		{
			return ViewInfo.HoverInfo.IsInElement ? GetTooltipObjectInfoCore(ViewInfo.HoverInfo.ItemInfo.Element, ViewInfo.HoverInfo.ItemInfo) : null;
		}

		protected ToolTipControlInfo GetTooltipObjectInfoCore (AccordionControlElement element, AccordionElementBaseViewInfo info)
		{
			string text = element.Hint ?? element.Text;
			return string.IsNullOrEmpty(text) ? null : new ToolTipControlInfo { Object = element, Text = text };
		}
	}
}
