// Stand-in for DevExpress.XtraEditors.DropDownButton (DevExpress WinForms is not served): a button that shows its
// drop-down control (a popup menu) under itself when clicked.
using System;
using System.Drawing;
using DevExpress.XtraBars;

namespace DevExpress.XtraEditors
{
	public class DropDownButton : SimpleButton
	{
		public bool ActAsDropDown { get; set; }

		public DropDownArrowStyle DropDownArrowStyle { get; set; }

		public object DropDownControl { get; set; }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			(DropDownControl as PopupMenu)?.ShowPopup(PointToScreen(new Point(0, Height)));
		}
	}
}
