// Stand-in for DevExpress.XtraEditors.XtraUserControl (DevExpress WinForms is not served): a UserControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class XtraUserControl : UserControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>The components disposed with the control.</summary>
		protected System.ComponentModel.IContainer Components => components ?? (components = new System.ComponentModel.Container());

		public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				components?.Dispose();
			base.Dispose(disposing);
		}
	}
}
