// Stand-in for DevExpress.XtraEditors.ImageLocation (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors
{
	public enum ImageLocation
	{
		Default,
		TopCenter,
		TopLeft,
		TopRight,
		MiddleCenter,
		MiddleLeft,
		MiddleRight,
		BottomCenter,
		BottomLeft,
		BottomRight
	}
}
