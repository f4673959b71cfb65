// Stand-in for DevExpress.Utils.Animation.WaitingAnimatorType (DevExpress WinForms is not served).
namespace DevExpress.Utils.Animation
{
	public enum WaitingAnimatorType
	{
		Default,
		Ring,
		Bar,
		Line
	}
}
