// Stand-in for DevExpress.XtraBars.Controls.CustomPopupBarControl, PopupMenuBarControl and
// DevExpress.XtraBars.Forms.SubMenuControlForm (DevExpress WinForms is not served): a popup is a ContextMenuStrip;
// its Form names the window that hosts it.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Controls
{
	public class CustomPopupBarControl : ContextMenuStrip
	{
		public Forms.SubMenuControlForm Form { get; set; }
	}

	public class PopupMenuBarControl : CustomPopupBarControl
	{
	}
}

namespace DevExpress.XtraBars.Forms
{
	public class SubMenuControlForm
	{
		public SubMenuControlForm(Controls.CustomPopupBarControl control)
		{
			Control = control;
		}

		public Controls.CustomPopupBarControl Control { get; }

		/// <summary>The accessible name of the popup window.</summary>
		public string AccessibleName
		{
			get { return Control.AccessibleName; }
			set { Control.AccessibleName = value; }
		}
	}
}
