// Stand-in for DevExpress.Utils.KeyShortcut (DevExpress WinForms is not served): a key with its modifiers.
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public class KeyShortcut
	{
		public KeyShortcut (Keys key)
		{
			Key = key;
		}

		public Keys Key { get; }
	}
}
