// Stand-in for DevExpress.XtraBars.OptionsBar (DevExpress WinForms is not served): how a bar may be customized and drawn.
namespace DevExpress.XtraBars
{
	public class OptionsBar
	{
		public bool AllowQuickCustomization { get; set; } = true;

		public bool DisableClose { get; set; }

		public bool DisableCustomization { get; set; }

		public bool DrawBorder { get; set; } = true;

		public bool DrawDragBorder { get; set; } = true;

		public bool UseWholeRow { get; set; }
	}
}
