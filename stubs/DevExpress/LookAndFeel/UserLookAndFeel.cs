// Stand-in for DevExpress.LookAndFeel.UserLookAndFeel (DevExpress WinForms is not served): the look-and-feel
// a program shares; this stand-in has one default style, and StyleChanged is raised when SetSkinStyle names another.
using System;

namespace DevExpress.LookAndFeel
{
	public class UserLookAndFeel
	{
		public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

		public string SkinName { get; private set; } = "Default";

		/// <summary>The look-and-feel in force: this one (the stand-in has no parent to defer to).</summary>
		public UserLookAndFeel ActiveLookAndFeel
		{
			get { return this; }
		}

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
