// Stand-in for DevExpress.XtraEditors.PanelControl (DevExpress WinForms is not served): a panel whose Appearance sets its
// font and colours.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
	public class PanelControl : Panel, ISupportInitialize
	{
		public PanelControl()
		{
			Appearance.Changed += (sender, e) => BaseControl.ApplyAppearance(this, Appearance);
		}

		public AppearanceObject Appearance { get; } = new AppearanceObject();

		public new BorderStyles BorderStyle { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
