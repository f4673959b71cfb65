// Stand-in for DevExpress.XtraBars.ViewInfo.LocationInfo (DevExpress WinForms is not served): where a popup opens.
using System.Drawing;

namespace DevExpress.XtraBars.ViewInfo
{
	public class LocationInfo
	{
		public LocationInfo (Point location)
		{
			Location = location;
		}

		public Point Location { get; }
	}
}
