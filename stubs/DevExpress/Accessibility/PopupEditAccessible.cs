// Stand-in for DevExpress.Accessibility.PopupEditAccessible (DevExpress WinForms is not served): named by editor
// registrations only.
namespace DevExpress.Accessibility
{
	public class PopupEditAccessible : BaseAccessible
	{
	}
}
