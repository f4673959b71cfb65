// Stand-in for DevExpress.XtraEditors.BaseControl (DevExpress WinForms is not served): a Windows Forms control
// whose Appearance sets its font and colours.
using System;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public class BaseControl : Control
	{
		public BaseControl()
		{
			Appearance.Changed += (sender, e) => ApplyAppearance(this, Appearance);
		}

		public AppearanceObject Appearance { get; } = new AppearanceObject();

		public ToolTipController ToolTipController { get; set; }

		public SuperToolTip SuperTip { get; set; }

		internal static void ApplyAppearance(Control control, AppearanceObject appearance)
		{
			if (appearance.Options.UseFont && appearance.Font != null)
				control.Font = appearance.Font;
			if (appearance.Options.UseForeColor)
				control.ForeColor = appearance.ForeColor;
			if (appearance.Options.UseBackColor)
				control.BackColor = appearance.BackColor;
		}

		/// <summary>The control whose look this one takes (a layout control); kept, not applied.</summary>
		public object StyleController { get; set; }
	}
}
