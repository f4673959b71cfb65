// Stand-in for DevExpress.Utils.Locations (DevExpress WinForms is not served): where an item's text stands.
namespace DevExpress.Utils
{
	public enum Locations
	{
		Default,
		Left,
		Top,
		Right,
		Bottom
	}
}
