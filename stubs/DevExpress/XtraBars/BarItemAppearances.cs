// Stand-in for DevExpress.XtraBars.BarItemAppearances (DevExpress WinForms is not served): the appearances of a bar
// item in its states, kept for the callers.
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
	public class BarItemAppearances
	{
		public AppearanceObject Normal { get; } = new AppearanceObject();

		public AppearanceObject Hovered { get; } = new AppearanceObject();

		public AppearanceObject Pressed { get; } = new AppearanceObject();

		public AppearanceObject Disabled { get; } = new AppearanceObject();
	}
}
