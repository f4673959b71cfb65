// Stand-in for DevExpress.XtraBars.Navigation.AccordionContextButton (DevExpress WinForms is not served): a button on
// an accordion item, with its images for the normal and hovered item.
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionContextButton : ContextButton
	{
		public AccordionContextButtonImageOptionsCollection ImageOptionsCollection { get; } = new AccordionContextButtonImageOptionsCollection();
	}

	public class AccordionContextButtonImageOptionsCollection
	{
		public ImageOptions ItemNormal { get; } = new ImageOptions();

		public ImageOptions ItemHovered { get; } = new ImageOptions();
	}
}
