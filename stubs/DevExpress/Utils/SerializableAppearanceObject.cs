// Stand-in for DevExpress.Utils.SerializableAppearanceObject (DevExpress WinForms is not served): an appearance the
// designer writes out (an editor button's).
namespace DevExpress.Utils
{
	public class SerializableAppearanceObject : AppearanceObject
	{
	}
}
