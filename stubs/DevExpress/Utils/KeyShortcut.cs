// Stand-in for DevExpress.Utils.KeyShortcut (DevExpress WinForms is not served): a key combination.
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public class KeyShortcut
	{
		public KeyShortcut(Keys key)
		{
			Key = key;
		}

		public Keys Key { get; }

		/// <summary>The keys as a menu shows them ("Ctrl+N").</summary>
		public static string GetKeyDisplayText(Keys key)
		{
			return new KeysConverter().ConvertToString(key);
		}
	}
}
