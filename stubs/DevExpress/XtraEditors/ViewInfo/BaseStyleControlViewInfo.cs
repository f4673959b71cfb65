// Stand-in for DevExpress.XtraEditors.ViewInfo.BaseStyleControlViewInfo (DevExpress WinForms is not served): how a control
// is laid out and drawn.
namespace DevExpress.XtraEditors.ViewInfo
{
	public class BaseStyleControlViewInfo
	{
		public BaseStyleControlViewInfo(System.Windows.Forms.Control owner)
		{
			Owner = owner;
		}

		public System.Windows.Forms.Control Owner { get; }
	}
}
