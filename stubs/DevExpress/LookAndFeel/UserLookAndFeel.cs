// Stand-in for DevExpress.LookAndFeel.UserLookAndFeel (DevExpress WinForms is not served): the look-and-feel
// a program shares; this stand-in has one default style, and StyleChanged is raised when SetSkinStyle names another.
using System;

namespace DevExpress.LookAndFeel
{
	public class UserLookAndFeel
	{
		public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

		public string SkinName { get; private set; } = "Default";

		public event EventHandler StyleChanged;

		public void SetSkinStyle(string skinName)
		{
			if (SkinName == skinName)
				return;
			SkinName = skinName;
			StyleChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
