// Stand-in for the enums of DevExpress.XtraBars.Navigation.AccordionControl (DevExpress WinForms is not served).
namespace DevExpress.XtraBars.Navigation
{
	public enum ElementStyle
	{
		Group,
		Item
	}

	public enum ScrollBarMode
	{
		Default,
		Auto,
		AutoCollapse,
		Fluent,
		Touch,
		TouchOverlap,
		Hidden
	}

	public enum ExpandElementMode
	{
		Single,
		Multiple
	}

	public enum AccordionControlViewType
	{
		Standard,
		HamburgerMenu
	}

	public enum ShowFilterControl
	{
		Never,
		Always,
		Auto
	}
}
