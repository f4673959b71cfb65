using System.Windows.Forms;

namespace Devart.Shell.UI.Accessibility
{
	/// <summary>
	/// Gives screen readers a name for a control: the one given, else its text.
	/// </summary>
	public static class AccessibilityExtensions
	{
		public static void AttachCustomAccessibility(this Control control, string accessibleName)
		{
			control.AccessibleName = accessibleName ?? control.AccessibleName ?? control.Text;
		}
	}
}
