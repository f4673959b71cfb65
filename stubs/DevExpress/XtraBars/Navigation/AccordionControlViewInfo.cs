// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlViewInfo (DevExpress WinForms is not served): the skin element
// an element's header is drawn with.
using DevExpress.Skins;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionControlViewInfo : BaseStyleControlViewInfo
	{
		public AccordionControlViewInfo(AccordionControl control)
			: base(control)
		{
		}

		protected virtual SkinElement GetHeaderSkinElement(ElementStyle style, bool isHovered) => new SkinElement();
	}
}
